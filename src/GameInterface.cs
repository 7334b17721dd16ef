/*
 * Holds the race interface, published as instance in Awake, and shows time bonuses in the floating
 * timer text.
 */
using UnityEngine;

public class GameInterface : MonoBehaviour
{
    public static GameInterface instance;

    public TutorialController tutorialController;
    public GameObject languagePopup;
    public Touchable brakeButton;
    public Touchable bigBrakeButton;
    public TextMesh floatingTimerText;

    void Awake()
    {
        instance = this;
    }

    public void ShowFloatingTextTimer(string text)
    {
        // The sign is added here, so "10" shows as "+10".
        floatingTimerText.text = "+" + text;
        floatingTimerText.gameObject.SetActive(true);
    }
}
