public static class AnalyticsManager
{
    // False while a sign-in dialog is up, so leaving the app then is not reported as an exit.
    public static bool exitEvent = true;
    // Taps that missed the brake buttons during the brake tutorial
    public static int missClicks;

    public static void AddMissClick()
    {
        missClicks++;
    }
}
