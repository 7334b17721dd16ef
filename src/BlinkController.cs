/*
 * Every totalTime seconds, flips each listed object between active and inactive; subtracting
 * totalTime instead of zeroing keeps the leftover time, so the rhythm does not drift.
 */
using UnityEngine;

public class BlinkController : MonoBehaviour {

    public float totalTime;
    public GameObject[] gameObjects;
    private float time;

    void Update()
    {
        time += Time.deltaTime;
        if (time >= totalTime)
        {
            for (int i = 0; i < gameObjects.Length; i++)
            {
                gameObjects[i].SetActive(!gameObjects[i].activeSelf);
            }
            time -= totalTime;
        }
    }

}
