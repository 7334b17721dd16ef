using UnityEngine;


/// <summary>
/// 
/// Game Options Controller, Handling:
/// ............... 
/// 
/// </summary>
public class GameOptionController : MonoBehaviour
{
	// texts
	public TextMesh textSteering; // The TextMesh of the settings pane's steering value
	public TextMesh textAcceleration; // The TextMesh of the settings pane's acceleration value
	public TextMesh textLight; // The TextMesh of the settings pane's headlights value
	public TextMesh textHorn; // The TextMesh of the settings pane's horn value
	public TextMesh textLang; // The TextMesh of the settings pane's language value
	public Color colorOn; // The text color when a setting is turned on
	public Color colorOff; // The text color when a setting is turned off
	public GameObject colliderLock; // The gameobject with a collider to lock the UI after opening the popup window

	// settings names
	string[] steeringMode = new string[] { "tilt", "buttons", "swipe" };
	string[] accelerationMode = new string[] { "auto", "manual" };
	int startSteering = -1;
	int currentSteering = -1;
	int startAcceleration = -1;
	int currentAcceleration = -1;

	void OnEnable()
	{
		// initial setup in cache
		steeringMode[0] = Translations.Get ("button_settings_Steer_tilt");
		steeringMode [1] = Translations.Get ("button_settings_Steer_buttons");
		steeringMode [2] = Translations.Get ("button_settings_Steer_swipe");
		accelerationMode[0] = Translations.Get("button_settings_Acceleration_auto");
		accelerationMode[1] = Translations.Get("button_settings_Acceleration_manual");
		// The saved values index the name arrays directly, so they must stay within 0..2 for
		// steering and 0..1 for acceleration.
		startSteering = PlayerPrefs.GetInt("steering", 0);
		currentSteering = startSteering;
		startAcceleration = PlayerPrefs.GetInt("acceleration", 0);
		currentAcceleration = startAcceleration;
		UpdatePane();
	}

	void OnDisable()
	{
		// on close check if anything was changed and restart player car, if needed
		if (startSteering != currentSteering || startAcceleration != currentAcceleration) {
			PlayerPrefs.SetInt ("steering", currentSteering);
			PlayerPrefs.SetInt ("acceleration", currentAcceleration);
			GameController.instance.playerObj.autoAcceleration = currentAcceleration == 0;
			GameController.instance.playerObj.tiltSteering = currentSteering == 0;
			// if starting the game and the tutorial will show then reset current speed
			if (TutorialController.ShowTutorial ()) {
				// A fixed starting speed for the tutorial run.
				GameController.instance.playerObj.currentSpeed = 21;
				GameInterface.instance.tutorialController.gameObject.SetActive (true);
				GameInterface.instance.tutorialController.StartTutorial ();
			}
		}
	}

	void UpdatePane()
	{
		// update the setting panes with the current value
		textSteering.text = steeringMode[currentSteering];
		textAcceleration.text = accelerationMode[currentAcceleration];
		textLang.text = LanguageController.GetCurrentLang();
		// The lock collider is released a moment after every refresh, giving the pane time to
		// update before input is allowed again.
		Invoke ("HideColliderLock", 0.1f);
	}

	void ToggleSteering()
	{
		// toggle the steering setting and update the pane
		currentSteering++;
		// Cycles tilt, buttons, swipe, then wraps to tilt.
		if (currentSteering > 2)
			currentSteering = 0;
		UpdatePane();
	}

	void ToggleAcceleration()
	{
		// toggle the acceleration setting and update the pane
		currentAcceleration++;
		if (currentAcceleration > 1)
			currentAcceleration = 0;
		UpdatePane();
	}

	void ToggleLights()
	{
		// toggle the light setting and update the pane
		if (PlayerPrefs.GetInt("lights", 1) == 0) {
			PlayerPrefs.SetInt("lights", 1);
			textLight.text = "ON";
			textLight.color = colorOn;
		} else if (PlayerPrefs.GetInt("lights", 1) == 1) {
			PlayerPrefs.SetInt("lights", 0);
			textLight.text = "OFF";
			textLight.color = colorOff;
		}
	}

	void ToggleHorn()
	{
		// toggle the horn setting and update the pane
		if (PlayerPrefs.GetInt("horn", 1) == 0) {
			PlayerPrefs.SetInt("horn", 1);
			textHorn.text = "ON";
			textHorn.color = colorOn;
		} else if (PlayerPrefs.GetInt("horn", 1) == 1) {
			PlayerPrefs.SetInt("horn", 0);
			textHorn.text = "OFF";
			textHorn.color = colorOff;
		}
	}

	public void ToggleLanguage()
	{
		// show the language pop up
		GameInterface.instance.languagePopup.SetActive (true);
		// The collider blocks the pane underneath while the language popup is open.
		colliderLock.SetActive (true);
	}

	public void HideColliderLock()
	{
		colliderLock.SetActive (false);
	}

}
