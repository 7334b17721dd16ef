/*
 * These tests cover menu and in-race interface components: the settings pane, the gear-lock popup,
 * the online label, the lives and near-miss objectives, mission rows and mode buttons. Each test
 * builds its objects through GameTest's Scene helper so fields are set before activation. It then
 * drives them by taps, SendMessage or changes to static game state, and checks text, colours,
 * active flags and PlayerPrefs. Some tests build the same component several times on purpose,
 * since the component is expected to settle its state when it becomes active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Menus, settings and race labels.
public class MenuTests : GameTest
{
    [Fact]
    public void SettingsPaneTogglesThroughItsButtonsAndAppliesOnClose()
    {
        // The race hands the player car to the game, so the pane's settings can be checked on the
        // car once the pane closes.
        var car = Add<PlayerCarControl>();
        Race(car);
        // Six tutorial objects are supplied. After the pane closes, the test expects the second
        // one shown and the first hidden.
        var tutorials = new[] { Obj("T0"), Obj("T1"), Obj("T2"), Obj("T3"), Obj("T4"), Obj("T5") };
        var tutorial = Scene<TutorialController>(t => t.tutorials = tutorials);
        tutorial.gameObject.SetActive(false);
        var language = Obj("Language", null, false);
        Scene<GameInterface>(g => { g.tutorialController = tutorial; g.languagePopup = language; });
        // The pane starts inactive so its text fields and lock are set first. Activation is when
        // the labels are expected to show the current settings: Tilt, Auto and English.
        var pane = Obj("Settings", null, false);
        var options = pane.AddComponent<GameOptionController>();
        foreach (var field in new[] { "textSteering", "textAcceleration", "textLight", "textHorn", "textLang" })
            Set(options, field, Text(field));
        options.colorOff = new Color(1, 0, 0);
        options.colliderLock = Obj("Lock");
        pane.SetActive(true);
        Assert.Equal("Tilt", options.textSteering.text);
        Assert.Equal("Auto", options.textAcceleration.text);
        Assert.Equal("English", options.textLang.text);
        // The lock is expected to turn inactive only after a frame has run.
        Frames(1);
        Assert.False(options.colliderLock.activeSelf);

        TouchCamera();
        Button<Touchable>(100, 100, pane, "ToggleSteering");
        Button<Touchable>(300, 100, pane, "ToggleLights");
        Button<Touchable>(500, 100, pane, "ToggleLanguage");
        // Each tap reaches the pane through its Touchable's target and message.
        Tap(100, 100);
        Assert.Equal("Buttons", options.textSteering.text);
        Tap(300, 100);
        Assert.Equal("OFF", options.textLight.text);
        Assert.Equal(options.colorOff, options.textLight.color);
        // The read's default of 1 makes this fail if the key was never written, so it checks that
        // turning lights off saved a 0.
        Assert.Equal(0, PlayerPrefs.GetInt("lights", 1));
        Tap(500, 100);
        Assert.True(language.activeSelf && options.colliderLock.activeSelf);

        // Closing the pane applies the settings. The saved steering value 1 is expected to mean
        // buttons, so tilt steering is off on the car.
        pane.SetActive(false);
        Assert.Equal(1, PlayerPrefs.GetInt("steering"));
        Assert.False(car.tiltSteering);
        Assert.True(car.autoAcceleration);
        Assert.Equal(21f, car.currentSpeed);
        Assert.True(tutorial.gameObject.activeSelf && tutorials[1].activeSelf && !tutorials[0].activeSelf);
        Assert.False(TutorialController.ShowTutorial());
    }

    [Fact]
    public void GearLockPopupGoesBackRacesOrUpgrades()
    {
        // Each popup message hides the popup, so it is re-activated before the next message is
        // sent.
        var menu = Menu();
        var stage = Scene<StageMenu>(s => s.stageID = 4);
        var popup = Scene<GearLockPopup>(p => p.stageMenu = stage).gameObject;
        popup.SendMessage("BackToMenu");
        Assert.False(popup.activeSelf);
        popup.SetActive(true);
        popup.SendMessage("RaceAnyway");
        Assert.False(popup.activeSelf);
        // RaceAnyway takes the stage id from the linked StageMenu, here 4, and loads the Race
        // scene.
        Assert.Equal(4, StageController.s_currentStageID);
        Assert.Equal("Race", SceneManager.GetActiveScene().name);
        popup.SetActive(true);
        popup.SendMessage("Upgrade");
        Assert.True(menu.paneGarage.activeSelf);
        Assert.False(menu.paneMainMenu.activeSelf);
    }

    [Fact]
    public void OnlineLabelShowsSignInAndRefreshesOnTap()
    {
        Add<Connectivity>();
        var gps = Add<GPSManager>();
        var text = Text();
        var label = Scene<LeaderboardsCashModeUI>(l =>
        {
            Set(l, "text", text);
            Set(l, "textshadow", Text());
            l.red = new Color(1, 0, 0);
            l.green = new Color(0, 1, 0);
            // The collider sits at the object's origin, so the tap at (0, 0) below lands on the
            // label.
            Add<Collider>(l.gameObject).size = new Vector3(100, 100, 1);
        });
        Assert.Equal("Off", text.text);
        Assert.Equal(label.red, text.color);
        // Sign-in goes ahead only with remote config's gps_login at 1. The tap then refreshes the
        // label to On in green.
        FirebaseRemoteConfig.gps_login = 1;
        gps.Login();
        TouchCamera();
        Tap(0, 0);
        Assert.Equal("On", text.text);
        Assert.Equal(label.green, text.color);
    }

    LifesObjectives Lives(GameObject box)
    {
        return Scene<LifesObjectives>(l => { l.text = Text(); l.box = box; });
    }

    [Fact]
    public void LivesCountFollowsLifeEdit()
    {
        var box = Obj("Box");
        var lives = Lives(box);
        Assert.True(box.activeSelf);
        PlayerCarControl.LifeAmount = 3;
        // The text follows writes to PlayerCarControl.LifeAmount only while the component is
        // active, so the write after deactivation leaves "3".
        Assert.Equal("3", lives.text.text);
        lives.gameObject.SetActive(false);
        PlayerCarControl.LifeAmount = 2;
        Assert.Equal("3", lives.text.text);
    }

    [Fact]
    public void LivesBoxHidesInDailyRacesStoryStartAndWithoutRevive()
    {
        var box = Obj("Box");
        // Each Lives call builds a new component on the shared box, and that component sets the
        // box's visibility as it activates. Story mode at stage 0, the reset default, hides the
        // box. Stage 1 shows it. Turning revive off or switching to daily race hides it again.
        Global.isStoryMode = true;
        Lives(box);
        Assert.False(box.activeSelf);
        StageController.s_currentStageID = 1;
        Lives(box);
        Assert.True(box.activeSelf);
        FirebaseRemoteConfig.revive_global = false;
        Lives(box);
        Assert.False(box.activeSelf);
        FirebaseRemoteConfig.revive_global = true;
        Global.playModeType = Global.PlayModeType.daily_race;
        Lives(box);
        Assert.False(box.activeSelf);
    }

    [Fact]
    public void MissionRowShowsNameProgressAndTick()
    {
        var name = Text();
        var progress = Text();
        var tick = Obj("Tick");
        var sprite = Add<SpriteRenderer>();
        var icon = new Sprite();
        var row = Scene<MissionUI>(m => { Set(m, "_Name", name); Set(m, "_Progress", progress); Set(m, "_Tick", tick); Set(m, "_Sprite", sprite); });
        // The expected "4/2" puts the third argument first and the second after the slash, both as
        // whole numbers.
        row.Set("Overtakes", 2.5f, 3.5f, icon);
        Assert.Equal("Overtakes", name.text);
        Assert.Equal("4/2", progress.text);
        Assert.True(tick.activeSelf);
        Assert.Same(icon, sprite.sprite);
        // SetProgess takes progress, then target. With 1 of 5, the tick is expected hidden.
        row.SetProgess(1, 5);
        Assert.Equal("1/5", progress.text);
        Assert.False(tick.activeSelf);
        // With a MissionType, the name comes from the type instead of a string.
        row.Set(5f, 2f, icon, MissionType.WRONG_WAY);
        Assert.Equal("Drive the wrong way", name.text);
        // For the AI type, the progress text is expected hidden yet still written as "3/1.5",
        // second number first, with the tick shown.
        row.Set(1.5f, 3f, icon, MissionType.AI);
        Assert.Equal("Beat the opponent", name.text);
        Assert.Equal(293.8f, sprite.transform.localPosition.x);
        Assert.False(progress.gameObject.activeSelf);
        Assert.Equal("3/1.5", progress.text);
        Assert.True(tick.activeSelf);
    }

    [Fact]
    public void ModeButtonsStoreTheModeThenOpenTheirMenu()
    {
        var menu = Menu();
        TouchCamera();
        // The second button keeps its field default, which the test expects to be daily_race.
        // Global is set to daily_race beforehand, so the first tap has to change it.
        var free = Button<ModeButton>(100, 100);
        var daily = Button<ModeButton>(300, 100);
        free.menuController = daily.menuController = menu;
        free.playModeType = Global.PlayModeType.free_mode;
        Global.playModeType = Global.PlayModeType.daily_race;
        Tap(100, 100);
        Assert.Equal(Global.PlayModeType.free_mode, Global.playModeType);
        Assert.True(menu.paneFreeRide.activeSelf);
        // The daily race button opens scene select and closes the free ride pane.
        Tap(300, 100);
        Assert.Equal(Global.PlayModeType.daily_race, Global.playModeType);
        Assert.True(menu.paneSceneSelect.activeSelf);
        Assert.False(menu.paneFreeRide.activeSelf);
    }

    NearMissObjectives NearMiss(int stage)
    {
        // The stage id is set before the component is built, because its visibility is expected to
        // be settled at activation.
        StageController.s_currentStageID = stage;
        // The title is a LocalizedLabel with the near-miss key. The tests add InGameTSVManager
        // before building it.
        return Scene<NearMissObjectives>(n => n.title = Scene<LocalizedLabel>(l => { l.key = "objective_near_miss"; Add<TextMesh>(l.gameObject); }));
    }

    [Fact]
    public void NearMissLabelCountsUpToTheRequiredNumber()
    {
        Global.isStoryMode = true;
        Add<InGameTSVManager>();
        var objectives = Add<ObjectivesController>();
        Scene<ModeManager>(m => m.objectivesController = objectives);
        var label = NearMiss(1);
        var text = label.title.GetComponent<TextMesh>();
        // Stage 1 is expected to require five near misses, and a count of 7 is shown capped at
        // 5/5.
        Assert.Equal("Near misses 0/5", text.text);
        objectives.nearMissCount = 7;
        label.UpdateObjectives();
        Assert.Equal("Near misses 5/5", text.text);
    }

    [Fact]
    public void NearMissLabelOnlyForStoryType0UnlessDebugType()
    {
        Add<InGameTSVManager>();
        Scene<ModeManager>(m => m.objectivesController = Add<ObjectivesController>());
        // Outside story mode the label hides itself. In story mode, stage 2 still hides it until
        // ObjectivesController.debugType is set to 0.
        Assert.False(NearMiss(1).gameObject.activeSelf);
        Global.isStoryMode = true;
        Assert.False(NearMiss(2).gameObject.activeSelf);
        ObjectivesController.debugType = 0;
        Assert.True(NearMiss(2).gameObject.activeSelf);
    }
}
