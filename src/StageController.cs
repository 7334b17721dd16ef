public static class StageController
{
    // The stage being played
    public static int s_currentStageID;
}
