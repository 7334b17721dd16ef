/*
 * Publishes itself as instance in Awake; each method plays or stops one assigned AudioSource.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource hornSound;
    public AudioSource crashSound;
    public AudioSource crashLandingSound;

    void Awake()
    {
        instance = this;
    }

    public void StopHornSound()
    {
        // The fields may share one source, in which case this also stops the crash sounds.
        hornSound.Stop();
    }

    public void PlayCrashSound()
    {
        crashSound.Play();
    }

    public void PlayCrashLandingSound()
    {
        crashLandingSound.Play();
    }
}
