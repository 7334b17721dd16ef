using UnityEngine;

public static class LanguageController
{
    // The chosen language, English until one is chosen.
    public static string GetCurrentLang()
    {
        return PlayerPrefs.GetString("language", "English");
    }
}
