/*
 * Exercises CarCamera in the shared GameTest scene. The Camera helper builds a player car with a
 * camera holder and ShakeCam, the sound objects and an Animation, then an inactive CarCamera root.
 * Once the camera's fields are set, the root is activated and the scene steps one frame before
 * StartCamera runs. Each test then drives the camera through Accelerate, Turn, Stand, Crash or
 * StopAnimation and reads back the transform, the shake ranges, the playing clip and the sounds.
 * The fields car, shake and animation are filled by Camera, so they hold only after it has run in
 * the same test.
 */
using System;
using UnityEngine;
using Xunit;

// The car camera, set up on a race scene with the car's tuning from the TSV table.
public class CarCameraTests : GameTest
{
    PlayerCarControl car;
    ShakeCam shake;
    Animation animation;

    /// <summary>
    /// Pass start as false to check the set-up before StartCamera parents the camera to the holder.
    /// Otherwise carID is set to 1 first, because the expected offsets and angles in the tests are
    /// those of car 1.
    /// </summary>
    CarCamera Camera(bool start = true)
    {
        Add<InGameTSVManager>();
        car = Scene<PlayerCarControl>(c => { c.topSpeed = 100f; c.cameraHolder = Obj("CameraHolder").transform; });
        car.transform.position = new Vector3(50, 2, 0);
        shake = Add<ShakeCam>(car.cameraHolder.gameObject);
        Race(car);
        var sounds = Add<SoundManager>();
        sounds.hornSound = Add<AudioSource>(Obj("Horn"));
        sounds.crashSound = Add<AudioSource>(Obj("Crash"));
        sounds.crashLandingSound = Add<AudioSource>(Obj("Landing"));
        Add<EngineSoundController>().engineSound = Add<AudioSource>(Obj("Engine"));
        animation = Add<Animation>(Obj("CameraAnimation"));
        // The root starts inactive and is switched on only after every field below is set, so the
        // camera's start-up code sees them all.
        var root = Obj("CarCamera", null, false);
        Obj("PoliceLightFlares", root);
        var camera = root.AddComponent<CarCamera>();
        camera.cameraDeltaStarting = new Vector3(0, 3, -6);
        camera.cameraDelta = new Vector3(0, 5, -8);
        camera.cameraRotationStarting = new Vector3(10, 0, 0);
        camera.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        // Private fields are filled by name, so these strings must keep matching CarCamera's field
        // names.
        Set(camera, "_TurnRotation", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
        Set(camera, "_Animation", animation);
        root.SetActive(true);
        // Stepping one frame lets the activated camera run its start-up code before StartCamera.
        Frames(1);
        if (start)
        {
            PlayerCarControl.carID = 1;
            camera.StartCamera();
        }
        return camera;
    }

    bool PoliceLights(CarCamera camera)
    {
        return camera.transform.Find("PoliceLightFlares").gameObject.activeSelf;
    }

    [Fact]
    public void SetUpTakesTheCarsTuningAndHolder()
    {
        var pivot = Add<CurveWorldManager>();
        var camera = Camera(false);
        Assert.Same(camera.transform, pivot.pivotPoint);
        camera.targetTrans = car.transform;
        camera.SetStartValues();
        // With the car at (50, 2, 0), only y rises, by 3. The pitch 354 stands for -6 degrees,
        // since euler angles come back in the range 0 to 360.
        Assert.Equal(new Vector3(50, 5, 0), camera.transform.position);
        Assert.Equal(new Vector3(354, 90, 0), camera.transform.eulerAngles);

        PlayerCarControl.carID = 1;
        camera.StartCamera();
        Assert.Same(car.cameraHolder, camera.transform.parent);
        Assert.Equal(new Vector3(0, 3, -6), camera.transform.localPosition);
        Assert.Equal(new Vector3(10, 0, 0), camera.transform.localEulerAngles);
        Assert.Equal(ShakeCam.NoiseType.Dual, shake.type);
        Assert.Equal(Vector3.one, shake.rotationShakeRange);
        // Car 1 moves the camera 0.2 forward when accelerating and turns it at most 6 degrees.
        camera.Accelerate(1f);
        // The trailing 4 is the number of decimal places compared.
        Assert.Equal(0.2f, camera.transform.localPosition.z, 4);
    }

    [Fact]
    public void PoliceLightsShowInDailyRacesByTheDailySwitchAndCar()
    {
        Assert.False(PoliceLights(Camera(false)));
        // Each check rebuilds the scene through Camera, after Engine.Reset, under the mode and
        // switch set just before.
        Engine.Reset();
        Global.playModeType = Global.PlayModeType.daily_race;
        FirebaseRemoteConfig.killswitch.dailyUpdate = false;
        Assert.True(PoliceLights(Camera(false)));
        Engine.Reset();
        FirebaseRemoteConfig.killswitch.dailyUpdate = true;
        // With the daily switch on, the lights depend on whether the current daily mission's car
        // is "Police", so the expectation is read from that mission and not fixed.
        Assert.Equal(DailyQuestsManager.GetDailyQuestMissionInfo().carId == "Police", PoliceLights(Camera(false)));
    }

    [Fact]
    public void DrivingMovesAndShakesTheCamera()
    {
        var camera = Camera();
        // This is half the topSpeed of 100, so the shake ranges expected below are those for half
        // speed, and reversing moves the camera 0.3 back.
        car.currentSpeed = 50f;
        camera.Accelerate(-1f);
        Assert.Equal(-0.3f, camera.transform.localPosition.z, 4);
        Assert.Equal(2.5f, shake.rotationShakeRange.x, 4);
        Assert.Equal(0.075f, shake.positionShakeRange.x, 4);
        camera.Turn(-1f);
        // At half speed the tilt is half of car 1's 6-degree maximum, and -3 reads back as 357.
        Assert.Equal(360f - 3f, camera.transform.localEulerAngles.z, 3);
        Assert.Equal(-0.15f, camera.transform.localPosition.x, 4);
        Frames(1);
        var holder = car.cameraHolder;
        Assert.NotEqual(0f, holder.localPosition.x);
        // After one frame of shaking, the holder's offset and angles stay inside the ranges set
        // above, and the offset is no longer zero.
        Within(holder.localPosition, 0.075f);
        Within(holder.localEulerAngles, 2.5f);
        camera.Crash(CarCamera.CrashDirection.Crash_Left);
        Frames(1);
        // The crash sets the shake type to None, so the next frame leaves the holder at zero.
        Within(holder.localPosition, 0f);
        Within(holder.localEulerAngles, 0f);
    }

    // Each axis, read as an angle around 0, lies within the range.
    static void Within(Vector3 v, float range)
    {
        foreach (var axis in new[] { v.x, v.y, v.z })
            Assert.InRange((axis + 540f) % 360f - 180f, -range, range);
    }

    [Fact]
    public void OnOneWheelAccelerationAndSidewaysShiftAreSkipped()
    {
        var camera = Camera();
        car.currentSpeed = 100f;
        // The button is placed at (100, 100) and touched at the same point, so it stays held until
        // Release.
        TouchCamera();
        Button<OneWheelDrivingButton>(100, 100);
        Touch(100, 100);
        camera.Accelerate(1f);
        camera.Turn(1f);
        // While the one-wheel button is held, acceleration leaves z at the starting -6, and Turn
        // leaves x at 0 but still tilts the full 6 degrees at top speed.
        Assert.Equal(-6f, camera.transform.localPosition.z);
        Assert.Equal(0f, camera.transform.localPosition.x);
        Assert.Equal(6f, camera.transform.localEulerAngles.z, 3);
        Release();
        camera.Accelerate(1f);
        // After release, acceleration applies again and gives car 1's 0.2 forward shift.
        Assert.Equal(0.2f, camera.transform.localPosition.z, 4);
    }

    [Fact]
    public void StandRisesOverFramesAndWaitsWhilePaused()
    {
        var camera = Camera();
        camera.Stand(true);
        Frames(6);
        // Six frames take the height halfway from the starting offset of 3 toward the driving
        // offset of 5.
        Assert.Equal(3f + 2f * 0.5f, camera.transform.localPosition.y, 3);
        GameController.instance.isPaused = true;
        Frames(6);
        // While paused the height holds at 4, and the rise goes on only after unpausing and
        // standing again.
        Assert.Equal(4f, camera.transform.localPosition.y, 3);
        GameController.instance.isPaused = false;
        camera.Stand(true);
        Frames(6);
        Assert.Equal(5f, camera.transform.localPosition.y, 2);
        camera.Stand(false);
        Frames(4);
        // Standing down brings the height back below the midpoint within four frames.
        Assert.True(camera.transform.localPosition.y < 4.5f);
    }

    [Fact]
    public void CrashPlaysItsClipAndSoundsOnce()
    {
        var camera = Camera();
        // The horn and engine are started first, so the test can see Crash stop them.
        SoundManager.instance.hornSound.Play();
        EngineSoundController.instance.engineSound.Play();
        camera.Crash(CarCamera.CrashDirection.Crash_Left);
        Assert.True(animation.IsPlaying("Crash_Left"));
        Assert.False(SoundManager.instance.hornSound.isPlaying);
        Assert.False(EngineSoundController.instance.engineSound.isPlaying);
        Assert.True(SoundManager.instance.crashSound.isPlaying);
        Assert.Equal(ShakeCam.NoiseType.None, shake.type);
        camera.Crash(CarCamera.CrashDirection.Crash_Right);
        // A second crash while the first clip plays is ignored, and Crash_Left keeps playing.
        Assert.True(animation.IsPlaying("Crash_Left"));
        Frames(10);
        Assert.False(SoundManager.instance.crashLandingSound.isPlaying);
        Frames(1);
        // The landing sound starts on the eleventh frame after the crash, not on the tenth.
        Assert.True(SoundManager.instance.crashLandingSound.isPlaying);
        camera.StopAnimation();
        Assert.False(animation.isPlaying);
    }
}
