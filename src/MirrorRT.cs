using System;

public static class MirrorRT
{
    // Called with the new "fxEnabled" value when the effects setting changes.
    public static Action<int> RefreshFX;
}
