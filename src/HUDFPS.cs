/*
 * Empty component, listed as Utilities/HUDFPS in Unity's Add Component menu.
 */
using UnityEngine;

[AddComponentMenu("Utilities/HUDFPS")]
public class HUDFPS : MonoBehaviour {
}
