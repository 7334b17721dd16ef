/*
 * Shows the player's remaining lives and keeps the count current through PlayerCarControl.LifeEdit
 * while enabled.
 */
using UnityEngine;

public class LifesObjectives : MonoBehaviour {

	public TextMesh text;
    public GameObject box;

    void OnEnable()
	{
        // && binds before ||, so the box is hidden in daily races, on story stage 0, or when
        // revive_global is off.
        if (Global.playModeType == Global.PlayModeType.daily_race || StageController.s_currentStageID == 0 && Global.isStoryMode || !FirebaseRemoteConfig.revive_global)
            box.gameObject.SetActive(false);
        else
            box.gameObject.SetActive(true);

        PlayerCarControl.LifeEdit += LifeEdit;
        // Called once now, so the text is right before any event arrives.
        LifeEdit();
	}

	void OnDisable()
    {
        PlayerCarControl.LifeEdit -= LifeEdit;
    }

	private void LifeEdit()
	{
		text.text = PlayerCarControl.LifeAmount.ToString();
	}
}
