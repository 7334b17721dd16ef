/*
 * Fills one leaderboard row's texts, selection marker and avatar, and stores each avatar it shows
 * in AvatarsCache.
 */
using UnityEngine;

/// <summary>
/// One row of the leaderboard.
/// </summary>
public class FieldUI : MonoBehaviour
{
    public TextMesh nameText;
    public TextMesh scoreText;
    public TextMesh rankText;
    public GameObject selection;
    public Renderer avatar;

    /// <summary>
    /// False until Start runs, so it stays false before the row's first frame.
    /// </summary>
    public bool IsInitialized { get; private set; }

    void Start()
    {
        IsInitialized = true;
    }

    public void UpdateField(string name, int score, int rank)
    {
        nameText.text = name;
        scoreText.text = score.ToString();
        rankText.text = rank.ToString();
    }

    public void Select(bool selected)
    {
        selection.SetActive(selected);
    }

    public void HideAvatar()
    {
        avatar.gameObject.SetActive(false);
    }

    // Shows the avatar and caches it under the texture's name.
    public void UpdateAvatar(Texture2D texture)
    {
        avatar.gameObject.SetActive(true);
        avatar.material.mainTexture = texture;
        // Needs an AvatarsCache whose Awake has already run, or Instance is still null here.
        AvatarsCache.Instance.SetAvatar(texture.name, texture);
    }
}
