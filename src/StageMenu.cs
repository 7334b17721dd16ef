/*
 * Stores the chosen stage in StageController first, then loads the Race scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageMenu : MonoBehaviour
{
    // The chosen stage
    public int stageID;

    public void PlayStage()
    {
        StageController.s_currentStageID = stageID;
        SceneManager.LoadScene("Race");
    }
}
