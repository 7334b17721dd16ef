/*
 * Spins wheelObject about its local z axis at 200 degrees per second.
 */
using UnityEngine;

public class MoveThatWheel : MonoBehaviour {

    public GameObject wheelObject;
    private float speed = 200f;
	
	// Update is called once per frame
	void Update ()
    {
        Vector3 rot = wheelObject.transform.localEulerAngles;
        // Scaled by frame time, so at 50 fps each frame turns the wheel 4 degrees.
        rot.z -= speed * Time.deltaTime;
        wheelObject.transform.localEulerAngles = rot;
	}
}
