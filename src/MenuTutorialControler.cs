using UnityEngine;

public class MenuTutorialControler : MonoBehaviour
{
    public static MenuTutorialControler instance;

    public int tutProgress;
    // The tutorial's steps, one shown at a time
    public GameObject[] steps;
    // Arrows, hands and blockers that the tutorial puts over the menu
    public GameObject[] tutorialObjects;

    void Awake()
    {
        instance = this;
        RefreshPP();
    }

    // Hides the running step.
    public void ForceTutorialEnd()
    {
        foreach (var step in steps)
            step.SetActive(false);
    }

    public void HardOff()
    {
        foreach (var obj in tutorialObjects)
            obj.SetActive(false);
    }

    public void RefreshPP()
    {
        tutProgress = PlayerPrefs.GetInt("MenuTutorialProgress", 0);
    }
}
