/*
 * Publishes itself as instance in Awake; StopEngine stops the assigned engineSound source.
 */
using UnityEngine;

public class EngineSoundController : MonoBehaviour
{
    public static EngineSoundController instance;

    public AudioSource engineSound;

    void Awake()
    {
        instance = this;
    }

    public void StopEngine()
    {
        engineSound.Stop();
    }
}
