/*
 * Drives a chase camera that StartCamera parents under the player's camera holder, using per-car
 * tuning. Per-frame callers then feed Accelerate and Turn, which set local offsets, roll and shake
 * ranges on the shared ShakeCam. Stand runs the Standing coroutine, which eases the local position
 * between cameraDeltaStarting and cameraDelta; currentEvaluation carries progress between runs.
 * Crash plays an animation clip named after a CrashDirection value and schedules a landing sound.
 * StartCamera must run before Accelerate can scale the shake, and before Crash, which sets the
 * shake type.
 */
using UnityEngine;
using System.Collections;

public class CarCamera : MonoBehaviour
{
    [System.NonSerialized]
    public Transform targetTrans;
    [SerializeField]
    private Animation _Animation;
    public AnimationCurve curve;

    [SerializeField]
    private AnimationCurve _TurnRotation;
    public Vector3 cameraDelta;
    public Vector3 cameraDeltaStarting;
    public Vector3 cameraRotationStarting;
    private float _MaxAngle = 5;
    private float _CameraTurnMovement = 0.1f;
    private float _CameraAccelerationMovement = 0.1f;
    private float _CameraBrakingMovement = 0.1f;
    private float currentEvaluation;
    [System.NonSerialized]
    public float speed = 0.2f;
    private ShakeCam shakeCam;
    [SerializeField, Range(1, 20)]
    private float _MaxShakeRotation = 5;
    [SerializeField, Range(0, 5)]
    private float _MaxShakePosition = 0.15f;
    [SerializeField]
    private float _CrashLAndingDelay = 1.35f;
    /// <summary>
    /// The member names double as clip names through ToString in Crash, so renaming a member breaks
    /// the lookup of its animation.
    /// </summary>
    public enum CrashDirection { Crash_Right, Crash_Left }

    private bool standing;

    private GameObject _PoliceLights;

    void Awake()
    {
        _PoliceLights = transform.Find("PoliceLightFlares").gameObject;
    }

    void Start()
    {
        // With the daily update switch on in a daily race, the police lights show only when the
        // daily quest's car id is "Police"; otherwise they show in every daily race and in no
        // other mode.
        if (FirebaseRemoteConfig.killswitch.dailyUpdate && Global.playModeType == Global.PlayModeType.daily_race)
        {
            _PoliceLights.SetActive((DailyQuestsManager.GetDailyQuestMissionInfo().carId == "Police"));
        }
        else
        {
            _PoliceLights.SetActive(Global.playModeType == Global.PlayModeType.daily_race);
        }
        if (CurveWorldManager.Instance != null)
        {
            CurveWorldManager.Instance.SetPivotPoint(transform);
        }
    }

    /// <summary>
    /// Sets start camera postion for first frame
    /// </summary>
    public void SetStartValues()
    {
        if (targetTrans != null)
        {
            // Uses the z component of cameraDeltaStarting as the pitch angle and places the camera
            // at world z 0, offset in x and y from the target. Nothing happens until targetTrans
            // is assigned.
            gameObject.transform.eulerAngles = new Vector3(cameraDeltaStarting.z, 90, 0);
            transform.position = new Vector3(targetTrans.position.x + cameraDeltaStarting.x, targetTrans.position.y + cameraDeltaStarting.y, 0);
        }
    }

    /// <summary>
    /// Sets start postion of the camera and set values for moving option and shake values
    /// </summary>
    public void StartCamera()
    {
        shakeCam = GameController.instance.playerObj.cameraHolder.GetComponent<ShakeCam>();

        // The per-car values replace the field initialiser defaults, for example the _MaxAngle of
        // 5.
        _MaxAngle = InGameTSVManager.instance.CameraMaxAngle(PlayerCarControl.carID);
        _CameraTurnMovement = InGameTSVManager.instance.CameraTurnMove(PlayerCarControl.carID);
        _CameraAccelerationMovement = InGameTSVManager.instance.CameraAccelerationMove(PlayerCarControl.carID);
        _CameraBrakingMovement = InGameTSVManager.instance.CameraBrakingMove(PlayerCarControl.carID);
        
        // Rotation shake starts at one on each axis and position shake at zero, until Accelerate
        // rescales both by speed.
        shakeCam.rotationShakeRange = Vector3.one;
        shakeCam.positionShakeRange = Vector3.zero;
        // After parenting, cameraDeltaStarting is a local offset from the holder, whereas
        // SetStartValues treats it as a world offset from targetTrans.
        transform.SetParent(GameController.instance.playerObj.cameraHolder);
        transform.localPosition = cameraDeltaStarting;
        transform.localEulerAngles = cameraRotationStarting;
        shakeCam.type = ShakeCam.NoiseType.Dual;
    }
    
    /// <summary>
    /// Stands/Lower camera over the car
    /// </summary>
    /// <param name="stand"> Is camera standing</param>
    public void Stand(bool stand)
    {
        // A repeat call with the current state is ignored, so a running Standing coroutine is not
        // restarted.
        if (stand == standing)
            return;

        // Stops any earlier Standing run, and every other coroutine on this component.
        // currentEvaluation is kept, so reversing halfway continues from the current point.
        StopAllCoroutines();
        StartCoroutine("Standing", stand);
        standing = stand;
    }

    /// <summary>
    /// Simulates acceleration effect
    /// </summary>
    public void Accelerate(float acceleration)
    {
        if (OneWheelDrivingButton.IsOnOneWheel)
            return;

        Vector3 _Vector = transform.localPosition;
        // The offset is set, not accumulated. For example, an acceleration of 0.5 with a factor of
        // 0.1 gives z 0.05, and -1 with a braking factor of 0.1 gives -0.1. Zero takes the braking
        // branch and yields 0.
        _Vector.z = acceleration * (acceleration > 0 ? _CameraAccelerationMovement : _CameraBrakingMovement);
        transform.localPosition = _Vector;

        // Shake scaling waits until StartCamera has assigned shakeCam.
        if (shakeCam == null)
            return;

        // Shake grows linearly with speed. For example, a SpeedRatio of 0.5 with _MaxShakeRotation
        // 5 gives 2.5 on every axis.
        float _Shake = GameController.instance.playerObj.SpeedRatio * _MaxShakeRotation;
        shakeCam.rotationShakeRange = new Vector3(_Shake, _Shake, _Shake);

        _Shake = GameController.instance.playerObj.SpeedRatio * _MaxShakePosition;
        shakeCam.positionShakeRange = new Vector3(_Shake, _Shake, _Shake);
    }

    /// <summary>
    /// Simulates turning car effect
    /// </summary>
    public void Turn(float turn)
    {
        var _Vector = transform.localEulerAngles;
        // The roll limit is scaled by the curve at the current speed ratio. For example, _MaxAngle
        // 5 and a curve value of 0.4 give 2 degrees, and a turn of -1 sets z to -2, which Unity
        // stores as 358.
        var _MaxAngleByVelocity = _MaxAngle * _TurnRotation.Evaluate(GameController.instance.playerObj.SpeedRatio);
        _Vector.z = turn * _MaxAngleByVelocity;
        transform.localEulerAngles = _Vector;

        // On one wheel the roll is still applied, but the sideways shift is skipped, matching
        // Accelerate, which skips everything in that state.
        if (OneWheelDrivingButton.IsOnOneWheel)
        {
            return;
        }

        Vector3 _Vector2 = transform.localPosition;
        _Vector2.x = turn * _CameraTurnMovement;
        transform.localPosition = _Vector2;
    }

    /// <summary>
    /// Play camera animation of the crash
    /// </summary>
    public void Crash(CrashDirection direction = CrashDirection.Crash_Right)
    {
        // While any clip is playing, further crashes are ignored, so the sounds and the landing
        // Invoke are not doubled.
        if (_Animation.isPlaying)
            return;

        SoundManager.instance.StopHornSound();
        SoundManager.instance.PlayCrashSound();
        EngineSoundController.instance.StopEngine();
        // Shake noise is switched off before the crash clip starts; this needs shakeCam from
        // StartCamera.
        shakeCam.type = ShakeCam.NoiseType.None;
        _Animation.Play(direction.ToString());

        // The landing sound follows after _CrashLAndingDelay seconds, 1.35 by default.
        Invoke("PlayCrashLandingSound", _CrashLAndingDelay);
    }

    /// <summary>
    /// Plays crash landing sound with delay equal to _CrashLAndingDelay
    /// </summary>
    void PlayCrashLandingSound()
    {
        SoundManager.instance.PlayCrashLandingSound();
    }

    /// <summary>
    /// Stops current animation
    /// </summary>
    public void StopAnimation()
    {
        _Animation.Stop();
    }

    /// <summary>
    /// Moves camera up or down by chossen value in a period of 1,5s
    /// </summary>
    IEnumerator Standing(bool stand)
    {
        while (true)
        {
            // Waits a frame before each step, and paused frames do not advance progress.
            yield return null;
            if (GameController.instance.isPaused)
                continue;

            if (stand)
            {
                currentEvaluation += Time.deltaTime / 1.5f;
            }
            else
            {
                // Lowering runs slightly faster than standing: the full range takes about 1.333
                // seconds instead of 1.5.
                currentEvaluation -= Time.deltaTime / 1.333f;
            }
            // The loop exits as soon as progress leaves 0 to 1, before it is applied, so the last
            // position set is from the previous frame.
            if (currentEvaluation > 1.0f || currentEvaluation < 0f)
                break;

            float current = curve.Evaluate(currentEvaluation);
            // A curve value of 0 gives cameraDeltaStarting and 1 gives cameraDelta. Vector3.Lerp
            // clamps its factor, so any overshoot in the curve is cut off.
            transform.localPosition = Vector3.Lerp(cameraDeltaStarting, cameraDelta, current);
        }
        // Clamping lets the next run start exactly from 0 or 1 instead of from the overshoot.
        currentEvaluation = Mathf.Clamp01(currentEvaluation);
    }
}
