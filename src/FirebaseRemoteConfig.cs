/*
 * Holds game tuning and feature switches as static fields whose initial values act as defaults.
 * Awake registers the instance and keeps it across scene loads, and Start waits one frame before
 * calling Fetch. Fetch restores the cached kill switch on later sessions, checks Firebase
 * dependencies, and registers the current statics as Remote Config defaults before fetching.
 * FetchComplete then activates the values and parses each key back into the statics, starts a
 * stage JSON download and calls finish. The serializable classes at the end are the JsonUtility
 * shapes for the bundle shop, the stage list and the kill switch cache.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;
using Firebase;
using System.Collections.Generic;


using Firebase.RemoteConfig;

public class FirebaseRemoteConfig : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several instances exist, the last one to wake wins.
    /// </summary>
    public static FirebaseRemoteConfig Instance;

    /// <summary>
    /// Prefix for this class's log lines.
    /// </summary>
    public static string TAG
    {
        get
        {
            return "[FirebaseRemoteConfig] ";
        }
    }

    /// <summary>
    /// These initial values are sent as Remote Config defaults in Fetch. int.TryParse and
    /// float.TryParse write 0 to their out field when parsing fails, so an unparsable remote value
    /// replaces a default with 0 instead of keeping it.
    /// </summary>
    public static int rater_stage_id = 5;
    public static float summary_ads_soft = 3.5f;
    public static string rubber_banding_stages = "0;0;0";
    public static int default_steering = 0;
    public static int skip_stage_cost = 35;

    /// <summary>
    /// Semicolon-separated values are stored as raw strings here, and tut_case_fixed is not split
    /// in the code shown.
    /// </summary>
    public static string tut_case_fixed = "1;10;3";
    public static int tut_multi_fixed = 133;

    //Ads
    public static int summary_ads_amount = 1;
    public static int lvlup_ads_amount = 1;

    //Traffic
    public static float first_moto_slow = 1f;
    public static bool boundary = false;

    //CurvedOptions
    public static bool map_anim = true;
    public static bool map_anim_skip = false;
    public static bool curvedShaderAvaible = true;

    //Multiplayer settings
    public static int gps_login = 0;

    //Bundle shop
    public static string bundle_shop = string.Empty;

    //Stages
    public static string stage_obj_json = string.Empty;

    //Tutorial
    public static int tut_off = 0;

    //Revive
    public static int revive_ad_amount = 0;
    /// <summary>
    /// These stay at -1 until traffic_diff parses into exactly three floats, which is what
    /// traffic_diff_ready marks.
    /// </summary>
    public static float z1 = -1;
    public static float z2 = -1;
    public static float z3 = -1;
    public static string traffic_diff = "0.1;0.15;0.25";
    public static bool traffic_diff_ready = false;

    public static int max_bonus_life_amount = 0;
    public static int premium_continuation_cost = 0;
    public static int revive_hard_cost_iteration = 0;
    public static int stage_additional_time = 0;
    public static int time_revive_count = 0;
    public static bool tut_life_on = false;
    public static bool revive_global = true;
    public static int revive_hard_amount = 0;
    public static bool new_maps = true;

    /// <summary>
    /// On sessions after the first, Fetch replaces this with the copy cached in PlayerPrefs.
    /// </summary>
    public static KIllSwitch killswitch = new KIllSwitch();
    public static FirebaseStage firebaseStage = new FirebaseStage();
    public static FirebaseShopItemParameters firebaseShopItemParameters = new FirebaseShopItemParameters();

    public static bool init = false;
    /// <summary>
    /// Invoked once per fetch attempt on every path, including dependency failure, on the main
    /// thread.
    /// </summary>
    public static Action finish;

    private void FinishAction()
    {
        // The null check lets a fetch finish with no subscriber.
        if (finish != null)
            finish();
    }

    void Awake()
    {
        Instance = this;
        // Keeps this object, and so the fetch continuations and coroutine it runs, alive across
        // scene loads.
        DontDestroyOnLoad(gameObject);
    }

    System.Collections.IEnumerator Start()
    {
        // Yielding once makes Fetch run after the first frame's Start calls instead of inside
        // them.
        yield return null;

        Fetch();
    }

    public void Fetch()
    {
        // The cache read here is written in FetchComplete during the first session; an empty cache
        // falls back to fresh kill switch defaults. In the first session, the field initialiser
        // values are used.
        if (Global.SessionsCount > 1)
        {
            string json = PlayerPrefs.GetString("KIllSwitch_json", string.Empty);
            if (json != string.Empty)
            {
                killswitch = JsonUtility.FromJson<KIllSwitch>(json);
            }
            else
            {
                killswitch = new KIllSwitch();
            }
        }

        // FromCurrentSynchronizationContext resumes the continuation on Unity's main thread,
        // because Fetch is called from Start there.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            var dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
            {

                // Bools are sent as "on"/"off" or "1"/"0", the same strings that FetchComplete
                // accepts back. Keys such as the gift and case amounts and iap_entry_id get
                // literal defaults and are never read back in the code shown. Dictionary.Add
                // throws on a duplicate key, so each key may appear only once.
                Dictionary<string, object> defaults = new Dictionary<string, object>(); // klucz - wartosc
                defaults.Add("rater_stage_id", rater_stage_id);
                defaults.Add("summary_ads_amount", summary_ads_amount);
                defaults.Add("summary_ads_soft", summary_ads_soft);
                defaults.Add("lvlup_ads_amount", lvlup_ads_amount);
                defaults.Add("case_premium_ads_amount", 1);
                defaults.Add("case_normal_ads_amount", 1);
                defaults.Add("rubber_banding_stages", rubber_banding_stages);
                defaults.Add("gift_ad_soft_amount", 1000);
                defaults.Add("gift_ad_hard_amount", 50);
                defaults.Add("gift_ad_car_id", 0);
                defaults.Add("gift_soft_amount", 1000);
                defaults.Add("gift_hard_amount", 50);
                defaults.Add("gift_car_id", 0);
                defaults.Add("default_steering", default_steering);
                defaults.Add("skip_stage_cost", skip_stage_cost);
                defaults.Add("tut_case_fixed", tut_case_fixed);
                defaults.Add("tut_multi_fixed", tut_multi_fixed);
                defaults.Add("iap_entry_id", "sp_0");
                defaults.Add("first_moto_slow", first_moto_slow);
                defaults.Add("boundary", boundary ? "on" : "off");
                defaults.Add("map_anim", map_anim ? "on" : "off");
                defaults.Add("map_anim_skip", map_anim_skip ? "on" : "off");
                defaults.Add("curvedShaderAvaible", curvedShaderAvaible ? "1" : "0");
                defaults.Add("stage_obj_json", stage_obj_json);
                defaults.Add("tut_off", tut_off);
                defaults.Add("bundle_shop", bundle_shop);
                defaults.Add("gps_login", gps_login);
                defaults.Add("traffic_diff", traffic_diff);
                defaults.Add("revive_ad_amount", revive_ad_amount);
                defaults.Add("max_bonus_life_amount", max_bonus_life_amount);
                defaults.Add("premium_continuation_cost", premium_continuation_cost);
                defaults.Add("revive_hard_cost_iteration", revive_hard_cost_iteration);
                defaults.Add("time_revive_count", time_revive_count);
                defaults.Add("revive_hard_amount", revive_hard_amount);
                defaults.Add("tut_life_on", tut_life_on ? "1" : "0");
                defaults.Add("revive_global", revive_global ? "1" : "0");
                defaults.Add("new_maps", new_maps ? "1" : "0");



                //KillSwitch
                defaults.Add("multiplayerAvailable", killswitch.multiplayerAvailable);
                defaults.Add("dailyUpdate", killswitch.dailyUpdate);
                defaults.Add("freeBike", killswitch.freeBike);
                defaults.Add("starterGift", killswitch.starterGift);
                defaults.Add("iap_entry", killswitch.iap_entry);
                defaults.Add("iap_entry_all_session", killswitch.iap_entry_all_session);
                defaults.Add("iap_entry_sku", killswitch.iap_entry_sku);


                Firebase.RemoteConfig.FirebaseRemoteConfig.SetDefaults(defaults);
                // A zero cache expiration asks for fresh values instead of reusing a recent fetch.
                Task fetchTask = Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
                // FetchComplete must run on the main thread, because it calls StartCoroutine and
                // PlayerPrefs.
                fetchTask.ContinueWith(FetchComplete, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                Debug.Log(TAG + String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                // Dependency failure still calls finish, so waiting code is released while every
                // static keeps its default.
                FinishAction();
            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    System.Collections.IEnumerator DownloadStageConfig(string url)
    {

        // The download is skipped when offline or when the URL is null or empty.
        if (Connectivity.Instance.IsInternetConnected() && url != string.Empty && url != null)
        {
            float timeout = 0f;

            WWW www = new WWW(url);


            // Polls once per frame for up to about 3 seconds of game time, roughly 180 frames at
            // 60 fps, and stops early on an error or on completion. Because it sums
            // Time.deltaTime, a timeScale of 0 stops the timeout from advancing.
            while (timeout < 3f && !(www.error != null || www.isDone))
            {
                timeout += Time.deltaTime;
                yield return null;
            }

            // Only a finished download with no error replaces firebaseStage. A timeout or a JSON
            // exception, which is swallowed, leaves the previous value in place.
            if (www.error == null && www.isDone)
            {
                try
                {
                    firebaseStage = JsonUtility.FromJson<FirebaseStage>(www.text);
                }
                catch
                {

                }


            }
            // Disposed whether the download succeeded, failed or timed out.
            www.Dispose();

        }
        yield return null;
    }

    /// <summary>
    /// Calls finish once, for the fetch status, after the values are parsed.
    /// </summary>
    void FetchComplete(Task fetchTask)
    {
        // Activation makes the fetched values the ones GetValue returns, so it must come before
        // any read. It runs for every fetch status.
        Firebase.RemoteConfig.FirebaseRemoteConfig.ActivateFetched();

        var info = Firebase.RemoteConfig.FirebaseRemoteConfig.Info;
        // Only Success parses anything; on Failure and Pending the statics keep their current
        // values and finish is called.
        switch (info.LastFetchStatus)
        {
            case LastFetchStatus.Success:

                try
                {


                    // The coroutine runs in the background, so finish fires before the stage
                    // download completes, and firebaseStage may still hold its old value then.
                    string stages_url = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("stage_obj_json").StringValue;
                    // StartCoroutine needs the main thread, where the fetch's continuations run.
                    StartCoroutine("DownloadStageConfig", stages_url);

                }
                catch
                {

                }

                try
                {
                    // The bundle shop JSON must match FirebaseShopItemParameters, and
                    // ShopManager.instance must exist. Any exception is logged and skipped, so the
                    // keys after it are still parsed.
                    bundle_shop = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("bundle_shop").StringValue;
                    firebaseShopItemParameters = JsonUtility.FromJson<FirebaseShopItemParameters>(bundle_shop);
                    ShopManager.instance.InitFirebaseShopBundle(firebaseShopItemParameters);

                }
                catch (Exception e)
                {
                    Debug.Log(TAG + "Shop bundle not initialised: " + e.Message);
                }

                // Invariant culture makes "3.5" parse the same on devices whose locale uses a
                // decimal comma.
                float.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("summary_ads_soft").StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out summary_ads_soft);
                rubber_banding_stages = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("rubber_banding_stages").StringValue;
                // The rubber banding string is passed raw to InGameTSVManager, which must already
                // exist.
                InGameTSVManager.instance.LoadRubberBandingDataFirebase(rubber_banding_stages);
                int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("default_steering").StringValue, out default_steering);
                int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("rater_stage_id").StringValue, out rater_stage_id);
                int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("skip_stage_cost").StringValue, out skip_stage_cost);
                tut_case_fixed = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("tut_case_fixed").StringValue;
                int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("tut_multi_fixed").StringValue, out tut_multi_fixed);
                int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("summary_ads_amount").StringValue, out summary_ads_amount);
                int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("lvlup_ads_amount").StringValue, out lvlup_ads_amount);
                float.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("first_moto_slow").StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out first_moto_slow);
                traffic_diff = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("traffic_diff").StringValue;
                // For example, the default "0.1;0.15;0.25" yields z1 0.1, z2 0.15 and z3 0.25 and
                // sets ready. "0.1;;0.25" drops the empty entry, leaving two parts, so ready stays
                // as it was. The parses short-circuit, so a bad second value has already written
                // z1 and sets z2 to 0.
                string[] z_values = traffic_diff.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (z_values.Length == 3 && float.TryParse(z_values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out z1) && float.TryParse(z_values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out z2) && float.TryParse(z_values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z3))
                {
 
                    traffic_diff_ready = true;
                }

                // Accepts only "on" or "off", in any case after ToLower; any other value keeps the
                // current flag.
                string temp_boundary = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("boundary").StringValue.ToLower();
                if (temp_boundary == "on" || temp_boundary == "off")
                {

                    boundary = (temp_boundary == "on") ? true : false;
                }

                string temp_map_anim = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("map_anim").StringValue.ToLower();
                if (temp_map_anim == "on" || temp_map_anim == "off")
                {

                    map_anim = (temp_map_anim == "on") ? true : false;
                }

                string temp_map_anim_skip = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("map_anim_skip").StringValue.ToLower();
                if (temp_map_anim_skip == "on" || temp_map_anim_skip == "off")
                {

                    map_anim_skip = (temp_map_anim_skip == "on") ? true : false;
                }

                string temp_curvedShaderAvaible = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("curvedShaderAvaible").StringValue.ToLower();
                // Only "0" or "1" change the flag; the same rule applies to tut_life_on,
                // revive_global and new_maps below.
                if (temp_curvedShaderAvaible == "0" || temp_curvedShaderAvaible == "1")
                {

                    curvedShaderAvaible = (temp_curvedShaderAvaible == "1") ? true : false;
                }

                int temp_gps_login = -1;
                // Only the integers 0 and 1 are accepted; other numbers and non-numbers keep the
                // current value.
                if (int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("gps_login").StringValue, out temp_gps_login))
                {
                    if (temp_gps_login == 1 || temp_gps_login == 0)
                    {
                        gps_login = temp_gps_login;
                    }
                }

                int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("revive_ad_amount").StringValue, out revive_ad_amount);



                int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("max_bonus_life_amount").StringValue, out max_bonus_life_amount);
                int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("premium_continuation_cost").StringValue, out premium_continuation_cost);
                int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("revive_hard_cost_iteration").StringValue, out revive_hard_cost_iteration);
                int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("stage_additional_time").StringValue, out stage_additional_time);
                int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("time_revive_count").StringValue, out time_revive_count);
                int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("revive_hard_amount").StringValue, out revive_hard_amount);
                string temp_tut_life_on = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("tut_life_on").StringValue.ToLower();
                if (temp_tut_life_on == "0" || temp_tut_life_on == "1")
                {

                    tut_life_on = (temp_tut_life_on == "1") ? true : false;
                }

                string temp_revive_global = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("revive_global").StringValue.ToLower();
                if (temp_revive_global == "0" || temp_revive_global == "1")
                {

                    revive_global = (temp_revive_global == "1") ? true : false;
                }

                string temp_new_maps = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("new_maps").StringValue.ToLower();
                if (temp_new_maps == "0" || temp_new_maps == "1")
                {

                    new_maps = (temp_new_maps == "1") ? true : false;
                }



                // The kill switch is read from Remote Config only in the first session and then
                // cached. Later sessions use the cache loaded in Fetch, so remote changes to these
                // keys do not reach them. bool.TryParse accepts "true" or "false" in any case and
                // writes false on anything else.
                if (Global.SessionsCount == 1)
                {
                    bool.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("multiplayerAvailable").StringValue, out killswitch.multiplayerAvailable);
                    bool.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("dailyUpdate").StringValue, out killswitch.dailyUpdate);
                    bool.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("freeBike").StringValue, out killswitch.freeBike);
                    int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("starterGift").StringValue, out killswitch.starterGift);
                    int temp_iap_entry = -1;
                    // As with gps_login, only 0 or 1 change these two flags.
                    if (int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("iap_entry").StringValue, out temp_iap_entry))
                    {
                        if (temp_iap_entry == 1 || temp_iap_entry == 0)
                        {
                            killswitch.iap_entry = temp_iap_entry == 1 ? true : false;
                        }
                    }
                    int temp_iap_entry_all_session = -1;
                    if (int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("iap_entry_all_session").StringValue, out temp_iap_entry_all_session))
                    {
                        if (temp_iap_entry_all_session == 1 || temp_iap_entry_all_session == 0)
                        {
                            killswitch.iap_entry_all_session = temp_iap_entry_all_session == 1 ? true : false;
                        }
                    }

                    killswitch.iap_entry_sku = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("iap_entry_sku").StringValue;


                    // Saved as JSON so that Fetch can restore it at the start of later sessions.
                    PlayerPrefs.SetString("KIllSwitch_json", JsonUtility.ToJson(killswitch));
                }

                int temp_tut_off = -1;
                if (int.TryParse(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("tut_off").StringValue, out temp_tut_off))
                {
                    // A value of 2 marks all six control tutorials as done in PlayerPrefs, then
                    // does everything that 1 does. A value of 1 marks the multiplayer, daily and
                    // shop tutorials as done and sets progress to 3. A value of 0 only records
                    // itself, and any other number leaves tut_off unchanged.
                    switch (temp_tut_off)
                    {
                        case 2:
                            PlayerPrefs.SetInt("tutorialAutoTilt", 1);
                            PlayerPrefs.SetInt("tutorialAutoButtons", 1);
                            PlayerPrefs.SetInt("tutorialAutoSwipe", 1);
                            PlayerPrefs.SetInt("tutorialNormalTilt", 1);
                            PlayerPrefs.SetInt("tutorialNormalButtons", 1);
                            PlayerPrefs.SetInt("tutorialNormalSwipe", 1);
                            Global.FinishMultiplayerTutorial = true;
                            Global.FinishDailyTutorial = true;
                            Global.FinisShopTutorial = true;
                            Global.TutorialProgress = 3;
                            tut_off = 2;


                            // The menu tutorial is ended and hidden immediately only when its
                            // controller exists; otherwise only the flags and progress are set.
                            if (MenuTutorialControler.instance != null)
                            {
                                MenuTutorialControler.instance.tutProgress = 3;
                                PlayerPrefs.SetInt("MenuTutorialProgress", 3);
                                MenuTutorialControler.instance.ForceTutorialEnd();
                                Global.garageFirst = false;
                                MenuTutorialControler.instance.HardOff();
                                MenuTutorialControler.instance.RefreshPP();
                                MenuTutorialControler.instance.gameObject.SetActive(false);
                            }
                            break;
                        case 1:
                            Global.FinishMultiplayerTutorial = true;
                            Global.FinishDailyTutorial = true;
                            Global.FinisShopTutorial = true;
                            Global.TutorialProgress = 3;
                            tut_off = 1;


                            if (MenuTutorialControler.instance != null)
                            {
                                MenuTutorialControler.instance.tutProgress = 3;
                                PlayerPrefs.SetInt("MenuTutorialProgress", 3);
                                MenuTutorialControler.instance.ForceTutorialEnd();
                                Global.garageFirst = false;
                                MenuTutorialControler.instance.HardOff();
                                MenuTutorialControler.instance.RefreshPP();
                                MenuTutorialControler.instance.gameObject.SetActive(false);
                            }
                            break;
                        case 0:
                            tut_off = 0;
                            break;
                    }
                }

                // Reached after all synchronous parsing, but possibly before the stage download
                // finishes.
                FinishAction();
                break;
            case LastFetchStatus.Failure:
                FinishAction();
                break;
            case LastFetchStatus.Pending:
                FinishAction();
                break;
        }
    }
}

/// <summary>
/// The JsonUtility shape for the bundle_shop value: an object with a "shopItemParameters" array.
/// </summary>
[System.Serializable]
public class FirebaseShopItemParameters
{
    public List<FirebaseShopItemParametersData> shopItemParameters = new List<FirebaseShopItemParametersData>();
}

[System.Serializable]
public class FirebaseShopItemParametersData
{
    public string iapID;
    public string bundleID;
    /// <summary>
    /// The -1 values remain for any field missing from an entry in the JSON.
    /// </summary>
    public int soft_amount = -1;
    public int hard_amount = -1;
    public int case_id = -1;
    public int car_model_id = -1;
}

/// <summary>
/// The JsonUtility shape for the downloaded stage file: an object with a "stage" array.
/// </summary>
[System.Serializable]
public class FirebaseStage
{
    public List<FirebaseStageData> stage = new List<FirebaseStageData>();
}

[System.Serializable]
public class FirebaseStageData
{
    public int id_stage;
    public int type;
    public int nearMissRequired;
    public bool trafficEnable;
    public bool aIEnable;
    public int[] ai_id;
    public int timeEliminaitonStart;
    public int timeEliminationNext;
    public int bonusObjType;
    public int objAmount;
    public int bonusObjRewardSoft;
    public float stage_starting_time;
    public float[] timepoint_time;
}


/// <summary>
/// Round-trips through JsonUtility for the PlayerPrefs cache; its public fields are exactly what
/// gets saved and restored.
/// </summary>
[Serializable]
public class KIllSwitch
{
    public int starterGift = 0;
    public bool multiplayerAvailable = true;
    public bool dailyUpdate = true;
    public bool freeBike = true;
    public bool iap_entry = true;
    public bool iap_entry_all_session = true;
    public string iap_entry_sku = "sp_0";
}
