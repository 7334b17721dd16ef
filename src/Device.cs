using UnityEngine;

public static class Device
{
    // The screen's width over its height
    public static float UIRange
    {
        get { return (float)Screen.width / Screen.height; }
    }
}
