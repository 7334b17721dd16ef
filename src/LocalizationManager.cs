using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from the localization table, in the current language.
/// </summary>
public static class LocalizationManager
{
    private static Dictionary<string, string> texts;
    private static string textsLang;

    // The key itself when the table has no text for it.
    public static string GetText(string key)
    {
        string lang = LanguageController.GetCurrentLang();
        lock (typeof(LocalizationManager))
        {
            if (texts == null || textsLang != lang)
                Load(lang);
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }

    // The first row names the languages; each other row holds a key and its texts.
    static void Load(string lang)
    {
        texts = new Dictionary<string, string>();
        textsLang = lang;
        var lines = Resources.Load<TextAsset>("localization").text.Split('\n');
        int column = System.Array.IndexOf(lines[0].TrimEnd('\r').Split('\t'), lang);
        if (column < 1)
            return;
        for (int i = 1; i < lines.Length; i++)
        {
            var row = lines[i].TrimEnd('\r').Split('\t');
            if (row.Length > column)
                texts[row[0]] = row[column];
        }
    }
}
