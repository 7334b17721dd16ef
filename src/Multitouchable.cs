/*
 * Base class whose press, drag and release hooks do nothing until overridden; MultiTouchManager
 * calls them and reads canMoveOutside to keep a press alive off the object.
 */
using UnityEngine;

public class Multitouchable : MonoBehaviour {
    public bool canMoveOutside = false;

    public virtual void OnTouchDown(Vector3 touchPos, bool moved = false) { }
    public virtual void OnTouchDrag(Vector3 touchPos) { }
    public virtual void OnTouchUp(bool moved = false) { }
}
