// Plain stand-in for the Unity engine: the components and assets that the game's scripts look up
// or hold. Nothing is drawn or played; each keeps the state that the scripts and the host read.
using System;

namespace UnityEngine
{
    // An orthographic camera looking along +z; orthographicSize is half the view's height.
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unitsPerPixel, c.y + (position.y - Screen.height / 2f) * unitsPerPixel, c.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
        }
    }

    // A box of the given size around its transform's position.
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component { }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public Texture2D mainTexture;
    }

    public class Renderer : Component
    {
        private Material _material;
        private Vector3 _size = Vector3.one;

        public Material material
        {
            get { return _material ?? (_material = new Material()); }
            set { _material = value; }
        }

        public Bounds bounds
        {
            get { return new Bounds(transform.position, _size); }
            set { _size = value.size; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    // Plays a named clip for clipLength seconds of engine time.
    public class Animation : Component
    {
        public float clipLength = 1f;
        private string _clip;
        private double _end = -1;

        public bool isPlaying { get { return _clip != null && Engine.time < _end; } }

        public bool IsPlaying(string name)
        {
            return isPlaying && _clip == name;
        }

        public bool Play(string animation)
        {
            _clip = animation;
            _end = Engine.time + clipLength;
            return true;
        }

        public void Stop()
        {
            _clip = null;
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // Linear between its keys, held flat past the first and the last.
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1];
                    var b = keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class Sprite : Object { }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }
}
