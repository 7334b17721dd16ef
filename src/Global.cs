using UnityEngine;

/// <summary>
/// Game-wide state shared by the menus and the race.
/// </summary>
public static class Global
{
    public enum PlayModeType { daily_race, free_mode }

    public static PlayModeType playModeType = PlayModeType.free_mode;
    public static bool isStoryMode;
    public static bool garageFirst;
    public static bool FinishMultiplayerTutorial;
    public static bool FinishDailyTutorial;
    public static bool FinisShopTutorial;
    public static int TutorialProgress;

    private static int sessionsCount;

    /// <summary>
    /// The number of launches, kept in PlayerPrefs; the first read in a launch counts this one.
    /// </summary>
    public static int SessionsCount
    {
        get
        {
            if (sessionsCount == 0)
            {
                sessionsCount = PlayerPrefs.GetInt("SessionsCount", 0) + 1;
                PlayerPrefs.SetInt("SessionsCount", sessionsCount);
            }
            return sessionsCount;
        }
    }
}
