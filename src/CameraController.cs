/*
 * Shows one camera at a time, switching after each camera's duration in Time through Invoke. If
 * Cameras and Time differ in length, Start does nothing. After the last camera, the first one is
 * shown again and no further switch is scheduled.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public Camera[] Cameras;
    public float[] Time;
    private float[] RealTime;
    public int index;

    void Start()
    {
        if (Cameras.Length == Time.Length)
        {
            RealTime = new float[Time.Length];
            for(int i = 0; i < Time.Length; i++)
            {
                // Each camera's own duration is the delay before the next switch.
                RealTime[i] = Time[i];
                // Only the first camera stays active at start, so exactly one view is live before
                // the first switch.
                if (i > 0)
                    Cameras[i].gameObject.SetActive(false);
            }
            Invoke("SwitchCamera", RealTime[0]);
        }
        
    }

    void SwitchCamera()
    {
        Cameras[index].gameObject.SetActive(false);
        index++;
        if (index == Cameras.Length)
        {
            index = 0;
            Cameras[index].gameObject.SetActive(true);
        }
        else
        {
            Cameras[index].gameObject.SetActive(true);
            if(index < Cameras.Length)
                Invoke("SwitchCamera", RealTime[index]);
        }
    }

}
