/*
 * These tests cover FirebaseRemoteConfig's start-up fetch. Each test writes a JSON file, points
 * REMOTE_CONFIG_FILE at it and lets Fetch drive frames until the finish event fires. They check
 * parsed values, defaults for missing or malformed keys, the kill switches kept in PlayerPrefs
 * across sessions, and how tut_off ends the tutorials. The finish handler records how often finish
 * ran and what gps_login held at that moment, so tests can see that values were in place before
 * listeners were told.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// Remote config fetched at start through the Firebase replacement, from a file the test writes.
public class RemoteConfigTests : GameTest
{
    /// <summary>
    /// Counts calls to finish. The tests that check it expect exactly one.
    /// </summary>
    int finishes;
    /// <summary>
    /// Holds gps_login as seen inside the finish handler, and stays -1 until the handler runs.
    /// </summary>
    int gpsLoginAtFinish = -1;

    // Builds the scene, starts the fetch one frame after Start and runs frames until finish, which
    // comes back on the main thread.
    void Fetch(string json)
    {
        // With null, no file is written and the variable stays cleared by GameTest's constructor,
        // so the fetch has no config to load.
        if (json != null)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, json);
            Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", file);
        }
        // The handler is subscribed before the component is added, so a finish at any point is
        // caught.
        FirebaseRemoteConfig.finish += () =>
        {
            gpsLoginAtFinish = FirebaseRemoteConfig.gps_login;
            finishes++;
        };
        Add<Connectivity>();
        Add<InGameTSVManager>();
        Add<ShopManager>();
        Add<FirebaseRemoteConfig>();
        Frames(1);
        Assert.Equal(0, finishes);
        // Sleeps real time between frames and gives up after 250 rounds, about five seconds, with
        // finishes still 0.
        for (int i = 0; i < 250 && finishes == 0; i++)
        {
            Thread.Sleep(20);
            Frames(1);
        }
    }

    [Fact]
    public void FetchSetsValuesAndHandsThemOn()
    {
        // Polish culture writes decimals with a comma, so reading "4.5" as 4.5 shows the values
        // are parsed independently of culture.
        CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
        string stages = Path.GetTempFileName();
        // A second file, referenced from the config by its file URI, holds stage objectives that
        // load after finish.
        File.WriteAllText(stages, "{\"stage\":[{\"id_stage\":7,\"nearMissRequired\":4}]}");
        Fetch("{\"skip_stage_cost\":50,\"summary_ads_soft\":\"4.5\",\"gps_login\":1,\"traffic_diff\":\"0.2;0.3;0.4\"," +
            "\"rubber_banding_stages\":\"0.5;1;1.5\",\"map_anim\":\"OFF\",\"new_maps\":\"0\",\"max_bonus_life_amount\":3," +
            "\"stage_obj_json\":\"" + new Uri(stages) + "\"," +
            "\"bundle_shop\":\"{\\\"shopItemParameters\\\":[{\\\"bundleID\\\":\\\"starter\\\",\\\"soft_amount\\\":500}]}\"}");
        Assert.Equal(1, finishes);
        Assert.Equal(1, gpsLoginAtFinish);
        Assert.Equal(50, FirebaseRemoteConfig.skip_stage_cost);
        Assert.Equal(4.5f, FirebaseRemoteConfig.summary_ads_soft);
        Assert.Equal(3, FirebaseRemoteConfig.max_bonus_life_amount);
        Assert.False(FirebaseRemoteConfig.map_anim);
        Assert.False(FirebaseRemoteConfig.new_maps);
        // traffic_diff splits on semicolons into z1 to z3 and sets traffic_diff_ready.
        // rubber_banding_stages reaches InGameTSVManager split the same way.
        Assert.True(FirebaseRemoteConfig.traffic_diff_ready);
        Assert.Equal(new[] { 0.2f, 0.3f, 0.4f }, new[] { FirebaseRemoteConfig.z1, FirebaseRemoteConfig.z2, FirebaseRemoteConfig.z3 });
        Assert.Equal(new[] { 0.5f, 1f, 1.5f }, InGameTSVManager.instance.rubberBandingStages);
        // The bundle_shop string is itself JSON and ends up in ShopManager. With a bundle present,
        // special offers are available.
        Assert.Equal(500, ShopManager.instance.bundles.shopItemParameters[0].soft_amount);
        Assert.True(ShopControllerNew.SpecialOffersAvailable());
        // Defaults answer for the keys that the file lacks.
        Assert.Equal(5, FirebaseRemoteConfig.rater_stage_id);
        Assert.True(FirebaseRemoteConfig.revive_global);
        // The stage file loads later, so the test polls up to 20 rounds for it.
        for (int i = 0; i < 20 && FirebaseRemoteConfig.firebaseStage.stage.Count == 0; i++)
        {
            Thread.Sleep(20);
            Frames(1);
        }
        Assert.Equal(7, FirebaseRemoteConfig.firebaseStage.stage[0].id_stage);
    }

    [Fact]
    public void FailedFetchKeepsDefaultsAndStillFinishes()
    {
        // With no file the fetch fails, yet finish still fires once and skip_stage_cost keeps its
        // default of 35.
        Fetch(null);
        Assert.Equal(1, finishes);
        Assert.Equal(35, FirebaseRemoteConfig.skip_stage_cost);
        Assert.False(FirebaseRemoteConfig.traffic_diff_ready);
    }

    [Fact]
    public void CompiledValuesAreTheDefaultsOfMissingKeys()
    {
        // Values set in code before the fetch stay in place when the config lacks those keys.
        FirebaseRemoteConfig.max_bonus_life_amount = 4;
        FirebaseRemoteConfig.gps_login = 1;
        Fetch("{}");
        Assert.Equal(4, FirebaseRemoteConfig.max_bonus_life_amount);
        Assert.Equal(1, FirebaseRemoteConfig.gps_login);
    }

    [Fact]
    public void SwitchesAcceptOnlyTheirOwnWords()
    {
        // Every value here has the wrong form. A switch given a word it does not accept reads
        // false, and gps_login 2 reads 0. A non-number in traffic_diff leaves it not ready, and a
        // word where a number belongs gives 0 rather than 35.
        Fetch("{\"boundary\":\"maybe\",\"curvedShaderAvaible\":\"0\",\"tut_life_on\":\"on\",\"gps_login\":2,\"traffic_diff\":\"0.2;x;0.4\",\"skip_stage_cost\":\"many\"}");
        Assert.False(FirebaseRemoteConfig.boundary);
        Assert.False(FirebaseRemoteConfig.curvedShaderAvaible);
        Assert.False(FirebaseRemoteConfig.tut_life_on);
        Assert.Equal(0, FirebaseRemoteConfig.gps_login);
        Assert.False(FirebaseRemoteConfig.traffic_diff_ready);
        Assert.Equal(0, FirebaseRemoteConfig.skip_stage_cost);
    }

    [Fact]
    public void FirstSessionTakesAndSavesTheKillSwitches()
    {
        // With SessionsCount unset this is the first session, so the fetched switches apply and
        // are saved as JSON. "false", "yes" and 0 read false, while 5 reads true.
        Fetch("{\"dailyUpdate\":\"false\",\"freeBike\":\"yes\",\"starterGift\":2,\"iap_entry\":0,\"iap_entry_all_session\":5,\"iap_entry_sku\":\"sp_3\"}");
        var saved = JsonUtility.FromJson<KIllSwitch>(PlayerPrefs.GetString("KIllSwitch_json"));
        foreach (var k in new[] { FirebaseRemoteConfig.killswitch, saved })
        {
            Assert.False(k.dailyUpdate);
            Assert.False(k.freeBike);
            Assert.Equal(2, k.starterGift);
            Assert.False(k.iap_entry);
            Assert.True(k.iap_entry_all_session);
        }
    }

    [Fact]
    public void LaterSessionsKeepTheSavedKillSwitches()
    {
        // One earlier session is recorded, so this one counts as the second and keeps the saved
        // switches. dailyUpdate stays false and starterGift stays 4, although the fetch says true
        // and 1.
        PlayerPrefs.SetInt("SessionsCount", 1);
        PlayerPrefs.SetString("KIllSwitch_json", "{\"dailyUpdate\":false,\"starterGift\":4}");
        Fetch("{\"dailyUpdate\":\"true\",\"starterGift\":1}");
        Assert.Equal(2, Global.SessionsCount);
        Assert.False(FirebaseRemoteConfig.killswitch.dailyUpdate);
        Assert.Equal(4, FirebaseRemoteConfig.killswitch.starterGift);
    }

    MenuTutorialControler MenuTutorial()
    {
        // One step and one arrow let the tests see tut_off hide both.
        var step = Obj("Step");
        var arrow = Obj("Arrow");
        return Scene<MenuTutorialControler>(m => { m.steps = new[] { step }; m.tutorialObjects = new[] { arrow }; });
    }

    [Fact]
    public void TutOffTwoEndsEveryTutorial()
    {
        var menu = MenuTutorial();
        // garageFirst starts true so the test can see tut_off 2 clear it.
        Global.garageFirst = true;
        Fetch("{\"tut_off\":2}");
        Assert.Equal(2, FirebaseRemoteConfig.tut_off);
        Assert.True(Global.FinishMultiplayerTutorial && Global.FinishDailyTutorial && Global.FinisShopTutorial);
        Assert.Equal(3, Global.TutorialProgress);
        Assert.False(Global.garageFirst);
        Assert.Equal(3, menu.tutProgress);
        Assert.False(menu.steps[0].activeSelf);
        Assert.False(menu.tutorialObjects[0].activeSelf);
        Assert.False(menu.gameObject.activeSelf);
        Assert.False(TutorialController.ShowTutorial());
        // Even with the steering and acceleration prefs set, the race tutorial stays off under
        // tut_off 2.
        PlayerPrefs.SetInt("steering", 2);
        PlayerPrefs.SetInt("acceleration", 1);
        Assert.False(TutorialController.ShowTutorial());
    }

    [Fact]
    public void TutOffOneEndsTheMenuTutorialsOnly()
    {
        // tut_off 1 finishes the menu tutorials and sets progress to 3, but the race tutorial is
        // still shown.
        Fetch("{\"tut_off\":1}");
        Assert.Equal(1, FirebaseRemoteConfig.tut_off);
        Assert.True(Global.FinishMultiplayerTutorial);
        Assert.Equal(3, Global.TutorialProgress);
        Assert.True(TutorialController.ShowTutorial());
    }
}
