using UnityEngine;

/// <summary>
/// Keeps the pivot that the curved world bends around.
/// </summary>
public class CurveWorldManager : MonoBehaviour
{
    public static CurveWorldManager Instance;

    public Transform pivotPoint;

    void Awake()
    {
        Instance = this;
    }

    public void SetPivotPoint(Transform pivot)
    {
        pivotPoint = pivot;
    }
}
