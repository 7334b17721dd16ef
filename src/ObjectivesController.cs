using UnityEngine;

public class ObjectivesController : MonoBehaviour
{
    // -1 uses each stage's own objective type; another value replaces it for testing.
    public static int debugType = -1;

    public int nearMissCount;
}
