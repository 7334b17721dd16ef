/*
 * These tests cover GPSManager and LeaderboardUI over GooglePlayGames' PlayGamesPlatform, with
 * scores, sign-in failures and shown achievements controlled through that class's static members.
 * The constructor builds the menu scene every test in the class starts from. It holds a nine-row
 * leaderboard, three page tabs, two week tabs, the reconnect, timeout, loader and blocker objects,
 * and a hidden player profile, with the user name Max. Players seeds the multiplayer board and
 * SignIn logs in. Most tests then run a few frames before reading row texts, because loading
 * completes across frames.
 */
using System;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

// Play Games sign-in, leaderboards and the leaderboard panel, on a menu scene
// with the Play Games stand-in behind Social.
public class PlayGamesTests : GameTest
{
    /// <summary>
    /// This is the board ShowLeaderboards is expected to display and the one AddScoreMultiplayer
    /// writes to.
    /// </summary>
    const string Multiplayer = "LEADERBOARD_MULTIPLAYER_ID";
    GPSManager gps;
    LeaderboardUI ui;
    MenuController menu;
    FieldUI[] rows;
    GameObject container, reconnect, timeout, loader, blocker, selector;
    GameObject[] tabs;
    TextMesh[] weekTabs;
    PlayerProfile profile;
    /// <summary>
    /// Distinct sprite instances let Assert.Same tell which one the upper bar icon shows.
    /// </summary>
    Sprite login = new Sprite(), board = new Sprite(), active = new Sprite();
    Color on = new Color(0, 1, 0), off = new Color(1, 0, 0);

    public PlayGamesTests()
    {
        Add<Connectivity>();
        Add<TimeManager>();
        Add<AvatarsCache>();
        gps = Add<GPSManager>();
        menu = Menu();
        ui = Scene<LeaderboardUI>(l =>
        {
            container = Obj("Container");
            // Nine rows, each with name, score and rank texts, a selection marker and an avatar
            // renderer, are parented to the container, so hiding the container hides them.
            rows = Enumerable.Range(0, 9).Select(i => Scene<FieldUI>(f =>
            {
                f.nameText = Text("Name", f.gameObject);
                f.scoreText = Text("Score", f.gameObject);
                f.rankText = Text("Rank", f.gameObject);
                f.selection = Obj("Selection", f.gameObject);
                f.avatar = Add<Renderer>(Obj("Avatar", f.gameObject));
            }, container)).ToArray();
            tabs = new[] { Obj("Tab0"), Obj("Tab1"), Obj("Tab2") };
            weekTabs = new[] { Text("ThisWeek"), Text("LastWeek") };
            profile = Scene<PlayerProfile>(p => p.playerName = Text());
            Set(l, "_Fields", rows);
            Set(l, "_ActivePage", active);
            Set(l, "_InactivePage", new Sprite());
            Set(l, "_Pages", tabs.Select(t => Add<SpriteRenderer>(Obj("Page"))).ToArray());
            Set(l, "_Tabs", tabs);
            Set(l, "_TabsNames", tabs.Select(t => Text("TabName")).ToArray());
            Set(l, "_Container", container);
            Set(l, "_Reconnect", reconnect = Obj("Reconnect"));
            Set(l, "_Timeout", timeout = Obj("Timeout"));
            Set(l, "_Loader", loader = Obj("Loader"));
            Set(l, "_Blocker", blocker = Obj("Blocker"));
            Set(l, "_PlayerProfile", profile);
            Set(l, "_WeekTabs", weekTabs);
            Set(l, "_WeekSelector", selector = Obj("WeekSelector"));
            Set(l, "_ActiveWeekColor", on);
            Set(l, "_InactiveWeekColor", off);
            Set(l, "_ShowHideArrow", Add<SpriteRenderer>(Obj("Arrow")));
            l.iconUpperBar = Add<SpriteRenderer>(Obj("Icon"));
            l.loginSprite = login;
            l.leaderboardSprite = board;
        });
        // The profile is hidden after setup, and ShowPlayerProfile fills its name later.
        profile.gameObject.SetActive(false);
        PlayGamesPlatform.UserName = "Max";
        Frames(1);
    }

    void Players()
    {
        // The scores 90, 70, 50 and 10 give the expected order Ann, Bob, Max, Cyd. Max is entered
        // under id "player", the row the panel is expected to mark as the signed-in user. Bob's
        // name holds an underscore, which is escaped when the week is saved.
        PlayGamesPlatform.AddScore(Multiplayer, "ann", "Ann", 90);
        PlayGamesPlatform.AddScore(Multiplayer, "bob", "B_ob", 70);
        PlayGamesPlatform.AddScore(Multiplayer, "cyd", "Cyd", 10);
        PlayGamesPlatform.AddScore(Multiplayer, "player", "Max", 50);
    }

    // Signs in as remote config's gps_login asks, which also loads the leaderboard.
    void SignIn()
    {
        FirebaseRemoteConfig.gps_login = 1;
        gps.Login();
        Frames(1);
    }

    string[] Names()
    {
        return rows.Select(r => r.nameText.text).ToArray();
    }

    [Fact]
    public void LoginAfterRemoteConfigSignsInWhenAskedOnce()
    {
        // Invoking finish directly plays the end of a fetch. With gps_login at 1, the test expects
        // sign-in, both login flags saved and the fetched shop bundles handed to ShopManager.
        FirebaseRemoteConfig.gps_login = 1;
        Add<ShopManager>();
        FirebaseRemoteConfig.finish();
        Assert.True(gps.IsLoggedIn());
        Assert.Equal(1, PlayerPrefs.GetInt("gpsLogin"));
        Assert.Equal(1, PlayerPrefs.GetInt("gpsLoginSuccess"));
        Assert.Same(FirebaseRemoteConfig.firebaseShopItemParameters, ShopManager.instance.bundles);
        Assert.Same(board, ui.iconUpperBar.sprite);
    }

    [Fact]
    public void LoginFollowsTheSavedFlags()
    {
        // A saved gpsLogin alone does not sign in. The test expects Login to need gpsLoginSuccess
        // as well.
        FirebaseRemoteConfig.gps_login = 1;
        PlayerPrefs.SetInt("gpsLogin", 1);
        gps.Login();
        Assert.False(gps.IsLoggedIn());
        PlayerPrefs.SetInt("gpsLoginSuccess", 1);
        gps.Login();
        Assert.True(gps.IsLoggedIn());
    }

    [Fact]
    public void OfflineLogInShowsAPopupThatLeadsToReconnect()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        gps.LogIn(true);
        Assert.True(menu.oneButtonPopup.activeSelf);
        Assert.Equal("Check your internet connection", menu.oneButtonPopupText.text);
        Assert.Equal("Back", menu.oneButtonPopupButtonText.text);
        TouchCamera();
        Button<Touchable>(300, 300, menu.gameObject, "OneButtonPopupPressed");
        Tap(300, 300);
        Assert.False(menu.oneButtonPopup.activeSelf);
        Assert.True(reconnect.activeSelf);
        Assert.False(gps.IsLoggedIn());
    }

    [Fact]
    public void FailedSignInShowsReconnect()
    {
        // The read's default of 5 makes the check fail if the failed sign-in never wrote
        // gpsLoginSuccess.
        PlayGamesPlatform.SignInFails = true;
        gps.LogIn(true);
        Assert.True(reconnect.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("gpsLoginSuccess", 5));
        Assert.True(AnalyticsManager.exitEvent);
    }

    [Fact]
    public void LogOutAndSignOutAreRemembered()
    {
        SignIn();
        gps.LogOut();
        Assert.False(gps.IsLoggedIn());
        Assert.Equal(0, PlayerPrefs.GetInt("gpsLoginSuccess", 5));
        // After PlayerPrefs is cleared, a sign-out through the platform rather than GPSManager is
        // expected to be noticed within a frame: gpsLogin stays 1 while gpsLoginSuccess becomes 0.
        PlayerPrefs.DeleteAll();
        SignIn();
        PlayGamesPlatform.Instance.SignOut();
        Frames(1);
        Assert.Equal(1, PlayerPrefs.GetInt("gpsLogin"));
        Assert.Equal(0, PlayerPrefs.GetInt("gpsLoginSuccess", 5));
    }

    [Fact]
    public void ShowLeaderboardsFillsTheNineRows()
    {
        Players();
        // Eve has a score of 20 but no name, and the expected rows leave her out. The rest are
        // upper-cased and sorted by score, and the five unused rows read NONE.
        PlayGamesPlatform.AddScore(Multiplayer, "eve", null, 20);
        SignIn();
        gps.ShowLeaderboards();
        Assert.True(container.activeSelf);
        Assert.False(loader.activeSelf);
        // Two frames let the board load. The avatars need four more.
        Frames(2);
        Assert.Equal(new[] { "ANN", "B_OB", "MAX", "CYD", "NONE", "NONE", "NONE", "NONE", "NONE" }, Names());
        // Max's row is third, with rank 3, and is the only one marked as selected.
        Assert.Equal("50", rows[2].scoreText.text);
        Assert.Equal("3", rows[2].rankText.text);
        Assert.True(rows[2].selection.activeSelf);
        Assert.False(rows[0].selection.activeSelf);
        Assert.False(rows[4].avatar.gameObject.activeSelf);
        Frames(4);
        Assert.NotNull(AvatarsCache.Instance.GetAvatar("ann"));
        Assert.Same(AvatarsCache.Instance.GetAvatar("cyd"), rows[3].avatar.material.mainTexture);
    }

    [Fact]
    public void EmptyLeaderboardShowsNoneAndOfflineItTimesOut()
    {
        SignIn();
        Frames(2);
        Assert.All(Names(), n => Assert.Equal("NONE", n));
        Application.internetReachability = NetworkReachability.NotReachable;
        ui.gameObject.SendMessage("Retry");
        Assert.True(loader.activeSelf);
        // With 0.125-second frames, the timeout must appear on the 120th frame after Retry,
        // fifteen seconds in, and not before. It then hides the container.
        Frames(119);
        Assert.False(timeout.activeSelf);
        Frames(1);
        Assert.True(timeout.activeSelf);
        Assert.False(container.activeSelf);
    }

    /// <summary>
    /// Runs one paging action, lets two frames pass and returns the index of the tab left active,
    /// or -1 if none is.
    /// </summary>
    int Page(Action paging)
    {
        paging();
        Frames(2);
        return Array.FindIndex(tabs, t => t.activeSelf);
    }

    [Fact]
    public void PagingMovesBetweenThePages()
    {
        Players();
        PlayGamesPlatform.AddScore("LEADERBOARD_TIME_ID", "dan", "Dan", 30);
        SignIn();
        gps.UpdateBestOfWeek();
        Action next = gps.NextLeaderboard, previous = gps.PreviousLeaderboard;
        // Starting from page 1, three nexts give 2, 0, 1 and two previouses give 0, 2, so paging
        // wraps at both ends of the three pages.
        Assert.Equal(new[] { 2, 0, 1, 0, 2 }, new[] { next, next, next, previous, previous }.Select(Page));
        // ShowCurrentWeek is expected to return to page 1, colour the this-week tab active and put
        // the selector at that tab's z plus 2.
        Assert.Equal(1, Page(() => ui.gameObject.SendMessage("ShowCurrentWeek")));
        Assert.Equal(on, weekTabs[0].color);
        Assert.Equal(weekTabs[0].transform.position.z + 2, selector.transform.position.z);
        // Page 2 shows the time board, whose only score is Dan's.
        Assert.Equal(2, Page(next));
        Assert.Equal("DAN", rows[0].nameText.text);
    }

    [Fact]
    public void QuitSavesTheWeekAndTheResetCopiesItToLastWeek()
    {
        Players();
        SignIn();
        // The week is saved under Korean culture and read back under United States English, so the
        // stored reset time has to parse across cultures.
        CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
        Engine.SendApplicationMessage("OnApplicationQuit");
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        // Entries read id;name;rank;score, each ended by an underscore, so an underscore inside a
        // name is stored as %5F.
        Assert.Equal("ann;Ann;1;90_bob;B%5Fob;2;70_player;Max;3;50_cyd;Cyd;4;10_", PlayerPrefs.GetString("currentWeek1"));
        Assert.True(DateTime.Parse(PlayerPrefs.GetString("timeToReset")) > DateTime.Now);
        // Before the reset time passes, last week is still empty.
        ui.gameObject.SendMessage("ShowLastWeek");
        Frames(2);
        Assert.Equal(new[] { "NONE", "NONE", "NONE", "NONE", "NONE", "NONE", "NONE", "NONE", "NONE" }, Names());
        // With the reset time a minute in the past, the next ShowLastWeek copies the saved week
        // into lastWeek1 and shows it, with Bob second.
        PlayerPrefs.SetString("timeToReset", DateTime.Now.AddMinutes(-1).ToString());
        ui.gameObject.SendMessage("ShowLastWeek");
        Frames(2);
        Assert.Equal(PlayerPrefs.GetString("currentWeek1"), PlayerPrefs.GetString("lastWeek1"));
        Assert.Equal("B_OB", rows[1].nameText.text);
        Assert.Equal(on, weekTabs[1].color);
    }

    /// <summary>
    /// Returns -1 unless the callback has already run by the time LoadScores returns.
    /// </summary>
    long PlayerScore(string board)
    {
        long value = -1;
        PlayGamesPlatform.Instance.LoadScores(board, LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Public, LeaderboardTimeSpan.Weekly, d => value = d.PlayerScore.value);
        return value;
    }

    [Fact]
    public void ScoresAchievementsAndNames()
    {
        // Before sign-in the name is "You". The long name is expected to come back shortened to
        // "Maximilian.".
        Assert.Equal("You", gps.GetName());
        PlayGamesPlatform.UserName = "Maximilian Speed";
        SignIn();
        Assert.Equal("Maximilian.", gps.GetName());
        // One multiplayer result scores 1. The time board takes the given 120 and also writes
        // timeToReset.
        gps.AddScoreMultiplayer();
        Assert.Equal(1, PlayerScore(Multiplayer));
        gps.SetLeaderboard(GPSManager.LeaderboardType.Time, 120);
        Assert.Equal(120, PlayerScore("LEADERBOARD_TIME_ID"));
        Assert.NotEqual(string.Empty, PlayerPrefs.GetString("timeToReset"));
        gps.SetAchevment(GPSManager.AchievmentType.Overtakes25Speed170);
        Assert.Equal(100, PlayGamesPlatform.Achievements["ACHIEVEMENT_OVERTAKES25_SPEED170_ID"]);
        gps.OpenAchievments();
        Assert.Equal(1, PlayGamesPlatform.AchievementsShown);
        // CutString is expected to parse the characters from the first index up to the second, so
        // "123" gives 123. When those characters are not a number, as with "ab1", it gives 0.
        Assert.Equal(123, GPSManager.CutString("ab123cd", 2, 5));
        Assert.Equal(0, GPSManager.CutString("ab123cd", 0, 3));
    }

    [Fact]
    public void PanelSlidesBlocksAndReconnects()
    {
        // Before sign-in, the icon is the login sprite and reconnect is shown.
        Assert.Same(login, ui.iconUpperBar.sprite);
        Assert.True(reconnect.activeSelf);
        // From the main menu the panel opens without the blocker, and eight frames, one second,
        // bring it to y -51.
        ui.Show();
        Assert.False(blocker.activeSelf);
        Frames(8);
        Assert.Equal(-51f, ui.transform.localPosition.y, 2);
        // With scene select open, Show raises the blocker and the panel ends at y 800.
        menu.OpenSceneSelect();
        ui.Show();
        Assert.True(blocker.activeSelf);
        Frames(8);
        Assert.Equal(800f, ui.transform.localPosition.y, 2);

        Players();
        gps.Login();
        // ReconnectToGPS is expected to leave the board shown with the leaderboard icon.
        ui.gameObject.SendMessage("ReconnectToGPS");
        Assert.True(container.activeSelf);
        Assert.Same(board, ui.iconUpperBar.sprite);
        ui.ShowPlayerProfile();
        Assert.Equal("Max", profile.playerName.text);
    }

    [Fact]
    public void AchievementsNeedConnectionThenSignIn()
    {
        gps.Login();
        Application.internetReachability = NetworkReachability.NotReachable;
        // Offline, ShowAchievements only raises the connection popup. Online, it is expected to
        // sign in and show the achievements, and a second call shows them again.
        ui.ShowAchievements();
        Assert.True(menu.oneButtonPopup.activeSelf);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        ui.ShowAchievements();
        Assert.True(gps.IsLoggedIn());
        Assert.Equal(1, PlayGamesPlatform.AchievementsShown);
        ui.ShowAchievements();
        Assert.Equal(2, PlayGamesPlatform.AchievementsShown);
    }
}
