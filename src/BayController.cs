/*
 * Keeps a static flag, readable from any script, that is true while an object tagged Player is
 * inside this trigger; Start clears it because static values outlive scene loads.
 */
using UnityEngine;

public class BayController : MonoBehaviour
{
    public static bool s_InBay = false;

    void Start()
    {
        s_InBay = false;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag.Equals("Player"))
        {
            s_InBay = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag.Equals("Player"))
        {
            s_InBay = false;
        }
    }

}
