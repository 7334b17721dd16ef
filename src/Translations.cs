/// <summary>
/// The same lookup as LocalizationManager.GetText, under the name the menus use.
/// </summary>
public static class Translations
{
    public static string Get(string key)
    {
        return LocalizationManager.GetText(key);
    }
}
