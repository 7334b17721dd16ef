using UnityEngine;

/// <summary>
/// A button: pressed while touched, and on release it sends its message to its target object.
/// </summary>
public class Touchable : Multitouchable
{
    public GameObject target;
    public string message;
    [System.NonSerialized]
    public bool isPressed;

    public override void OnTouchDown(Vector3 touchPos, bool moved = false)
    {
        isPressed = true;
    }

    public override void OnTouchUp(bool moved = false)
    {
        isPressed = false;
        OnTouchUp();
    }

    public virtual void OnTouchUp()
    {
        if (target != null && !string.IsNullOrEmpty(message))
            target.SendMessage(message);
    }
}
