using UnityEngine;

/// <summary>
/// The camera holder's shake settings, set by CarCamera.
/// </summary>
public class ShakeCam : MonoBehaviour
{
    public enum NoiseType { None, Dual }

    public Vector3 rotationShakeRange;
    public Vector3 positionShakeRange;
    public NoiseType type;
}
