/*
 * Runs each small game component on its own in the GameTest scene, steps frames and reads back
 * what it changes: alpha, active flags, scale, euler angles, position, text or a static flag.
 * Frames takes a count and, where given, the length of each frame. Where no length is given, the
 * timings fit frames of 0.125 s: AlphaDown's half-second fade is halfway through after two frames,
 * and BlinkController's overshoot of 0.075 s appears after three. Scene receives a callback that
 * fills a component's fields, and Set fills private fields by name.
 */
using UnityEngine;
using Xunit;

// The small components on their own.
public class ComponentTests : GameTest
{
    [Fact]
    public void AlphaDownFadesToZeroInHalfASecondAndStops()
    {
        // AlphaDown goes on the renderer's own object because it fades that object's material.
        var fade = Add<AlphaDown>(Add<Renderer>().gameObject);
        var material = fade.GetComponent<Renderer>().material;
        Frames(2);
        // Two frames of 0.125 s are 0.25 s, half of the half-second fade, so alpha has fallen from
        // 1 to 0.5.
        Assert.Equal(0.5f, material.color.a, 3);
        Frames(4);
        // After six frames, 0.75 s, alpha has stopped at exactly 0 rather than going negative.
        Assert.Equal(0f, material.color.a);
    }

    [Fact]
    public void BayTracksThePlayerOnly()
    {
        var bay = Add<BayController>();
        var player = Add<Collider>(Obj("Car"));
        var other = Add<Collider>(Obj("Truck"));
        player.tag = "Player";
        Frames(1);
        bay.gameObject.SendMessage("OnTriggerEnter", other);
        // Only the collider tagged Player changes the flag, so the truck entering leaves it false.
        Assert.False(BayController.s_InBay);
        bay.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.True(BayController.s_InBay);
        bay.gameObject.SendMessage("OnTriggerExit", other);
        // The truck leaving doesn't clear the flag while the player is still inside.
        Assert.True(BayController.s_InBay);
        bay.gameObject.SendMessage("OnTriggerExit", player);
        Assert.False(BayController.s_InBay);
    }

    [Fact]
    public void BlinkKeepsItsPeriodWhenFramesOvershoot()
    {
        var light = Obj("Light");
        Scene<BlinkController>(b => { b.totalTime = 0.3f; b.gameObjects = new[] { light }; });
        Frames(3);
        Assert.False(light.activeSelf);
        // 0.375 s left 0.075 over, so the next toggle comes at 0.625 s, not 0.75 s.
        Frames(2);
        Assert.True(light.activeSelf);
    }

    static Camera[] Cameras()
    {
        return new[] { Add<Camera>(Obj("Cam0")), Add<Camera>(Obj("Cam1")), Add<Camera>(Obj("Cam2")) };
    }

    [Fact]
    public void CameraSequenceShowsEachCameraForItsOwnDuration()
    {
        var cams = Cameras();
        Scene<CameraController>(c => { c.Cameras = cams; c.Time = new[] { 2f, 3f, 4f }; });
        // With frames of 0.5 s and times of 2, 3 and 4 s, the first camera shows until 2 s, the
        // second until 5 s and the third until 9 s, after which the sequence wraps.
        Frames(1, 0.5f);
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(cams, c => c.gameObject.activeSelf));
        // Five frames make 2.5 s, past the first camera's 2 s.
        Frames(4, 0.5f);
        Assert.True(cams[1].gameObject.activeSelf);
        // Eleven frames make 5.5 s, past 2 + 3 = 5 s.
        Frames(6, 0.5f);
        Assert.True(cams[2].gameObject.activeSelf);
        Assert.False(cams[1].gameObject.activeSelf);
        // Nineteen frames make 9.5 s, past 2 + 3 + 4 = 9 s, so the first camera shows again.
        Frames(8, 0.5f);
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(cams, c => c.gameObject.activeSelf));
    }

    [Fact]
    public void CameraSequenceWithMismatchedLengthsDoesNothing()
    {
        var cams = Cameras();
        Scene<CameraController>(c => { c.Cameras = cams; c.Time = new[] { 2f, 3f }; });
        // Two times for three cameras makes the controller leave every camera as it was, and all
        // stay active.
        Frames(20, 0.5f);
        Assert.All(cams, c => Assert.True(c.gameObject.activeSelf));
    }

    [Fact]
    public void CreationHelperSpawnsScriptsAndPrefabs()
    {
        var anchor = Obj("Anchor");
        anchor.transform.position = new Vector3(10, 0, 0);
        var sound = CreationHelper.SpawnScriptInstance<SoundManager>(anchor.transform);
        Assert.Equal("SoundManager", sound.name);
        Assert.Same(anchor.transform, sound.transform.parent);
        Assert.Same(sound, SoundManager.instance);

        // Registering the prefab makes it loadable under "Prefabs/Gate" for the spawn calls below.
        var prefab = Engine.Prefab("Gate");
        Obj("Plane", prefab);
        prefab.AddComponent<TimeGateController>();
        Engine.RegisterResource("Prefabs/Gate", prefab);
        var local = CreationHelper.SpawnLocal("Prefabs/Gate", anchor.transform, new Vector3(5, 0, 0));
        // A local spawn adds the offset 5 to the anchor's x of 10.
        Assert.Equal(15f, local.transform.position.x);
        Assert.NotNull(local.transform.Find("Plane"));
        var gate = CreationHelper.Spawn<TimeGateController>("Prefabs/Gate", new Vector3(3, 0, 0));
        Assert.Equal(3f, gate.transform.position.x);
        var destroyed = anchor.transform;
        GameObject.Destroy(anchor);
        // With its parent destroyed, the spawn still appears active, and the offset of 5 is read
        // as a world position.
        var top = CreationHelper.SpawnLocal<TimeGateController>(prefab, destroyed, new Vector3(5, 0, 0));
        Assert.True(top.gameObject.activeInHierarchy);
        Assert.Equal(5f, top.transform.position.x);
        // A path with nothing under it throws instead of returning null.
        Assert.ThrowsAny<System.Exception>(() => CreationHelper.SpawnLocal("Prefabs/None", anchor.transform));
    }

    [Fact]
    public void GarageAndLockButtonsShowPriceAndLock()
    {
        var price = Text();
        var garage = Scene<GarageButton>(b => { b.priceText = price; b.price = 250; });
        Frames(1);
        // The price text is filled only after the first frame.
        Assert.Equal("250", price.text);
        garage.ShowPrice(false);
        Assert.False(price.gameObject.activeSelf);

        var chain = Obj("Chain");
        var lockButton = Scene<LockButton>(b => { b.priceText = Text(); b.price = 90; b.lockedObject = new[] { chain }; });
        lockButton.SetAvailable(true);
        Assert.False(chain.activeSelf);
        lockButton.SetAvailable(false);
        Assert.True(chain.activeSelf);
        // LockButton fills its price text without waiting for a frame.
        Assert.Equal("90", lockButton.priceText.text);
    }

    [Fact]
    public void HeartBeatsWhileEnabledOnly()
    {
        var heart = Add<HeartBit>();
        // At 0.25 s a frame, the scale is 1.1 after 1.5 s and back at 1 after 2.5 s.
        Frames(6, 0.25f);
        Assert.Equal(1.1f, heart.transform.localScale.x, 3);
        Frames(4, 0.25f);
        Assert.Equal(1f, heart.transform.localScale.x, 3);
        heart.enabled = false;
        // Disabled for 4 s, the heart keeps scale 1.
        Frames(16, 0.25f);
        Assert.Equal(1f, heart.transform.localScale.x, 3);
    }

    [Fact]
    public void HorizontalScalerScalesWidthByScreenRatio()
    {
        var scaler = Add<HorizontalUIScaler>();
        // The 1920 by 1080 screen has a ratio of about 1.7778, and dividing by 1.3333334 gives
        // about 1.3333 for the width.
        Assert.Equal(1920f / 1080f / 1.3333334f, scaler.transform.localScale.x, 4);
        Assert.Equal(1f, scaler.transform.localScale.y);
    }

    [Fact]
    public void InternetIconFollowsConnectivityWhileEnabled()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Add<Connectivity>();
        var icon = Obj("Icon", null, false);
        var watcher = Scene<InternetIcon>(i => i.icon = icon);
        // The icon turns on as soon as the watcher is built with no connection, before any frame.
        Assert.True(icon.activeSelf);
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Frames(1);
        // A carrier data connection counts as reachable, so the icon hides.
        Assert.False(icon.activeSelf);
        watcher.enabled = false;
        Application.internetReachability = NetworkReachability.NotReachable;
        Frames(1);
        // The disabled watcher no longer follows the loss of connection, and the icon stays
        // hidden.
        Assert.False(icon.activeSelf);
    }

    [Fact]
    public void WheelTurns200DegreesASecond()
    {
        var wheel = Obj("Wheel");
        Add<MoveThatWheel>().wheelObject = wheel;
        Frames(2, 0.25f);
        // Two frames of 0.25 s at 200 degrees a second turn the wheel 100 degrees the negative way
        // around z, which reads back as 260.
        Assert.Equal(260f, wheel.transform.localEulerAngles.z, 3);
    }

    static GameObject Offers(bool available, out OfferBox box)
    {
        var shop = Add<ShopManager>();
        var bundles = new FirebaseShopItemParameters();
        if (available)
            bundles.shopItemParameters.Add(new FirebaseShopItemParametersData { bundleID = "starter" });
        shop.InitFirebaseShopBundle(bundles);
        var container = Obj("Container");
        // The container is a private field, filled by name.
        box = Scene<OfferBox>(o => Set(o, "_Container", container));
        return container;
    }

    [Fact]
    public void OfferBoxShowsAndShakesOnlyWithOffers()
    {
        OfferBox box;
        var container = Offers(true, out box);
        Assert.True(container.activeSelf);
        Frames(39);
        // The container stays at rest for 39 frames and is raised by 5 on the fortieth, 5 s into
        // the run.
        Assert.Equal(0f, container.transform.localPosition.y, 3);
        Frames(1);
        Assert.Equal(5f, container.transform.localPosition.y, 3);

        Assert.False(Offers(false, out box).activeSelf);
    }

    [Fact]
    public void OfferBoxShakesOncePerPeriodAfterReenabling()
    {
        OfferBox box;
        var container = Offers(true, out box);
        Frames(8);
        box.gameObject.SetActive(false);
        Frames(8);
        box.gameObject.SetActive(true);
        // Eight frames pass before the box is disabled and eight more while it is off.
        Frames(24);
        Assert.Equal(0f, container.transform.localPosition.y, 3);
        Frames(16);
        // The shake comes 40 frames after re-enabling, the same delay as after the first start,
        // and not 32 frames later as it would if the 8 earlier frames counted.
        Assert.Equal(5f, container.transform.localPosition.y, 3);
    }
}
