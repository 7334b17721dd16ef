/*
 * Caches avatar textures by user ID for the scene, reached through the Instance set in Awake;
 * FieldUI stores textures here under their names.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarsCache : MonoBehaviour
{
    public static AvatarsCache Instance;

    private Dictionary<string, Texture2D> avatars = new Dictionary<string, Texture2D>();

    void Awake()
    {
        Instance = this;
    }

    // Null when the user's avatar is not cached.
    public Texture2D GetAvatar(string id)
    {
        Texture2D avatar;
        return avatars.TryGetValue(id, out avatar) ? avatar : null;
    }

    public void SetAvatar(string id, Texture2D avatar)
    {
        // Setting an ID again replaces its texture.
        avatars[id] = avatar;
    }
}
