/*
 * Drives the leaderboard panel: it slides the panel in and out, switches between the loading,
 * content, reconnect and timeout views, and tracks page and week tabs. It also feeds avatar
 * textures to the row fields. A static instance is set in Awake and cleared in OnDestroy so other
 * code can reach the panel. The top bar icon follows the Google Play login state and is refreshed
 * on start, enable, focus, pause and view changes. Avatars are queued by AddAvatarToUpdate and
 * applied one per frame in LateUpdate.
 */
using UnityEngine;
using GooglePlayGames;
using System;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardUI : MonoBehaviour
{
	[SerializeField]
	private FieldUI[] _Fields;
	[SerializeField]
    private Sprite _ActivePage;
    [SerializeField]
    private Sprite _InactivePage;
    [SerializeField]
	private SpriteRenderer[] _Pages;
	[SerializeField]
	private GameObject[] _Tabs;
	[SerializeField]
	private TextMesh[] _TabsNames;
    [SerializeField]
    private GameObject _Container;
	[SerializeField]
	private GameObject _Reconnect;
	[SerializeField]
	private GameObject _Timeout;
	[SerializeField]
	private GameObject _Loader;


	[SerializeField]
	private GameObject _Blocker;
	[SerializeField]
	private PlayerProfile _PlayerProfile;
	[SerializeField]
	private TextMesh[] _WeekTabs;
	[SerializeField]
	private GameObject _WeekSelector;
	[SerializeField]
	private Color _ActiveWeekColor;
	[SerializeField]
	private Color _InactiveWeekColor;
	public static LeaderboardUI instance;
	public SpriteRenderer iconUpperBar;
	public Sprite loginSprite;
	public Sprite leaderboardSprite;
    [SerializeField]
    private SpriteRenderer _ShowHideArrow;
	/// <summary>
	/// Flipped as soon as a slide starts, not when the tween ends; Show and the arrow angle both
	/// follow it.
	/// </summary>
	private bool _Visible = false;

	private class Avatar
	{
		public int Index;
		public string ID;
		public Texture2D Texture;

		public Avatar(int index, string id, Texture2D tex)
		{
			Index = index;
			ID = id;
			Texture = tex;
		}
	}

	private class FieldToUpdate
	{
		public int Index;
		public string Name;
		public int Score;
		public int Rank;
		public bool Selected;

		public FieldToUpdate(int index, string name, int score, int rank, bool selected)
		{
			Index = index;
			Name = name;
			Score = score;
			Rank = rank;
			Selected = selected;
		}
	}

	/// <summary>
	/// Avatars waiting to be applied, oldest first; LateUpdate takes the head.
	/// </summary>
	private List<Avatar> _Avatars = new List<Avatar>();
	private List<FieldToUpdate> _FieldsToUpdate = new List<FieldToUpdate>();

	private void Awake()
	{
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}

	public void RefreshBar()
	{				
		iconUpperBar.sprite = GPSManager.instance.IsLoggedIn() ? leaderboardSprite : loginSprite;
	}

    private void Start()
    {
        // Starts in the loading view; without a login, the reconnect view replaces it.
        ShowContainer(false);
		if(!GPSManager.instance.IsLoggedIn())
			ShowReconnect();
		RefreshBar();
	}


    void OnEnable()
    {
		RefreshBar();
	}

	void OnApplicationFocus(bool hasFocus){
		RefreshBar();
	}

	void OnApplicationPause(bool pauseStatus){
		RefreshBar();
	}

	void LateUpdate()
	{
		// Only one avatar is applied per frame, so a burst of downloads is spread across frames;
		// the entry is dropped even when its index has no field.
		if (_Avatars.Count > 0)
		{
			var ava = _Avatars[0];
			ava.Texture.name = ava.ID;
			if (_Fields.Length > ava.Index)
				Field(ava.Index).UpdateAvatar(ava.Texture);
			_Avatars.RemoveAt(0);
		}
	}

	public void AddAvatarToUpdate(int index, string userId, Texture2D tex)
	{
		// Null textures are ignored, and a user ID still waiting in the queue is not added twice;
		// once applied, the same ID can be queued again.
		if (tex != null && _Avatars.Find(a => a.ID == userId) == null)
			_Avatars.Add(new Avatar(index, userId, tex));
	}

	public void AddFieldToUpdate(int index, string name, int score, int rank, bool select)
	{
		_FieldsToUpdate.Add(new FieldToUpdate(index, name, score, rank, select));
	}

	public FieldUI Field(int index){
		// No bounds check: an index outside _Fields throws IndexOutOfRangeException.
		return _Fields [index];
	}

    public void SelectPage(int index)
    {
        // The switch waits for the end of the frame inside SelectingPage.
        StartCoroutine(SelectingPage(index));
    }

    public void ShowContainer(bool enabled = true)
    {
			RefreshBar();
        // Container and loader are always opposites, so ShowContainer(false) means the loading
        // view; reconnect and timeout are hidden either way.
        _Container.SetActive(enabled);
		_Loader.SetActive(!enabled);
        _Reconnect.SetActive(false);
		_Timeout.SetActive(false);
	}

	public void ShowReconnect()
	{
		_Container.SetActive(false);
		_Loader.SetActive(false);
		_Reconnect.SetActive(true);
		RefreshBar();
	}

	public void ShowTimeout()
	{
		_Container.SetActive(false);
		_Loader.SetActive(false);
		_Timeout.SetActive(true);
	}

	public void ShowPlayerProfile()
	{
		_PlayerProfile.gameObject.SetActive(true);
		_PlayerProfile.ShowProfile();
	}

    public void Show()
    {
        // Toggles the panel; the blocker is shown whenever the main menu pane is not active.
        if (_Visible)
            SlideOut();
        else
            SlideIn();

        Block(!MenuController.instance.paneMainMenu.activeSelf);
    }

	public void ShowAchievements()
	{
		// When offline, a one-button popup appears whose button closes it and switches this panel
		// to the reconnect view.
		if (!Connectivity.Instance.IsInternetConnected())
		{			
			var description = Translations.Get("check_connection_new");
			if (MenuController.instance != null)
				MenuController.instance.ShowOneButtonPopup(description, Translations.Get("button_back"), () =>
				{	
					MenuController.instance.CloseOneButtonPopup();
					LeaderboardUI.instance.ShowReconnect();
				});
		}
		else
			if (!Social.localUser.authenticated)
			{
				// AnalyticsManager.exitEvent stays false while the sign-in runs and is set back to
				// true in its callback whatever the result; the achievements UI opens only on
				// success.
				AnalyticsManager.exitEvent = false;
				Social.localUser.Authenticate((bool success) =>
				{
				    AnalyticsManager.exitEvent = true;
				    if (success)
				    {
				        Social.ShowAchievementsUI();
				    }
				});
			}
			else
				Social.ShowAchievementsUI();
	}

    public void ShowOnly()
    {
        // Does nothing over the main menu; otherwise it only opens the panel, never closes it.
        if (MenuController.instance.paneMainMenu.activeSelf)
            return;

        if (!_Visible)
            SlideIn();
        Block(!MenuController.instance.paneMainMenu.activeSelf);
    }

    public void SlideIn(float time = 1f)
    {
        if (_Visible)
            return;

        // Snaps to y 800 and then moves by -851, so the panel ends at y -51, the spot SlideOut
        // starts from.
        var pos = this.transform.localPosition;
        pos.y = 800;
        this.transform.localPosition = pos;

        iTween.MoveBy(gameObject, new Vector3(0, -851, 0), time);

        _Visible = true;
        // The arrow turns to 180 degrees while the panel is shown and back to 0 while hidden.
        _ShowHideArrow.transform.localEulerAngles = new Vector3(0, 0, 180);
    }

    public void SlideOut(float time = 1f)
    {
        if (!_Visible)
            return;

        var pos = this.transform.localPosition;
        // Mirrors SlideIn: it starts at -51 and moves up 851 to y 800; a time of 0 jumps there at
        // once without a tween.
        pos.y = -51;
        this.transform.localPosition = pos;

        if (time == 0)
            this.transform.localPosition = pos + new Vector3(0, 851, 0);
        else
            iTween.MoveBy(gameObject, new Vector3(0, 851, 0), time);

        _Visible = false;
        _ShowHideArrow.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

	public void Block(bool active)
	{
		_Blocker.SetActive(active);
	}

	private void ShowCurrentWeek()
	{
		// The selector sits on the chosen week tab, pushed 2 units along z; ShowLastWeek does the
		// same for the second tab.
		_WeekSelector.transform.position = _WeekTabs[0].transform.position + new Vector3(0, 0, 2);
		_WeekTabs[0].color = _ActiveWeekColor;
		_WeekTabs[1].color = _InactiveWeekColor;
		GPSManager.instance.ShowLeaderboards(GPSManager.LeaderboardType.Multiplayer);
	}

	private void ShowLastWeek()
	{
		_WeekSelector.transform.position = _WeekTabs[1].transform.position + new Vector3(0, 0, 2);
		_WeekTabs[1].color = _ActiveWeekColor;
		_WeekTabs[0].color = _InactiveWeekColor;
		UpdateBestOfWeek();
	}

	private void UpdateBestOfWeek()
	{
		GPSManager.instance.UpdateBestOfWeek();
	}

	private void Retry()
	{
		_Timeout.SetActive(false);
		ShowContainer(false);
		// Retry and ReconnectToGPS both return to the loading view before asking GPSManager again.
		GPSManager.instance.OpenLeaderboards(GPSManager.LeaderboardType.Multiplayer);
	}

	private void ReconnectToGPS()
	{
		ShowContainer(false);
		GPSManager.instance.LogIn(true);
	}



	private IEnumerator SelectingPage(int index)
    {
        yield return new WaitForEndOfFrame();
        // Loops over _Pages, so _Tabs and _TabsNames need at least as many entries; an index out
        // of range leaves every tab inactive.
        for (var i = 0; i < _Pages.Length; i++)
        {
            _Tabs[i].SetActive(i == index);
			_TabsNames[i].color = i == index ? _ActiveWeekColor : _InactiveWeekColor; 
            if (i == index)
                _Pages[i].sprite = _ActivePage;
            else
                _Pages[i].sprite = _InactivePage;
        }
    }
}
