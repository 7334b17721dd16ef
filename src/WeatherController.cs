using UnityEngine;

public class WeatherController : MonoBehaviour
{
    public static WeatherController I;

    public GameObject[] effects;

    void Awake()
    {
        I = this;
    }

    // Effects are on while PlayerPrefs "fxEnabled" is 1, the default.
    public void UpdateFxSettings()
    {
        bool on = PlayerPrefs.GetInt("fxEnabled", 1) == 1;
        foreach (var effect in effects)
            effect.SetActive(on);
    }
}
