using UnityEngine;

/// <summary>
/// Shakes the camera holder it sits on with the ranges CarCamera sets: while the type is Dual its
/// local pose is the rest pose plus a random offset within the ranges, None keeps it at rest.
/// </summary>
public class ShakeCam : MonoBehaviour
{
    public enum NoiseType { None, Dual }

    public Vector3 rotationShakeRange;
    public Vector3 positionShakeRange;
    public NoiseType type;

    private Vector3 restPosition;
    private Vector3 restAngles;

    void Awake()
    {
        restPosition = transform.localPosition;
        restAngles = transform.localEulerAngles;
    }

    void Update()
    {
        if (type == NoiseType.Dual)
        {
            transform.localPosition = restPosition + Offset(positionShakeRange);
            transform.localEulerAngles = restAngles + Offset(rotationShakeRange);
        }
        else
        {
            transform.localPosition = restPosition;
            transform.localEulerAngles = restAngles;
        }
    }

    // A random offset within plus or minus the range on each axis.
    static Vector3 Offset(Vector3 range)
    {
        return new Vector3(Random.Range(-range.x, range.x), Random.Range(-range.y, range.y), Random.Range(-range.z, range.z));
    }
}
