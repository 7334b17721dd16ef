// Plain stand-in for the Unity engine: ray casts against box colliders, and touch input that the
// host sets each frame. There is no physics simulation; the host sends trigger messages itself.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        // Hits the nearest active collider on a layer in the mask within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            lock (Engine.gate)
            {
                foreach (var col in Engine.colliders)
                {
                    if (!col.gameObject.activeInHierarchy || (layerMask & (1 << col.gameObject.layer)) == 0)
                        continue;
                    float near = 0f, far = maxDistance;
                    var min = col.transform.position - col.size / 2f;
                    var max = col.transform.position + col.size / 2f;
                    for (int i = 0; i < 3 && near <= far; i++)
                    {
                        if (Math.Abs(ray.direction[i]) < 1e-6f)
                        {
                            if (ray.origin[i] < min[i] || ray.origin[i] > max[i])
                                near = float.MaxValue;
                            continue;
                        }
                        float t1 = (min[i] - ray.origin[i]) / ray.direction[i];
                        float t2 = (max[i] - ray.origin[i]) / ray.direction[i];
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                    }
                    if (near <= far && near < best)
                    {
                        best = near;
                        hitInfo = new RaycastHit { collider = col };
                    }
                }
            }
            return hitInfo.collider != null;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // The host sets the touches and mouse buttons of the coming frame.
    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static bool[] mouseButtonsDown = new bool[3];

        public static bool GetMouseButtonDown(int button)
        {
            return mouseButtonsDown[button];
        }
    }
}
