/*
 * Button that shows its lock objects while unavailable and writes its price whenever availability
 * is set.
 */
using UnityEngine;

public class LockButton : Touchable {

	public GameObject[] lockedObject;
	public TextMesh priceText;
	public int price;

	protected bool available = false;

	void Start(){
	}

	virtual public void SetAvailable(bool value){
		priceText.text = price.ToString ();
		// SetAvailable is virtual, so subclasses can add steps to this.
		available = value;
		for (int i = 0; i < lockedObject.Length; i++) {
			lockedObject [i].SetActive (!value);
		}
	}

}
