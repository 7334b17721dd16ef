using UnityEngine;

/// <summary>
/// Writes the text for its key, formatted with localizationParams, to its TextMesh.
/// </summary>
public class LocalizedLabel : MonoBehaviour
{
    public string key;
    public string[] localizationParams;

    public void Refresh()
    {
        string text = LocalizationManager.GetText(key);
        GetComponent<TextMesh>().text = localizationParams == null ? text : string.Format(text, localizationParams);
    }
}
