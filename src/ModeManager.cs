/*
 * Exposes the scene's objectives controller through a static Instance set in Awake.
 */
using UnityEngine;

public class ModeManager : MonoBehaviour
{
    public static ModeManager Instance;

    public ObjectivesController objectivesController;

    void Awake()
    {
        Instance = this;
    }
}
