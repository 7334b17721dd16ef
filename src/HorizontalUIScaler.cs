/*
 * In Awake, multiplies the x scale by Device.UIRange divided by designRatio; with a UIRange of 2,
 * an x scale of 1 becomes 1.5.
 */
using UnityEngine;

public class HorizontalUIScaler : MonoBehaviour {
	public float designRatio = 1.3333334f;

	void Awake () {
		Vector3 scale = transform.localScale;
		scale.x = scale.x * Device.UIRange / designRatio;
		transform.localScale = scale;
	}
}
