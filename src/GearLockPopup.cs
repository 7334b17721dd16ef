/*
 * Popup with three choices that each hide it first: back only closes it, race anyway starts the
 * stage, and upgrade opens the garage.
 */
using UnityEngine;

public class GearLockPopup : MonoBehaviour {
    public StageMenu stageMenu;

    public void BackToMenu()
    {
        Hide();
    }

    public void RaceAnyway()
    {
        Hide();
        stageMenu.PlayStage();
    }

    public void Upgrade()
    {
        Hide();
        MenuController.instance.OpenGarageFromStageSelect();
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
