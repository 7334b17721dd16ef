/*
 * While special offers are available, shows the offer container and animates it every 4 seconds.
 * Each time it bobs the container up and down once, then rocks it side to side, each motion one
 * sine period long. Motion is relative to the local position cached in Start.
 */
using UnityEngine;
using System.Collections;

public class OfferBox : MonoBehaviour
{
    [SerializeField]
    private GameObject _Container;

    private Vector3 _StartPos;

    void Start()
    {
        // Start runs after the first OnEnable, but the first Shake waits 5 s, so _StartPos is set
        // by then.
        _StartPos = _Container.transform.localPosition;
    }

    void OnEnable()
    {
        if (!ShopControllerNew.SpecialOffersAvailable())
        {
            _Container.SetActive(false);
        }
        else
        {
            _Container.SetActive(true);
            // Shakes every 4 s after a first 5 s wait; OnDisable cancels it, so enables do not stack.
            InvokeRepeating("Shake", 5, 4f);
        }
        
    }

    void OnDisable()
    {
        CancelInvoke("Shake");
    }

    public void Shake()
    {
        // Skips the animation while the object is inactive.
        if (gameObject.activeSelf)
            StartCoroutine(MoveAndShake());
    }

    private IEnumerator MoveAndShake()
    {
        // The rocking starts only after the bob ends.
        yield return StartCoroutine(Move(_Container.transform, 5f, 0.5f));
        StartCoroutine(Shaking(_Container.transform, 3f, 1f));
    }



    private IEnumerator Move(Transform trans, float delta, float time = 1f)
    {
        // Always starts from _StartPos, not the current position, whatever trans is passed.
        var currPos = _StartPos;
        float step = 0f;
        while (step < Mathf.PI * 2)
        {
            // The step covers 2π over time seconds: with time 0.5 and delta 5, the container rises
            // 5, falls to 5 below, and comes back near the start in half a second.
            step += (Mathf.PI * 2 / time) * Time.deltaTime;
            currPos.y = _StartPos.y + Mathf.Sin(step) * delta;
            trans.localPosition = currPos;
            yield return null;
        }
    }

    private IEnumerator Shaking(Transform trans, float angle = 3f, float time = 1f)
    {
        var currentRotation = trans.localRotation;
        // Only z is driven, swinging to plus and minus angle degrees; x and y keep the values read
        // at the start.
        var currentAng = currentRotation.eulerAngles;
        float step = 0f;
        while (step < Mathf.PI * 2)
        {
            step += (Mathf.PI * 2 / time) * Time.deltaTime;
            currentAng.z = Mathf.Sin(step) * angle;
            currentRotation.eulerAngles = currentAng;
            trans.localRotation = currentRotation;
            yield return null;
        }
    }
}
