/*
 * Shows icon only while offline, kept current through Connectivity.networkStateChange between
 * enable and disable.
 */
using UnityEngine;

public class InternetIcon : MonoBehaviour {
    public GameObject icon;


    void OnEnable()
    {
        // Applied once before subscribing, so the icon is right from the first frame.
        NetworkStateChange(Connectivity.Instance.IsInternetConnected());
        Connectivity.networkStateChange += NetworkStateChange;
    }

    void OnDisable()
    {
        Connectivity.networkStateChange -= NetworkStateChange;
    }

    public void NetworkStateChange(bool result)
    {
        icon.SetActive(!result);
    }
}
