using System;

/// <summary>
/// Today's daily mission, picked by the day of the week from the daily_quests table.
/// </summary>
public static class DailyQuestsManager
{
    public class DailyQuestMissionInfo
    {
        public string carId;
    }

    public static DailyQuestMissionInfo GetDailyQuestMissionInfo()
    {
        string today = ((int)DateTime.Today.DayOfWeek).ToString();
        var row = InGameTSVManager.Read("daily_quests").Find(r => r[0] == today);
        return row == null ? null : new DailyQuestMissionInfo { carId = row[1] };
    }
}
