using System;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public static TimeManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Time left until the weekly leaderboards reset, on Monday at midnight UTC.
    /// </summary>
    public TimeSpan TimeToReset
    {
        get
        {
            var now = DateTime.UtcNow;
            int days = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
            return now.Date.AddDays(days == 0 ? 7 : days) - now;
        }
    }
}
