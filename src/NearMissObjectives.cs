/*
 * Shows the current story stage's near-miss objective as count of required. It hides itself
 * outside story mode, or when the stage's objective type is not 0.
 */
using UnityEngine;

public class NearMissObjectives : MonoBehaviour {

	public LocalizedLabel title;

	private int nearMissRequired;
	private bool init;

	void OnEnable()
	{
		if (!Global.isStoryMode)
		{
			gameObject.SetActive(false);
			return;
		}

		var id = InGameTSVManager.instance.GetObjectiv (StageController.s_currentStageID);
		var type = InGameTSVManager.instance.GetObjectivesType (id, StageController.s_currentStageID);

		int debugType;
		// Any ObjectivesController.debugType other than -1 overrides the stage's objective type.
		if (ObjectivesController.debugType == -1)
			debugType = InGameTSVManager.instance.GetObjectivesType (id, StageController.s_currentStageID);
		else
			debugType = ObjectivesController.debugType;

        nearMissRequired = InGameTSVManager.instance.GetNearMissCount(id, StageController.s_currentStageID);

        if (debugType != 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            // The title starts at 0 done.
            title.localizationParams = new string[] { "0", nearMissRequired.ToString() };
            title.Refresh();
            init = true;
        }

		UpdateObjectives ();
	}

	public void UpdateObjectives()
	{	
		// Updates are ignored until a near-miss objective has been set up.
		if (!init)
			return;

		// The count is clamped to 0..required, so 7 near misses against 5 required shows 5 of 5.
		var value = Mathf.Clamp(ModeManager.Instance.objectivesController.nearMissCount, 0, nearMissRequired);
		title.localizationParams = new string[] { value.ToString(),  nearMissRequired.ToString()};
		title.Refresh();
	}
}
