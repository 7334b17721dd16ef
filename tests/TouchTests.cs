/*
 * These tests cover MultiTouchManager's handling of touches on Multitouchable buttons, the
 * GameSliderFX effects switch and GameController's time gates. Touches come from GameTest's Touch,
 * Release and Tap, each running one frame, on TouchCamera's pixel-aligned view, with buttons whose
 * 100 by 100 colliders are centred on their positions. Recorder overrides the drag and release
 * callbacks to capture their arguments, leaving each null until its callback runs.
 */
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Touch input through MultiTouchManager, the FX slider, and the race's time gates.
public class TouchTests : GameTest
{
    [Fact]
    public void TouchPressesAndReleasesAButton()
    {
        TouchCamera();
        var popup = Add<GearLockPopup>().gameObject;
        var button = Button<Touchable>(100, 100, popup, "BackToMenu");
        // A Moved phase over the button keeps it pressed. The message is sent only on release,
        // which hides the popup.
        Touch(100, 100);
        Touch(100, 100, TouchPhase.Moved);
        Assert.True(button.isPressed);
        Assert.True(popup.activeSelf);
        Release();
        Assert.False(button.isPressed);
        Assert.False(popup.activeSelf);
    }

    class Recorder : Multitouchable
    {
        public bool? moved;
        public Vector3? dragged;
        public override void OnTouchDrag(Vector3 touchPos) { dragged = touchPos; }
        public override void OnTouchUp(bool moved = false) { this.moved = moved; }
    }

    [Fact]
    public void FingerLeavingTheButtonReleasesItUnlessItMayMoveOutside()
    {
        TouchCamera();
        var button = Button<Touchable>(100, 100);
        Touch(100, 100);
        // (600, 600) lies far outside the collider's 50 to 150 span, so the plain button lets go
        // while the finger is still down.
        Touch(600, 600, TouchPhase.Moved);
        Assert.False(button.isPressed);
        var recorder = Button<Recorder>(300, 100);
        // canMoveOutside keeps the recorder pressed. It receives the drag to x 600 and gets no
        // release until the finger lifts.
        recorder.canMoveOutside = true;
        Touch(300, 100);
        Touch(600, 600, TouchPhase.Moved);
        Assert.Equal(600f, recorder.dragged.Value.x);
        Assert.Null(recorder.moved);
        Release();
        Assert.NotNull(recorder.moved);
    }

    [Fact]
    public void ReleaseCountsAsMovedAfter200Milliseconds()
    {
        TouchCamera();
        var recorder = Button<Recorder>(100, 100);
        // Tap's press and release are two quick frames, so moved is false. Holding for 250
        // milliseconds of real time makes the release count as moved.
        Tap(100, 100);
        Assert.False(recorder.moved);
        Touch(100, 100);
        Thread.Sleep(250);
        Release();
        Assert.True(recorder.moved);
    }

    [Fact]
    public void BrakeTutorialCountsTapsBesideTheBrakes()
    {
        TouchCamera();
        var tutorial = Add<TutorialController>();
        tutorial.brakeTutorialAnalytics = true;
        var brake = Button<Touchable>(100, 100);
        Scene<GameInterface>(g => { g.tutorialController = tutorial; g.brakeButton = brake; g.bigBrakeButton = Button<Touchable>(300, 100); });
        // (700, 700) misses both brake buttons and counts as a miss click while
        // brakeTutorialAnalytics is on. A tap on a brake, or any tap with the flag off, leaves the
        // count at 1.
        Tap(700, 700);
        Assert.Equal(1, AnalyticsManager.missClicks);
        Tap(100, 100);
        Assert.Equal(1, AnalyticsManager.missClicks);
        tutorial.brakeTutorialAnalytics = false;
        Tap(700, 700);
        Assert.Equal(1, AnalyticsManager.missClicks);
    }

    [Fact]
    public void FxSliderFlipsEffectsOnTap()
    {
        var rain = Obj("Rain");
        Scene<WeatherController>(w => w.effects = new[] { rain });
        int mirrored = -1;
        // RefreshFX is replaced to capture the value it is called with, which stays -1 until it is
        // called.
        MirrorRT.RefreshFX = v => mirrored = v;
        var bar = Add<Renderer>();
        bar.transform.position = new Vector3(500, 300, 0);
        // The knob positions expected below are the bar's x of 500 plus or minus half its 200
        // width: 600 with effects on and 400 with them off.
        bar.bounds = new Bounds(Vector3.zero, new Vector3(200, 10, 1));
        TouchCamera();
        var slider = Button<GameSliderFX>(500, 300);
        slider.sliderBar = bar.gameObject;
        slider.sliderButton = Obj("Knob");
        Frames(1);
        Assert.Equal(600f, slider.sliderButton.transform.position.x);
        Tap(500, 300);
        Assert.Equal(0, PlayerPrefs.GetInt("fxEnabled"));
        Assert.Equal(400f, slider.sliderButton.transform.position.x);
        Assert.False(rain.activeSelf);
        Assert.Equal(0, mirrored);
        // After the main menu loads, the next tap turns effects back on and reports 1, but the
        // rain object stays off.
        SceneManager.LoadScene("MainMenu");
        Tap(500, 300);
        Assert.Equal(600f, slider.sliderButton.transform.position.x);
        Assert.False(rain.activeSelf);
        Assert.Equal(1, mirrored);
    }

    [Fact]
    public void RaceSpawnsGatesAheadAddsBonusesAndFinishes()
    {
        var car = Add<PlayerCarControl>();
        car.currentSpeed = 80f;
        // The gate prefab has an inactive child named Plane. It is expected hidden on the first
        // gate and shown once that gate is reused at 1330 and turned 180 degrees.
        var prefab = Engine.Prefab("TimeGate");
        Obj("Plane", prefab, false);
        // The finish is at 1000, with gates at 300 and 600 carrying bonuses of 10 and 5 seconds.
        var game = Race(car, 1000f, new[] { 300f, 600f }, new[] { 10f, 5f });
        game.TimeGate = prefab;
        game.gameTime = 20f;
        var bonus = Text();
        Add<GameInterface>().floatingTimerText = bonus;
        Frames(1);
        var first = game.timeGatesPoolInUse.Peek();
        Assert.Equal(399f, first.transform.position.x, 2);
        Assert.False(first.transform.Find("Plane").gameObject.activeSelf);
        Frames(9);
        Assert.Single(game.timeGatesPoolInUse);
        // By frame 30 the 10 bonus has brought gameTime from 20 to 30 and shown "+10", and the
        // first gate is back in the pool.
        Frames(20);
        Assert.Equal(30f, game.gameTime);
        Assert.Equal("+10", bonus.text);
        Assert.Same(first, game.timeGatesPool.Peek());
        Frames(20);
        Assert.Empty(game.timeGatesPool);
        Assert.Equal(1330f, first.transform.position.x, 2);
        Assert.Equal(180f, first.transform.eulerAngles.y);
        Assert.True(first.transform.Find("Plane").gameObject.activeSelf);
        // Both bonuses give 35. The race is expected to pause on its hundredth frame and not
        // before.
        Frames(49);
        Assert.Equal(35f, game.gameTime);
        Assert.False(game.isPaused);
        Frames(1);
        Assert.True(game.isPaused);
    }
}
