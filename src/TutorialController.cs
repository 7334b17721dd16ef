using UnityEngine;

/// <summary>
/// The race tutorial, one for each control scheme: acceleration Auto or Normal, steering Tilt,
/// Buttons or Swipe, as the settings pane stores them.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public bool brakeTutorialAnalytics;
    // AutoTilt, AutoButtons, AutoSwipe, NormalTilt, NormalButtons, NormalSwipe
    public GameObject[] tutorials;

    static int SchemeIndex()
    {
        return (PlayerPrefs.GetInt("acceleration", 0) == 0 ? 0 : 3) + PlayerPrefs.GetInt("steering", 0);
    }

    static string SchemeKey()
    {
        int index = SchemeIndex();
        return "tutorial" + (index < 3 ? "Auto" : "Normal") + new[] { "Tilt", "Buttons", "Swipe" }[index % 3];
    }

    // True while the current scheme's tutorial is not marked finished.
    public static bool ShowTutorial()
    {
        return PlayerPrefs.GetInt(SchemeKey(), 0) == 0;
    }

    public void StartTutorial()
    {
        for (int i = 0; i < tutorials.Length; i++)
            tutorials[i].SetActive(i == SchemeIndex());
        PlayerPrefs.SetInt(SchemeKey(), 1);
    }
}
