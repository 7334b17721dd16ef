// Small working replacement for Firebase (the dependency check and Remote Config), not the real
// SDK. The "server" is a JSON object of key to value in the file named by the environment variable
// REMOTE_CONFIG_FILE: a fetch reads it and succeeds, and fails when the variable is unset or the
// file is missing or unreadable.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; }
    }

    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
    }

    public static class FirebaseRemoteConfig
    {
        static Dictionary<string, string> defaults = new Dictionary<string, string>();
        static Dictionary<string, string> fetched;
        static Dictionary<string, string> activated = new Dictionary<string, string>();
        static ConfigInfo info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };

        public static ConfigInfo Info { get { return info; } }

        public static void SetDefaults(IDictionary<string, object> values)
        {
            var d = new Dictionary<string, string>();
            foreach (var pair in values)
                d[pair.Key] = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
            defaults = d;
        }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            return Task.Run(() =>
            {
                try
                {
                    string file = Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE");
                    if (string.IsNullOrEmpty(file))
                        throw new InvalidOperationException("REMOTE_CONFIG_FILE is not set");
                    var values = new Dictionary<string, string>();
                    foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
                        values[pair.Key] = pair.Value.ValueKind == JsonValueKind.String ? pair.Value.GetString() : pair.Value.GetRawText();
                    fetched = values;
                    info.LastFetchStatus = LastFetchStatus.Success;
                }
                catch
                {
                    info.LastFetchStatus = LastFetchStatus.Failure;
                    throw;
                }
            });
        }

        // Makes the last fetched values current; false when nothing new was fetched.
        public static bool ActivateFetched()
        {
            if (fetched == null)
                return false;
            activated = fetched;
            fetched = null;
            return true;
        }

        // The activated value, else the default, else empty.
        public static ConfigValue GetValue(string key)
        {
            string value;
            if (!activated.TryGetValue(key, out value) && !defaults.TryGetValue(key, out value))
                value = string.Empty;
            return new ConfigValue { StringValue = value };
        }
    }
}
