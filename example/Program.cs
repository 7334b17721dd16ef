// Plays the engine's part for one race, as Unity's player would with a scene file: builds the race
// scene in code, runs frames with a fixed time step until the race is finished, sends
// OnApplicationQuit, and prints what the game's scripts did. Every value printed is the scripts'.
using System;
using UnityEngine;

class Program
{
    static void Main()
    {
        Screen.width = 1280;
        Screen.height = 720;

        // Services of the scene
        var services = new GameObject("Services");
        services.AddComponent<Connectivity>();
        services.AddComponent<InGameTSVManager>();
        services.AddComponent<ShopManager>();
        services.AddComponent<TimeManager>();
        services.AddComponent<GPSManager>();
        services.AddComponent<FirebaseRemoteConfig>();
        var sounds = services.AddComponent<SoundManager>();
        sounds.hornSound = services.AddComponent<AudioSource>();
        sounds.crashSound = sounds.hornSound;
        sounds.crashLandingSound = sounds.hornSound;
        services.AddComponent<EngineSoundController>().engineSound = sounds.hornSound;

        // The player's car, its camera holder and the car camera
        var car = new GameObject("PlayerCar").AddComponent<PlayerCarControl>();
        car.currentSpeed = 40f;
        car.cameraHolder = new GameObject("CameraHolder").transform;
        car.cameraHolder.SetParent(car.transform);
        car.cameraHolder.gameObject.AddComponent<ShakeCam>();
        var carCamera = new GameObject("CarCamera");
        new GameObject("PoliceLightFlares").transform.SetParent(carCamera.transform);
        carCamera.AddComponent<CarCamera>();

        // The interface, which shows the time bonuses
        var ui = new GameObject("GameInterface").AddComponent<GameInterface>();
        ui.floatingTimerText = new GameObject("FloatingTimer").AddComponent<TextMesh>();
        ui.tutorialController = new GameObject("Tutorial").AddComponent<TutorialController>();

        // The time gate prefab and the race with its stage values
        var gate = Engine.Prefab("TimeGate");
        var plane = new GameObject("Plane");
        plane.transform.SetParent(gate.transform);
        plane.SetActive(false);
        var race = new GameObject("GameController");
        var gates = race.AddComponent<TimeGateController>();
        var game = race.AddComponent<GameController>();
        game.playerObj = car;
        game.TimeGate = gate;
        game.gameTime = 30f;
        Engine.SetField(game, "_TimeGateController", gates);
        Engine.SetField(game, "_FinishDistance", 1200f);
        Engine.SetField(game, "_TimeGatesDistances", new[] { 300f, 600f, 900f });
        Engine.SetField(game, "_TimeGateBonuses", new[] { 10f, 8f, 6f });

        bool fetched = false;
        FirebaseRemoteConfig.finish += () => fetched = true;

        int inUse = 0;
        string bonus = string.Empty;
        for (int frame = 0; !game.isPaused && frame < 2000; frame++)
        {
            Engine.RunFrame(0.1f);
            // Frames are paced, ten times faster than real time, so the fetch lands during the race.
            System.Threading.Thread.Sleep(10);
            if (fetched)
            {
                fetched = false;
                Console.WriteLine("Remote config fetch {9} (session {0}): skip_stage_cost {1}, summary_ads_soft {2}, traffic {3}/{4}/{5}, boundary {6}, gps_login {7}, max_bonus_life_amount {8}",
                    Global.SessionsCount, FirebaseRemoteConfig.skip_stage_cost, FirebaseRemoteConfig.summary_ads_soft, FirebaseRemoteConfig.z1, FirebaseRemoteConfig.z2, FirebaseRemoteConfig.z3,
                    FirebaseRemoteConfig.boundary, FirebaseRemoteConfig.gps_login, FirebaseRemoteConfig.max_bonus_life_amount,
                    Firebase.RemoteConfig.FirebaseRemoteConfig.Info.LastFetchStatus);
                Console.WriteLine("  rubber banding {0}, shop offers {1}, signed in to Play Games as {2}",
                    string.Join("/", InGameTSVManager.instance.rubberBandingStages), ShopControllerNew.SpecialOffersAvailable(), GPSManager.instance.GetName());
            }
            if (frame == 0)
                Console.WriteLine("Race started; police lights {0}", carCamera.transform.Find("PoliceLightFlares").gameObject.activeSelf ? "on" : "off");
            if (game.timeGatesPoolInUse.Count > inUse)
            {
                var spawned = game.timeGatesPoolInUse.ToArray()[game.timeGatesPoolInUse.Count - 1];
                Console.WriteLine("{0,5:F1}m  gate spawned at x {1}{2}", car.distance, spawned.transform.position.x, spawned.transform.Find("Plane").gameObject.activeSelf ? " (finish)" : string.Empty);
            }
            inUse = game.timeGatesPoolInUse.Count;
            if (ui.floatingTimerText.text != bonus)
            {
                bonus = ui.floatingTimerText.text;
                Console.WriteLine("{0,5:F1}m  gate passed: {1} s, game time {2}", car.distance, bonus, game.gameTime);
            }
        }
        Console.WriteLine("{0,5:F1}m  race finished after {1} frames, game time {2}", car.distance, Engine.frameCount, game.gameTime);
        Engine.SendApplicationMessage("OnApplicationQuit");
    }
}
