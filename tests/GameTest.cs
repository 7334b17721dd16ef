using System;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh launch, as Unity's domain reload gives: the engine cleared,
// PlayerPrefs emptied, and the static state of the game and of the Firebase and Play Games
// stand-ins back to its initial values.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", null);
        Reload(typeof(GameController).Assembly, ns => true);
        Reload(typeof(Engine).Assembly, ns => ns.StartsWith("Firebase") || ns.StartsWith("GooglePlayGames"));
    }

    public void Dispose()
    {
        Engine.Reset();
    }

    static void Reload(Assembly assembly, Func<string, bool> wanted)
    {
        foreach (var t in assembly.GetTypes())
        {
            if (t.Name.StartsWith("<") || t.IsGenericTypeDefinition || !wanted(t.Namespace ?? string.Empty))
                continue;
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer != null)
                t.TypeInitializer.Invoke(null, null);
        }
    }

    protected static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.SetActive(active);
        if (parent != null)
            g.transform.SetParent(parent.transform);
        return g;
    }

    protected static T Add<T>(GameObject g = null) where T : Component
    {
        return (g ?? Obj(typeof(T).Name)).AddComponent<T>();
    }

    protected static void Set(object target, string field, object value)
    {
        Engine.SetField(target, field, value);
    }

    protected static void Frames(int count, float deltaTime = 0.125f)
    {
        for (int i = 0; i < count; i++)
            Engine.RunFrame(deltaTime);
    }

    protected static TextMesh Text(string name = "Text", GameObject parent = null)
    {
        return Add<TextMesh>(Obj(name, parent));
    }
}
