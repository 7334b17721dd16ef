/*
 * Every test class derives from this base, which puts the process back to a first-launch state and
 * gives helpers to build scene objects and drive frames and touches. Its constructor resets the
 * engine, PlayerPrefs, the culture and the config-file variable, then Reload sets each chosen
 * static field to zero or null and reruns the type's static initializer. Obj, Add and Scene build
 * objects. Touch, Release and Tap each replace Input.touches and then run one frame, so
 * MultiTouchManager sees every change. Frames steps the engine by 0.125 seconds unless told
 * otherwise, which is eight frames to a simulated second.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh launch, as Unity's domain reload gives: the engine cleared,
// PlayerPrefs emptied, and the static state of the game and of the Firebase and Play Games
// stand-ins back to its initial values.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// The culture goes back to invariant because several tests switch it. The config-file variable
    /// is cleared so that a fetch finds no file unless a test writes one.
    /// </summary>
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", null);
        // Every namespace of the game's assembly is reloaded. In the engine's assembly only the
        // Firebase and Play Games namespaces are reloaded, and the rest of its state is left to
        // Engine.Reset.
        Reload(typeof(GameController).Assembly, ns => true);
        Reload(typeof(Engine).Assembly, ns => ns.StartsWith("Firebase") || ns.StartsWith("GooglePlayGames"));
    }

    /// <summary>
    /// Engine state is reset both before and after each test.
    /// </summary>
    public void Dispose()
    {
        Engine.Reset();
    }

    /// <summary>
    /// Works type by type. First every static field declared on the type goes to zero or null, then
    /// the static constructor, if there is one, assigns the initial values again.
    /// </summary>
    static void Reload(Assembly assembly, Func<string, bool> wanted)
    {
        foreach (var t in assembly.GetTypes())
        {
            // Skips compiler-generated types, whose names start with '<', and open generic
            // definitions, whose static fields cannot be set without type arguments.
            if (t.Name.StartsWith("<") || t.IsGenericTypeDefinition || !wanted(t.Namespace ?? string.Empty))
                continue;
            // Value types get a fresh default instance and reference types get null. Constants and
            // readonly statics are left out here and get their values only from the rerun
            // initializer.
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer != null)
            {
                // Runs the static initializers again: reflection's Invoke would not rerun them.
                var init = new DynamicMethod("Reload", null, Type.EmptyTypes, t.Module, true);
                var il = init.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                init.Invoke(null, null);
            }
        }
    }

    /// <summary>
    /// Sets the active state before parenting. With no parent, the object stays at the root.
    /// </summary>
    protected static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.SetActive(active);
        if (parent != null)
            g.transform.SetParent(parent.transform);
        return g;
    }

    /// <summary>
    /// With no object given, a new one is created and named after the component type.
    /// </summary>
    protected static T Add<T>(GameObject g = null) where T : Component
    {
        return (g ?? Obj(typeof(T).Name)).AddComponent<T>();
    }

    protected static void Set(object target, string field, object value)
    {
        Engine.SetField(target, field, value);
    }

    /// <summary>
    /// Each call runs count engine frames of deltaTime seconds. With the default 0.125, Frames(8)
    /// is one second of game time and Frames(120) is fifteen.
    /// </summary>
    protected static void Frames(int count, float deltaTime = 0.125f)
    {
        for (int i = 0; i < count; i++)
            Engine.RunFrame(deltaTime);
    }

    // Adds T to an inactive object, sets it up as a scene file would, then activates it.
    protected static T Scene<T>(Action<T> setup, GameObject parent = null) where T : Component
    {
        // Starting inactive means the setup's fields are in place before activation, when the
        // component's enable-time code runs.
        var g = Obj(typeof(T).Name, parent, false);
        var c = g.AddComponent<T>();
        setup(c);
        g.SetActive(true);
        return c;
    }

    // An interface camera whose world units are screen pixels, with its MultiTouchManager.
    protected static void TouchCamera()
    {
        // The camera is centred at (960, 540) with a half-height of 540, so the view spans y from
        // 0 to 1080. A tap at (100, 100) therefore lands on a button placed at (100, 100).
        var cam = Obj("InterfaceCamera");
        cam.transform.position = new Vector3(960, 540, -10);
        Add<Camera>(cam).orthographicSize = 540;
        Add<MultiTouchManager>(cam);
    }

    protected static T Button<T>(float x, float y, GameObject target = null, string message = null) where T : Multitouchable
    {
        // The name carries the coordinates so buttons of one type stay distinguishable. The 100 by
        // 100 collider means a button at (100, 100) answers touches from 50 to 150 on each axis,
        // so a touch at (600, 600) misses it.
        var g = Obj(typeof(T).Name + x + "," + y);
        g.transform.position = new Vector3(x, y, 0);
        Add<Collider>(g).size = new Vector3(100, 100, 1);
        var button = Add<T>(g);
        // Only Touchable buttons get a target and message. Other Multitouchable types are returned
        // with just the collider.
        if (button is Touchable t)
        {
            t.target = target;
            t.message = message;
        }
        return button;
    }

    protected static void Touch(float x, float y, TouchPhase phase = TouchPhase.Began)
    {
        // Uses a single finger with id 1. The whole touch list is replaced, and then one frame
        // runs so the touch is processed.
        Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(x, y), phase = phase } };
        Frames(1);
    }

    protected static void Release()
    {
        // An empty list ends every touch on the next frame.
        Input.touches = new Touch[0];
        Frames(1);
    }

    protected static void Tap(float x, float y)
    {
        Touch(x, y);
        Release();
    }

    // A race with no time gates unless given.
    protected static GameController Race(PlayerCarControl car, float finish = 1e6f, float[] gates = null, float[] bonuses = null)
    {
        // The finish defaults to 1e6, far beyond anything a test drives to. Missing gate lists
        // become empty arrays rather than null.
        return Scene<GameController>(g =>
        {
            g.playerObj = car;
            Set(g, "_TimeGateController", Add<TimeGateController>());
            Set(g, "_FinishDistance", finish);
            Set(g, "_TimeGatesDistances", gates ?? new float[0]);
            Set(g, "_TimeGateBonuses", bonuses ?? new float[0]);
        });
    }

    protected static MenuController Menu()
    {
        return Scene<MenuController>(m =>
        {
            // Each pane is a plain object. Only the popup starts inactive, and its two texts are
            // its children.
            m.paneMainMenu = Obj("MainMenu");
            m.paneFreeRide = Obj("FreeRide");
            m.paneSceneSelect = Obj("SceneSelect");
            m.paneGarage = Obj("Garage");
            m.oneButtonPopup = Obj("Popup", null, false);
            m.oneButtonPopupText = Text("PopupText", m.oneButtonPopup);
            m.oneButtonPopupButtonText = Text("PopupButton", m.oneButtonPopup);
        });
    }

    protected static TextMesh Text(string name = "Text", GameObject parent = null)
    {
        return Add<TextMesh>(Obj(name, parent));
    }
}
