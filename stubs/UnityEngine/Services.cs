// Plain stand-in for the Unity engine: PlayerPrefs, JsonUtility, Resources, WWW and the scene
// manager. PlayerPrefs are kept in the JSON file named by PLAYERPREFS_FILE when it is set, in
// memory otherwise. Resources.Load reads files under Resources/ beside the running assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static readonly object sync = new object();

        static Dictionary<string, object> Data
        {
            get
            {
                Engine.MainThreadOnly("PlayerPrefs");
                if (data == null)
                {
                    data = new Dictionary<string, object>();
                    string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                    if (!string.IsNullOrEmpty(file) && File.Exists(file))
                        foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
                            data[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? (object)pair.Value.GetInt32() : pair.Value.GetString();
                }
                return data;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (sync)
                return Data.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        }

        static void Set(string key, object value)
        {
            lock (sync)
            {
                if (value == null)
                    Data.Clear();
                else
                    Data[key] = value;
                string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                if (!string.IsNullOrEmpty(file))
                    File.WriteAllText(file, JsonSerializer.Serialize(data));
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
        public static void DeleteAll() { Set(null, null); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static string ToJson(object obj)
        {
            // Public properties are written too, while Unity's JsonUtility writes only
            // serializable fields.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        // A file under Resources/ with any extension, as a TextAsset; else an object that the
        // host registered under the path; else null.
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            string name = Path.GetFileName(path);
            if (Directory.Exists(dir))
                foreach (var file in Directory.GetFiles(dir, name + ".*"))
                    return new TextAsset(File.ReadAllText(file)) { name = name };
            lock (Engine.gate)
                return registered.TryGetValue(path, out var obj) ? obj : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    // Downloads for real, http(s) and file URLs; Dispose cancels a download still running.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task<string> download;

        public WWW(string url)
        {
            var uri = new Uri(url);
            download = uri.IsFile ? File.ReadAllTextAsync(uri.LocalPath, cancel.Token) : client.GetStringAsync(uri, cancel.Token);
        }

        public void Dispose()
        {
            cancel.Cancel();
            cancel.Dispose();
        }

        public bool isDone { get { return download.IsCompleted; } }
        public string error { get { return download.IsFaulted ? download.Exception.InnerException.Message : null; } }
        public string text { get { return download.Status == TaskStatus.RanToCompletion ? download.Result : string.Empty; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    // Scenes are not written: loading one only changes the active scene's name.
    public static class SceneManager
    {
        static string active = string.Empty;

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        public static void LoadScene(string sceneName)
        {
            // The name changes at once, while Unity finishes a scene load in the next frame.
            active = sceneName;
        }
    }
}
