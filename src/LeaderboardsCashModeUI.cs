/*
 * Shows an on or off label, green or red, for whether the device is online and signed in to Google
 * Play. The label is refreshed on enable and on each touch release.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LeaderboardsCashModeUI : Touchable {

	[SerializeField]
	TextMesh text;
	[SerializeField]
	TextMesh textshadow;

	[SerializeField]
	GameObject[] HideObjectMultiplayer;

    public Color red, green;

    void OnEnable()
    {
		Refresh();
    }

    void OnDisable()
    {
	}

	public override void OnTouchUp()
	{
		Refresh();
	}

	public void Refresh()
	{
		if (Connectivity.Instance.IsInternetConnected() && GPSManager.instance.IsLoggedIn())
        {
			// The shadow gets the same text but keeps its own color.
			text.text = textshadow.text = LocalizationManager.GetText ("on_new");
            text.color = green;
        }
		else
        {
			text.text = textshadow.text = LocalizationManager.GetText ("off_new");
            text.color = red;
        }
	}
}
