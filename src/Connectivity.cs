/*
 * Polls internet reachability every frame and raises networkStateChange only when it differs from
 * the last state seen.
 */
using System;
using UnityEngine;

public class Connectivity : MonoBehaviour
{
    public static Connectivity Instance;
    // Raised from Update when the connection comes or goes.
    public static event Action<bool> networkStateChange;

    private bool connected;

    void Awake()
    {
        Instance = this;
        // Seeding the state here keeps the first Update from raising a change that did not happen.
        connected = IsInternetConnected();
    }

    void Update()
    {
        bool now = IsInternetConnected();
        if (now != connected)
        {
            connected = now;
            if (networkStateChange != null)
                networkStateChange(now);
        }
    }

    public bool IsInternetConnected()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
