/*
 * Switches between four menu panes, one at a time, and runs a single popup whose button calls the
 * action stored when it was shown.
 */
using System;
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public static MenuController instance;

    public GameObject paneMainMenu;
    public GameObject paneFreeRide;
    public GameObject paneSceneSelect;
    public GameObject paneGarage;

    public GameObject oneButtonPopup;
    public TextMesh oneButtonPopupText;
    public TextMesh oneButtonPopupButtonText;
    private Action oneButtonPopupAction;

    void Awake()
    {
        instance = this;
    }

    public void OpenFreeRide()
    {
        OpenPane(paneFreeRide);
    }

    public void OpenSceneSelect()
    {
        OpenPane(paneSceneSelect);
    }

    public void OpenGarageFromStageSelect()
    {
        OpenPane(paneGarage);
    }

    void OpenPane(GameObject pane)
    {
        // All four are hidden first and the chosen pane is turned on last, so it stays visible
        // even though it is one of them.
        paneMainMenu.SetActive(false);
        paneFreeRide.SetActive(false);
        paneSceneSelect.SetActive(false);
        paneGarage.SetActive(false);
        pane.SetActive(true);
    }

    public void ShowOneButtonPopup(string text, string buttonText, Action action)
    {
        oneButtonPopupText.text = text;
        oneButtonPopupButtonText.text = buttonText;
        // A newer popup replaces the stored action; closing neither runs nor clears it.
        oneButtonPopupAction = action;
        oneButtonPopup.SetActive(true);
    }

    public void CloseOneButtonPopup()
    {
        oneButtonPopup.SetActive(false);
    }

    // Sent by the popup's button.
    void OneButtonPopupPressed()
    {
        // Runs the action but leaves the popup open; with a null action the press does nothing.
        if (oneButtonPopupAction != null)
            oneButtonPopupAction();
    }
}
