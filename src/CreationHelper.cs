/*
 * Creates scene objects for other code: empty holders for a component, or prefab instances loaded
 * from Resources or passed in. The local variants put them under an anchor at a local position;
 * the generic variants return a component from the new object.
 */
using UnityEngine;
using System;

public static class CreationHelper
{
    public static T SpawnScriptInstance<T>(Transform anchor) where T : Component
    {
        // The new object is named after the component type's full name.
        GameObject emptyObject = new GameObject(typeof(T).ToString());
        emptyObject.transform.parent = anchor;
        return emptyObject.AddComponent<T>();
    }

    public static GameObject SpawnLocal(string prefabPath, Transform anchor, Vector3 pos = default(Vector3))
    {
        return SpawnLocal(Resources.Load(prefabPath), anchor, pos);
    }

    public static GameObject SpawnLocal(UnityEngine.Object prefab, Transform anchor, Vector3 pos = default(Vector3))
    {
        // The prefab must be a GameObject; the cast gives null for any other asset.
        var newPrefab = UnityEngine.Object.Instantiate(prefab) as GameObject;

        if (anchor != null)
        {
            // Setting parent keeps the world position, so the next line's localPosition is what
            // makes pos relative to the anchor. With a null anchor, pos acts as a world position.
            newPrefab.transform.parent = anchor;
        }
        newPrefab.transform.localPosition = pos;
        return newPrefab;
    }

    public static T Spawn<T>(string prefabPath, Vector3 pos = default(Vector3)) where T : Component
    {
        return Spawn<T>(Resources.Load(prefabPath), pos);
    }

    public static T Spawn<T>(UnityEngine.Object prefab, Vector3 pos = default(Vector3)) where T : Component
    {
        var newPrefab = UnityEngine.Object.Instantiate(prefab) as GameObject;
        // Spawn never parents the instance; pos is always a world position.
        newPrefab.transform.position = pos;
        // GetComponent gives null when the prefab lacks T; the instance is still created.
        return newPrefab.GetComponent<T>();
    }

    public static T SpawnLocal<T>(UnityEngine.Object prefab, Transform anchor, Vector3 pos = default(Vector3)) where T : Component
    {
        return SpawnLocal(prefab, anchor, pos).GetComponent<T>();
    }

    public static T SpawnLocal<T>(string prefabPath, Transform anchor, Vector3 pos = default(Vector3)) where T : Component
    {
        return SpawnLocal(prefabPath, anchor, pos).GetComponent<T>();
    }
}
