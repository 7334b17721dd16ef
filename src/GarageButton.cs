/*
 * Shows its price once at Start, and lets other code show or hide the price label.
 */
using UnityEngine;

public class GarageButton : Touchable {

	public TextMesh priceText;
	public int price;


	void Start(){
		priceText.text = price.ToString ();
	}

	public void ShowPrice(bool value){
		priceText.gameObject.SetActive (value);
	}
}
