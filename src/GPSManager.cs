using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using UnityEngine.SocialPlatforms;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

#region Achievments Info

/// speed 101kh - ACHIEVEMENT_SPEED101_ID
/// Speed 120kh - ACHIEVEMENT_SPEED120_ID
/// Speed 166kh - ACHIEVEMENT_SPEED166_ID
/// Speed 185kh - ACHIEVEMENT_SPEED185_ID
/// Speed 205kh - ACHIEVEMENT_SPEED205_ID
/// 
/// Overtakes 5 - ACHIEVEMENT_OVERTAKES5_ID
/// Overtakes 20 - ACHIEVEMENT_OVERTAKES20_ID
/// Overtakes 40 - ACHIEVEMENT_OVERTAKES40_ID
/// Overtakes 60 - ACHIEVEMENT_OVERTAKES60_ID
/// 
/// Points 10 - ACHIEVEMENT_POINTS10_ID
/// Points 25 - ACHIEVEMENT_POINTS25_ID
/// Points 55 - ACHIEVEMENT_POINTS55_ID
/// Points 80 - ACHIEVEMENT_POINTS80_ID
/// Points 150 ACHIEVEMENT_POINTS150_ID
/// Points 250 ACHIEVEMENT_POINTS250_ID
/// Points 500 ACHIEVEMENT_POINTS500_ID
/// Points 1000 ACHIEVEMENT_POINTS1000_ID
/// 
/// Overtakes 15 at 130 ACHIEVEMENT_OVERTAKES15_SPEED130_ID
/// Overtakes 35 at 130 ACHIEVEMENT_OVERTAKES35_SPEED130_ID
/// 
/// Overtakes 10 at 170 ACHIEVEMENT_OVERTAKES10_SPEED170_ID
/// Overtakes 25 at 170 ACHIEVEMENT_OVERTAKES25_SPEED170_ID
/// 
/// Overtakes 3 at over 205 km/h ACHIEVEMENT_OVERTAKES5_SPEED205_ID
/// Overtakes 30 at over 205 km/h ACHIEVEMENT_OVERTAKES30_SPEED205_ID

#endregion

// This class handles everything related to both the connection to GPS platforms and the Leaderboards
public class GPSManager : MonoBehaviour {
	// Possible Leaderboard achievement types
	public enum AchievmentType
	{
		Speed101 = 0,
		Speed120 = 1,
		Speed166 = 2,
		Speed185 = 3,
		Speed205 = 4,

		Overtakes5 = 5,
		Overtakes20 = 6,
		Overtakes40 = 7,
		Overtakes60 = 8,

		Points10 = 9,
		Points25 = 10,
		Points55 = 11,
		Points80 = 12,
		Points150 = 13,
		Points250 = 14,
		Points500 = 15,
		Points1000 = 16,

		Overtakes15Speed130,
		Overtakes35Speed130,

		Overtakes10Speed170,
		Overtakes25Speed170,

		Overtakes5Speed205,
		Overtakes30Speed205
	};

	// Which leaderboard is being consulted
	public enum LeaderboardType
	{
		Multiplayer = 1,
		Time	  = 2,
		Current   = 3
	}

	public static GPSManager instance = null;
	public class UserScore
	{
		private string _ID;
		private string _Name;
		private int _Rank;
		private int _Score;

		public UserScore()
		{
			this._ID = string.Empty;
			this._Rank = 0;
			this._Score = 0;
			this._Name = string.Empty;
		}
		/// <summary>
		/// First idea was to store all info at once, but for now we can do without the name
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="rank">Rank.</param>
		/// <param name="score">Score.</param>
		public UserScore(string id, int rank, int score)
		{
			this._ID = id;
			this._Rank = rank;
			this._Score = score;
			this._Name = string.Empty;
		}

		public UserScore(string id, string name, int rank, int score)
		{
			this._ID = id;
			this._Rank = rank;
			this._Score = score;
			this._Name = name;
		}

		public string Name{
			get{
				return _Name;
			}
			set{
				_Name = value;
			}
		}
		public string ID{
			get{
				return this._ID;
			}
		}
		public int Score{
			get{
				return _Score;
			}
		}
		public int Rank{
			get{
				return _Rank;
			}
			set{
				_Rank = value;
			}
		}
	}

	// Applicaaiton closing saving the data
	void OnApplicationQuit()
	{
		SaveLeaderboards ();
	}
	// Application being paused
	void OnApplicationPause(bool pauseStatus)
	{
	}

	// The index of the leader board pages, stored so it doesn't get lost on reload
	int currentLeaderboardIndex;
	// Whether the platform has initialized basic variables
	bool initialized;

	public static string token;

	// The timeout limit so the leaderboards screen doesn't hang
	[SerializeField] private float _TimeOut = 15.0f;
	// The player name and ID, updated fre ach time the leaderboard is pulled
	int playerRank = -1;
	string playerID = string.Empty;


	List<UserScore> usersScores = new List<UserScore>();
	// A string of the scores in the leaderboards, stored for speed of opening local leaderboards without reordering them
	string[] currentScores = new string[] {string.Empty, string.Empty, string.Empty};

	// Whenever we're updating the leaderboard so the user can't request to leaderboards at almost the same time and mess up the screen
	bool _IsUpdatingLeaderboard = false;
	// Whether we are currently showing the local week or network(week)

	bool _IsCurrentWeekShown = true;

	public void ResetCache()
	{
		SaveLeaderboards ();
		for (int i = 0; i < currentScores.Length; i++) {
			currentScores [i] = string.Empty;
		}
	}

	public void OpenLeaderboards(LeaderboardType leaderboardType = LeaderboardType.Multiplayer) {
		//If not connected, don't request leaderboards
		if(!IsLoggedIn())
			return;
		// If ont updating already
		if (_IsUpdatingLeaderboard)
			return;
		// The Login process is completed, so we want to refresh the leaderboards manually pressing the Show button

		_IsUpdatingLeaderboard = true;


		if (leaderboardType == LeaderboardType.Current) {
			leaderboardType = (LeaderboardType)currentLeaderboardIndex;
		}
		string stringLeaderboard = GetLeaderboardID (leaderboardType);
		// The index is stored as the enum number, so it also selects the UI page and the slot in
		// currentScores.
		currentLeaderboardIndex = ( int ) leaderboardType;

		if (LeaderboardUI.instance) {
			LeaderboardUI.instance.SelectPage (currentLeaderboardIndex);
			LeaderboardUI.instance.RefreshBar ();
		}

		// The timeout clears the busy flag if no result ever arrives; a result that is not valid
		// returns early and relies on this.
		Invoke ("LeaderboardTimeout", _TimeOut);

		usersScores.Clear ();
		// Asks for nine weekly public entries centered on the player, matching the nine fields the
		// UI fills.
		PlayGamesPlatform.Instance.LoadScores (
			stringLeaderboard,
			LeaderboardStart.PlayerCentered,
			9,
			LeaderboardCollection.Public,
			LeaderboardTimeSpan.Weekly,
			(LeaderboardScoreData data) => {
				if (!data.Valid) {
					return;
				}

				playerRank = data.PlayerScore.rank;
				playerID = data.PlayerScore.userID;
				foreach( IScore score in data.Scores ){
					usersScores.Add(new UserScore(score.userID, score.rank, (int)score.value));
				}
				data = null;

				LoadUsers();
			}
		);
	}

	void LoadUsers(){
		// Sorting by rank keeps field order aligned with the leaderboard even if entries arrive
		// out of order.
		usersScores = usersScores.OrderBy (x => x.Rank).ToList ();

		if (usersScores.Count == 0) {
			for (int i = 0; i < 9; i++) {
				StartCoroutine(UpdateField(i, Translations.Get("none_new"), 0, 0 ));
			}

			if (LeaderboardUI.instance)
				LeaderboardUI.instance.ShowContainer (true);
			_IsUpdatingLeaderboard = false;
			CancelInvoke("LeaderboardTimeout");
			return;
		}

		string[] userIDs = new string[usersScores.Count];
		for (int i = 0; i < usersScores.Count; i++) {
			userIDs [i] = usersScores [i].ID;
		}
		Social.LoadUsers (userIDs, (users) => {
			// Players whose profile did not come back (deleted or hidden) are left out, so each
			// remaining score has its profile.
			usersScores.RemoveAll (s => !users.Any (u => u.id == s.ID));
			for(int i = 0; i < usersScores.Count; i++){
				IUserProfile user = users.First(u => u.id == usersScores[i].ID);
				usersScores[i].Name = user.userName;

				StartCoroutine( UpdateField(i, user.userName, usersScores[i].Score, usersScores[i].Rank ) );
				StartCoroutine(WaitForAvatar(user, i));
			}

			// Fields past the number of returned profiles are filled with the empty placeholder so
			// all nine are set.
			if(users.Length < 9){
				for(int i = users.Length; i < 9; i++){
					StartCoroutine(UpdateField(i, Translations.Get("none_new"), 0, 0 ) );
				}
			}

			//If the container wasn't showed yet, and the score should be updated now
			if( LeaderboardUI.instance )
				LeaderboardUI.instance.ShowContainer(true);

			_IsUpdatingLeaderboard = false;
			CancelInvoke("LeaderboardTimeout");
			SaveUserScores();
		});
	}

	void LeaderboardTimeout(){
		_IsUpdatingLeaderboard = false;
		if (LeaderboardUI.instance)
			LeaderboardUI.instance.ShowTimeout ();
	}

	// Saves the user scores for a faster recall that doesnt require retrieveing the friends from Google Play Games Services.

	void SaveUserScores(){
		string userScoresPref = string.Empty;
		for (int i = 0; i < usersScores.Count; i++) {
			UserScore score = usersScores [i];
			// Entries are stored as id;name;rank;score, separated by underscores, which
			// RetrieveLeaderboard splits back apart; '%', ';' and '_' in a name are percent-escaped
			// so the fields stay aligned.
			userScoresPref += string.Format( "{0};{1};{2};{3}_", score.ID, score.Name.Replace ("%", "%25").Replace (";", "%3B").Replace ("_", "%5F"), score.Rank, score.Score);
		}
		// The index can be 0..2, the size of currentScores.
		currentScores [currentLeaderboardIndex] = userScoresPref;
	}

	// Waits for the avatars of users, to update them faster

	IEnumerator WaitForAvatar(IUserProfile user, int idx){

		// Search it in the cache
		Texture2D avatar = AvatarsCache.Instance.GetAvatar (user.id);
		// If it's found, hand it to the leaderboard if there is one and stop here
		if( avatar != null){
			if (LeaderboardUI.instance) {
				LeaderboardUI.instance.AddAvatarToUpdate (idx, user.id, avatar);
			}
			yield break;
		}

		// Waits until the UI exists, the user is signed in and the image has loaded; this may loop
		// for as long as the image stays null.
		while (LeaderboardUI.instance == null || !Social.localUser.authenticated || user.image == null) {
			yield return null;
		}

		// Use the image loaded for the user
		if (user.image != null) {
			avatar = user.image;
			if (LeaderboardUI.instance) {
				LeaderboardUI.instance.AddAvatarToUpdate (idx, user.id, avatar);
			}
		}
	}

	IEnumerator UpdateField(int index, string userName, int score, int rank){
		while( LeaderboardUI.instance == null ){
			yield return null;
		}

		// Field updates wait until the target field is ready, so they can be started before the
		// leaderboard screen is shown.
		while(!LeaderboardUI.instance.Field(index).IsInitialized){
			yield return null;
		}

		yield return new WaitForEndOfFrame ();

		if (userName == null)
		{
			userName = string.Empty;
		}

		FieldUI field = LeaderboardUI.instance.Field (index);

		if(!field){
			yield break;
		}

		field.UpdateField (userName.ToUpper (), score, rank);
		// Rank 0 marks a placeholder row, which is never highlighted and shows no avatar.
		if(rank == 0){
			field.Select(false);
			field.HideAvatar();
		}else{
			// The player's own row is found by comparing display names.
			bool select = Social.localUser != null && Social.localUser.userName == userName;
			field.Select(select);
		}
	}

	// Called from the Achievements button to open the achievements page, it's already coded in the editor so no need to make a puslar method for the time
	public void OpenAchievments() {
		Social.ShowAchievementsUI ();
	}

	//Shows the online leaderboards, this involves closing them after a fresh refresh so they don't refresh again, and starting to open the retrieval
	public void ShowLeaderboards(LeaderboardType type  = LeaderboardType.Multiplayer)
	{

		// If not connected, just show a retry window
		if(!IsLoggedIn())
		{
			LeaderboardUI.instance.ShowReconnect();
			return;
		}

		// If ont updating already
		if( _IsUpdatingLeaderboard )
		{
			return;
		}
		// Stops pending field and avatar coroutines from a previous load so they don't overwrite
		// the new one.
		StopAllCoroutines ();

		_IsCurrentWeekShown = true;


		// Disables the container if it wasn't already
		LeaderboardUI.instance.ShowContainer( false );

		// Tells the GPS to retrieve it from the classes
		OpenLeaderboards(type);
	}

	// Moves to the next leaderboard page
	public void NextLeaderboard()
	{
		// If not ont updating already
		if (_IsUpdatingLeaderboard)
			return;

		currentLeaderboardIndex++;
		if (currentLeaderboardIndex > 2) {
			currentLeaderboardIndex = 0;
		}
		if (_IsCurrentWeekShown) {
			ShowLeaderboards (LeaderboardType.Current);
		} else {
			RetrieveLeaderboards (LeaderboardType.Current);
		}
	}

	// Moves to the previous leaderboard page
	public void PreviousLeaderboard()
	{
		if (_IsUpdatingLeaderboard)
			return;

		currentLeaderboardIndex--;
		if (currentLeaderboardIndex < 0) {
			currentLeaderboardIndex = 2;
		}

		if (_IsCurrentWeekShown) {
			ShowLeaderboards (LeaderboardType.Current);
		} else {
			RetrieveLeaderboards (LeaderboardType.Current);
		}
	}

	// Sets the leaderboard at and specific leaderboard. We can track the distance and total reward time.
	public void SetLeaderboard(LeaderboardType type, long value)
	{
		string leaderboardID = GetLeaderboardID (type);
		Social.ReportScore (value, leaderboardID, (bool success) => {
			SaveLeaderboards();
		});
	}

	/// <summary>
	/// Increments the player's score on the multiplayer leaderboard by one. 
	/// </summary>
	public void AddScoreMultiplayer()
	{
		if(!IsLoggedIn())
			return;

		string stringLeaderboard = GetLeaderboardID (LeaderboardType.Multiplayer);
		PlayGamesPlatform.Instance.LoadScores (
			stringLeaderboard,
			LeaderboardStart.PlayerCentered,
			1,
			LeaderboardCollection.Public,
			LeaderboardTimeSpan.Weekly,
			( LeaderboardScoreData data ) => { 
				if(!data.Valid)
					return;
				// The new score is the player's current weekly value plus one; a player without a
				// score gets whatever value the platform reports.
				int score = (int)data.PlayerScore.value + 1;
				instance.SetLeaderboard( LeaderboardType.Multiplayer, score );
			});
	}

	// Returns the name of the user, it's just here not to repeat the trimming procedure, i dont think theres a rechecking
	public string GetName()
	{
		if ( !IsLoggedIn() ) {
			return "You";
		}

		string name = Social.Active.localUser.userName;
		// Names longer than 10 characters are cut to 10 plus a dot, e.g. a 14-character name
		// becomes 11 characters.
		if (name.Length > 10) {
			name = name.Substring (0, 10) + ".";
		}
		return name;
	}

	// Trimms a string automatically in between two values left to right
	// Useful for extracting data for a char separated string
	public static int? CutString(string str , int start , int stop)
	{
		string result = string.Empty;
		// Reads characters from start up to stop (exclusive); a parse failure yields 0.
		for (int i = start ; i < stop; i++)
		{
			result += str[i];
		}
		int value;
		int.TryParse(result, out value);
		return value;
	}

	// This method is public so the best of week button in the leaderboards can update it from the users profile
	public void UpdateBestOfWeek()
	{
		// If not connected, don't request leaderboards
		if(!IsLoggedIn())
			return;
		// If update is underway, return without updating
		if (_IsUpdatingLeaderboard)
			return;

		// Hide the blue star on top of the multiplayer tab
		_IsCurrentWeekShown = false;

		RetrieveLeaderboards (LeaderboardType.Current);
	}

	void RetrieveLeaderboard(string scoresPref){
		usersScores.Clear ();
		string[] users = scoresPref.Split (new char[] {'_'}, StringSplitOptions.RemoveEmptyEntries);
		//Fill the leaderboards
		foreach (string u in users) {
			string[] userInfo = u.Split(new char[]{';'});
			int userInfoSize = userInfo.Length;
			// Missing fields fall back to empty strings or 0; non-numeric rank or score text makes
			// int.Parse throw.
			usersScores.Add (new UserScore (userInfoSize > 0 ? userInfo[0] : string.Empty, userInfoSize > 1 ? Uri.UnescapeDataString (userInfo [1]) : string.Empty, userInfoSize > 2 ? int.Parse (userInfo [2]) : 0, userInfoSize > 3 ? int.Parse (userInfo [3]) : 0));
		}
		for (int i = 0; i < usersScores.Count; i++) {
			UserScore score = usersScores [i];
			StartCoroutine( UpdateField(i, score.Name, score.Score, score.Rank ) );
			// Avatars come from the cache only, so this local view makes no network request.
			LeaderboardUI.instance.AddAvatarToUpdate ( i, score.ID, AvatarsCache.Instance.GetAvatar(score.ID));
		}
		if(usersScores.Count < 9){
			for(int i = usersScores.Count; i < 9; i++){
				StartCoroutine(UpdateField(i, Translations.Get("none_new"), 0, 0 ));
			}
		}
		//If the container wasn't showed yet, and the score should be updated now
		LeaderboardUI.instance.ShowContainer(true);
		_IsUpdatingLeaderboard = false;
	}

	//Retrieves the leaderboards from the locally stored data, in case the user is not connected to Google play Games Services, and then shows the local container
	public void RetrieveLeaderboards(LeaderboardType type = LeaderboardType.Current)
	{
		if (type == LeaderboardType.Current) {
			type = (LeaderboardType)currentLeaderboardIndex;
		}
		currentLeaderboardIndex = ( int ) type;

		//If a week has passed, store the current retults into the last restult storage
		//For the past week, so there's always a last result to look at
		string resetTimeKey = "timeToReset";
		DateTime resetDateTime;
		DateTime defaultDateTime = DateTime.MinValue;
		// The reset time is stored as invariant-culture text, whatever the device's language; text
		// that does not parse counts as no reset time.
		DateTime.TryParse (PlayerPrefs.GetString (resetTimeKey, defaultDateTime.ToString (CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture, DateTimeStyles.None, out resetDateTime);

		// Once the stored reset time has passed, this week's saved scores are copied into the
		// last-week slots.
		if (resetDateTime > DateTime.MinValue && DateTime.Now > resetDateTime) {
			for (int i = 0; i < 3; i++) {
				PlayerPrefs.SetString ("lastWeek" + i, PlayerPrefs.GetString ("currentWeek" + i));
			}
		}

		// The local view always shows the last-week copy, not the current week.
		string scoresPref = PlayerPrefs.GetString ("lastWeek" + (currentLeaderboardIndex), string.Empty);
		LeaderboardUI.instance.SelectPage (currentLeaderboardIndex);

		RetrieveLeaderboard (scoresPref);
	}

	//Stores the leaderboards in the local storage, to save them for the next player and not having to request them from Google Play Games Services
	public void SaveLeaderboards()
	{
		//If the week has passed, update the last week
		string resetTimeKey = "timeToReset";
		DateTime resetDateTime;
		DateTime defaultDateTime = DateTime.MinValue;
		DateTime.TryParse (PlayerPrefs.GetString (resetTimeKey, defaultDateTime.ToString (CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture, DateTimeStyles.None, out resetDateTime);

		if (resetDateTime > DateTime.MinValue && DateTime.Now > resetDateTime) {
			for (int i = 0; i < 3; i++) {
				PlayerPrefs.SetString ("lastWeek" + i, PlayerPrefs.GetString ("currentWeek" + i));
			}
		}

		for (int i = 0; i < 3; i++) {
			// Empty slots are skipped so a leaderboard not loaded this session keeps its saved
			// copy.
			if( string.IsNullOrEmpty( currentScores[i]) ) continue;
			PlayerPrefs.SetString ("currentWeek" + i, currentScores [i]);
		}
		// Resets the timer, since this leaderboard was updated, will be saved on pause or close
		PlayerPrefs.SetString ("timeToReset", (DateTime.Now.Add (TimeManager.instance.TimeToReset)).ToString(CultureInfo.InvariantCulture));
	}

	public void SetAchevment(AchievmentType type)
	{
		var token ="";
		switch(type)
		{
		case AchievmentType.Speed101:
			token= "ACHIEVEMENT_SPEED101_ID";
			break;
		case AchievmentType.Speed120:
			token= "ACHIEVEMENT_SPEED120_ID";
			break;
		case AchievmentType.Speed166:
			token="ACHIEVEMENT_SPEED166_ID";
			break;
		case AchievmentType.Speed185:
			token="ACHIEVEMENT_SPEED185_ID";
			break;
		case AchievmentType.Speed205:
			token="ACHIEVEMENT_SPEED205_ID";
			break;


		case AchievmentType.Overtakes5:
			token ="ACHIEVEMENT_OVERTAKES5_ID";
			break;
		case AchievmentType.Overtakes20:
			token="ACHIEVEMENT_OVERTAKES20_ID";
			break;
		case AchievmentType.Overtakes40:
			token="ACHIEVEMENT_OVERTAKES40_ID";
			break;
		case AchievmentType.Overtakes60:
			token="ACHIEVEMENT_OVERTAKES60_ID";
			break;


		case AchievmentType.Points10:
			token="ACHIEVEMENT_POINTS10_ID";
			break;
		case AchievmentType.Points25:
			token="ACHIEVEMENT_POINTS25_ID";
			break;
		case AchievmentType.Points55:
			token="ACHIEVEMENT_POINTS55_ID";
			break;
		case AchievmentType.Points80:
			token="ACHIEVEMENT_POINTS80_ID";
			break;
		case AchievmentType.Points150:
			token="ACHIEVEMENT_POINTS150_ID";
			break;
		case AchievmentType.Points250:
			token="ACHIEVEMENT_POINTS250_ID";
			break;
		case AchievmentType.Points500:
			token= "ACHIEVEMENT_POINTS500_ID";
			break;
		case AchievmentType.Points1000:
			token= "ACHIEVEMENT_POINTS1000_ID";
			break;
		case AchievmentType.Overtakes15Speed130:
			token="ACHIEVEMENT_OVERTAKES15_SPEED130_ID";
			break;

		case AchievmentType.Overtakes35Speed130:
			token="ACHIEVEMENT_OVERTAKES35_SPEED130_ID";
			break;
		
		case AchievmentType.Overtakes10Speed170:
			token="ACHIEVEMENT_OVERTAKES10_SPEED170_ID";
			break;

		case AchievmentType.Overtakes25Speed170:
			token="ACHIEVEMENT_OVERTAKES25_SPEED170_ID";
			break;
		
		case AchievmentType.Overtakes5Speed205:
			token="ACHIEVEMENT_OVERTAKES5_SPEED205_ID";
			break;

		case AchievmentType.Overtakes30Speed205:
			token="ACHIEVEMENT_OVERTAKES30_SPEED205_ID";
			break;
		}

		// Types not listed leave the token empty.
		Social.ReportProgress (token, 100f, null);
	}

	// Called to log in the GPS. 
	public void LogIn(bool refreshLeaderboard = false)
	{
		if (!Connectivity.Instance.IsInternetConnected()) {
			string text = Translations.Get ("check_connection_new");
			if (MenuController.instance != null)
				MenuController.instance.ShowOneButtonPopup (text, Translations.Get ("button_back"), () => {
					MenuController.instance.CloseOneButtonPopup ();
					LeaderboardUI.instance.ShowReconnect ();
				});
			if (LeaderboardUI.instance)
				LeaderboardUI.instance.RefreshBar ();
			return;
		}

		//if user is already authenthicated return
		if (Social.localUser.authenticated) {
			return;
		}

		// If login is estabilished
		AnalyticsManager.exitEvent = false;
		// The analytics exit event is suppressed while the sign-in dialog is up and restored in
		// the callback.
		Social.localUser.Authenticate((bool success) => {

			AnalyticsManager.exitEvent = true;
			PlayerPrefs.SetInt("gpsLoginSuccess", success ? 1 : 0);

			if(success){
				if(refreshLeaderboard){
					if(LeaderboardUI.instance != null){
						LeaderboardUI.instance.ShowContainer(false);
					}
					OpenLeaderboards();
					// update show discounts
					if(ShopManager.instance != null){
						ShopManager.instance.InitShop();
					}
				}
			}else{
				if(LeaderboardUI.instance != null){
					LeaderboardUI.instance.ShowReconnect();
				}
			}

			
		});
	}

	// Called on the settings panel when the log out button is pressed. It just happens
	public void LogOut()
	{
		// Marking the automatic first login as used and the last login as failed stops Login from
		// signing in again by itself.
		PlayerPrefs.SetInt ("gpsLogin", 1);
		PlayerPrefs.SetInt("gpsLoginSuccess", 0);

		PlayGamesPlatform.Instance.SignOut();
	}

	//Called when starting the menu to see if the current state of the player is to show the login or logout screen
	//In case the player didn't give permissions to log in, or is not logged in.
	public bool IsLoggedIn()
	{
		return Social.localUser.authenticated;
	}

	// Sets the instance, you can call GPS.instance to access the GPS service
	void Awake(){
		instance = this;
		DontDestroyOnLoad (gameObject);

		// Sign-in waits for remote config, since Login reads the gps_login flag from it.
		FirebaseRemoteConfig.finish += Login;
	}

	void OnDestroy(){
		FirebaseRemoteConfig.finish -= Login;
	}
		
	void Init()
	{
		if (initialized)
			return;
		// Setting up of the GPS service
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ().Build ();
		PlayGamesPlatform.InitializeInstance (config);
		PlayGamesPlatform.DebugLogEnabled = false;
		PlayGamesPlatform.Activate ();
		initialized = true;
	}
		
	public void Login(){
		Init ();
		// If not logged in already
		if (!instance.IsLoggedIn () && PlayerPrefs.GetInt ("gpsLogin", 0) == 0 && FirebaseRemoteConfig.gps_login == 1) {
			PlayerPrefs.SetInt ("gpsLogin", 1);
			LogIn (true);
		} else if (!instance.IsLoggedIn () && PlayerPrefs.GetInt ("gpsLoginSuccess", 0) == 1) {
			LogIn (true);
		}
	}
		
	static bool authenticatedInSession;
	void Update()
	{
		if (Social.localUser.authenticated) {
			authenticatedInSession = true;
		}
		// A sign-out seen while running is stored the same way as LogOut, so the next start does
		// not sign in again.
		if (!Social.localUser.authenticated && authenticatedInSession) {
			authenticatedInSession = false;

			PlayerPrefs.SetInt ("gpsLogin", 1);
			PlayerPrefs.SetInt("gpsLoginSuccess", 0);
		}
	}

	// Returns the ID of a leaderboard from a simple number (1 == Multiplayer <=> LeaderboardType.Multiplayer)
	string GetLeaderboardID(LeaderboardType type)
	{
		// Any type other than Time, including Current, maps to the multiplayer leaderboard.
		if (type == LeaderboardType.Time)
			return "LEADERBOARD_TIME_ID";
		else
			return "LEADERBOARD_MULTIPLAYER_ID";
	}

	string GetLeaderboardID(int index)
	{
		return GetLeaderboardID ((LeaderboardType)index);
	}

	// Whether the network (week) is being shown
	public bool IsCurrentWeekActive
	{
		get
		{
			return _IsCurrentWeekShown;
		}
	}
}
