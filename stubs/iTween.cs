// Small working replacement for iTween: MoveBy and PunchScale, run on the engine's frames by a
// component that removes itself when the tween ends.
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 _Start;
    private Vector3 _Amount;
    private float _Time;
    private float _Elapsed;
    private bool _Punch;

    // Moves the object's local position by amount over time seconds.
    public static void MoveBy(GameObject target, Vector3 amount, float time)
    {
        Add(target, target.transform.localPosition, amount, time, false);
    }

    // Swells the scale by amount, then settles back to the original scale by time.
    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Add(target, target.transform.localScale, amount, time, true);
    }

    static void Add(GameObject target, Vector3 start, Vector3 amount, float time, bool punch)
    {
        var tween = target.AddComponent<iTween>();
        tween._Start = start;
        tween._Amount = amount;
        tween._Time = time;
        tween._Punch = punch;
    }

    void Update()
    {
        _Elapsed += Time.deltaTime;
        float p = _Time <= 0f ? 1f : Mathf.Clamp01(_Elapsed / _Time);
        if (_Punch)
            transform.localScale = _Start + _Amount * Mathf.Sin(Mathf.PI * p);
        else
            transform.localPosition = _Start + _Amount * p;
        if (p >= 1f)
            Destroy(this);
    }
}
