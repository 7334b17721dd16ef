// Plain stand-in for the Unity engine (not a rebuild of it): the object model that the game's
// scripts use, GameObjects with components and MonoBehaviours, behaving as Unity documents them,
// as simply as that allows. Engine.cs plays the host loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        // False for null and for destroyed objects, as in Unity.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            return !x || !y ? !x && !y : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        // Scenes are not loaded here, so every object already survives.
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original)
        {
            return Engine.Clone((GameObject)original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var clone = Engine.Clone((GameObject)original);
            clone.transform.position = position;
            clone.transform.eulerAngles = rotation.eulerAngles;
            return clone;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        // A prefab: not in the scene, so none of its behaviours run; clones of it are.
        internal bool asset;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
            transform = t;
            Engine.Register(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            lock (Engine.gate)
            {
                if (active == value)
                    return;
                active = value;
                Engine.Refresh(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            lock (Engine.gate)
            {
                var c = (T)Activator.CreateInstance(typeof(T), true);
                c.gameObject = this;
                components.Add(c);
                Engine.Added(c);
                return c;
            }
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default(T);
        }

        // Calls the method of that name, private ones too, on each behaviour of this object.
        public void SendMessage(string methodName, object value = null)
        {
            lock (Engine.gate)
            {
                if (!activeInHierarchy)
                    return;
                foreach (var c in components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed)
                        Engine.Call(c, methodName, value == null ? new object[0] : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    // World values are the parent's plus the local ones; rotation and scale are not composed.
    public class Transform : Component
    {
        private Vector3 _localPosition;
        private Vector3 _localEulerAngles;
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        public void SetParent(Transform p)
        {
            lock (Engine.gate)
            {
                var pos = position;
                var rot = eulerAngles;
                if (_parent != null)
                    _parent.children.Remove(this);
                _parent = p;
                if (p != null)
                    p.children.Add(this);
                position = pos;
                eulerAngles = rot;
                Engine.Refresh(gameObject);
            }
        }

        internal void Attach(Transform p)
        {
            _parent = p;
            p.children.Add(this);
        }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Vector3 localEulerAngles { get { return _localEulerAngles; } set { _localEulerAngles = Normalize(value); } }

        public Vector3 eulerAngles
        {
            get { return _parent == null ? _localEulerAngles : Normalize(_parent.eulerAngles + _localEulerAngles); }
            set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
        }

        public Quaternion localRotation
        {
            get { return new Quaternion { eulerAngles = _localEulerAngles }; }
            set { localEulerAngles = value.eulerAngles; }
        }

        public Transform Find(string n)
        {
            foreach (var c in children)
                if (c.gameObject.name == n)
                    return c;
            return null;
        }

        // Angles read back in 0..360, as Unity gives them.
        static Vector3 Normalize(Vector3 v)
        {
            return new Vector3(Mathf.Repeat(v.x, 360f), Mathf.Repeat(v.y, 360f), Mathf.Repeat(v.z, 360f));
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awoken, started, on;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                lock (Engine.gate)
                {
                    _enabled = value;
                    Engine.Sync(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            lock (Engine.gate)
                return StartCoroutine((IEnumerator)Engine.Call(this, methodName, value == null ? new object[0] : new[] { value }));
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine parent;
        internal object waitingOn;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForEndOfFrame { }
}
