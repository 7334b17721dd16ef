using System;
using UnityEngine;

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
        var lines = Resources.Load<TextAsset>("daily_quests").text.Split('\n');
        string today = ((int)DateTime.Today.DayOfWeek).ToString();
        foreach (var line in lines)
        {
            var row = line.TrimEnd('\r').Split('\t');
            if (row[0] == today)
                return new DailyQuestMissionInfo { carId = row[1] };
        }
        return null;
    }
}
