/*
 * Toggles the saved "fxEnabled" flag on each touch release and puts the slider knob at the right
 * end of the bar when the flag is 1, or at the left end otherwise. It then tells the weather and
 * mirror effects to refresh.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSliderFX : Multitouchable {

	public GameObject sliderBar;
	public GameObject sliderButton;

	private float xMin, xMax;

	private void Start() {
		// The bar's ends in world x come from its renderer bounds, so a bar centred at x 2 and 4
		// wide gives xMin 0 and xMax 4.
		xMin = sliderBar.transform.position.x - sliderBar.GetComponent<Renderer>().bounds.size.x/2;
		xMax = sliderBar.transform.position.x + sliderBar.GetComponent<Renderer>().bounds.size.x/2;

		RefreshFX();
	}

	public override void OnTouchUp(bool moved = false) {
		int current = PlayerPrefs.GetInt("fxEnabled", 1);
		// Flips 1 to 0 and 0 to 1; the default of 1 means effects count as on until first saved.
		current = Mathf.Abs(current-1);
		PlayerPrefs.SetInt("fxEnabled", current);

		RefreshFX();
	}

	private void RefreshFX() {
		int current = PlayerPrefs.GetInt("fxEnabled", 1);
		sliderButton.transform.position = new Vector3(current == 1 ? xMax : xMin, sliderButton.transform.position.y, sliderButton.transform.position.z);

		// Weather settings are not refreshed when no WeatherController exists or when the MainMenu
		// scene is active.
		if (WeatherController.I) {
			if (SceneManager.GetActiveScene().name != "MainMenu") {
				WeatherController.I.UpdateFxSettings();
			}			
		}

		if (MirrorRT.RefreshFX != null) MirrorRT.RefreshFX(current);
	}
}
