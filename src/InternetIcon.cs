using UnityEngine;

public class InternetIcon : MonoBehaviour {
    public GameObject icon;


    void OnEnable()
    {
        // Icon state is set at once on enable, since no network event may come until the
        // connection changes.
        NewtorkStateChange(Connectivity.Instance.IsInternetConnected());
        Connectivity.networkStateChange += NewtorkStateChange;
    }

    void OnDisable()
    {
        // Unsubscribing keeps the static event from calling a disabled or destroyed icon.
        Connectivity.networkStateChange -= NewtorkStateChange;
    }

    public void NewtorkStateChange(bool result)
    {
        icon.SetActive(!result);
    }
}
