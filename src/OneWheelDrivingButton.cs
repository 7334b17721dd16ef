/*
 * While held, sets the static IsOnOneWheel flag, which every instance shares; the base calls keep
 * isPressed and the release message.
 */
using UnityEngine;

public class OneWheelDrivingButton : Touchable
{
    // True while the button is held.
    public static bool IsOnOneWheel;

    public override void OnTouchDown(Vector3 touchPos, bool moved = false)
    {
        base.OnTouchDown(touchPos, moved);
        IsOnOneWheel = true;
    }

    public override void OnTouchUp(bool moved = false)
    {
        base.OnTouchUp(moved);
        IsOnOneWheel = false;
    }
}
