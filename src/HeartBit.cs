/*
 * While enabled, punches the object's scale by _ScaleMod over _Time, first after _Delay seconds
 * and then every _Interval seconds. Disabling cancels it, so repeated enables do not stack.
 */
using UnityEngine;

public class HeartBit : MonoBehaviour
{
    [SerializeField]
    private Vector3 _ScaleMod = new Vector3(0.1f, 0.1f, 0.0f);
    [SerializeField]
    private float _Delay = 1.0f;
    [SerializeField]
    private float _Time = 1.0f;
    [SerializeField]
    private float _Interval = 5.0f;

	private void OnEnable()
    {
		InvokeRepeating("Beat", _Delay, _Interval);
	}

	private void Beat()
    {
		iTween.PunchScale(gameObject, _ScaleMod, _Time);
	}
	
	private void OnDisable()
    {
		CancelInvoke ("Beat");
	}
}
