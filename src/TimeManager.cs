/*
 * Static time helpers: the current local time and a yyyy-MM-dd date string, Unix seconds taken
 * either from UnbiasedTime.Instance.Now or from a given DateTime, and a colon-separated duration
 * formatter. The second-based constants drive the formatter's breakdown from days down to seconds.
 */
using System;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public static DateTime Epoch;
    public const int DAY = 86400;
    public const int HOUR = 3600;
    public const int MINUTE = 60;
    public const int SECOND = 1;


    /// <summary>
    /// Kind is Unspecified, but Subtract ignores Kind, so this acts as midnight UTC 1970.
    /// </summary>
    static TimeManager() { Epoch = new DateTime(1970, 1, 1, 0, 0, 0); }

    public static DateTime GetLocalTime()
    {
        return DateTime.Now;
    }

    public static string GetLocalTimeFormat()
    {
        return DateTime.Now.ToString("yyyy-MM-dd");
    }


    public static long CurrentUnix()
    {
        TimeSpan span;

        // The clock source here is UnbiasedTime.Instance, unlike GetLocalTime, which reads
        // DateTime.Now directly; it is converted to UTC before measuring from Epoch.
        DateTime time = UnbiasedTime.Instance.Now;

        time = time.ToUniversalTime();
        span = time.Subtract(Epoch);
        // Whole seconds only; fractions are dropped, so 1.9 s after the epoch gives 1.
        return Convert.ToInt64(((long)span.Days * 24 * 60 * 60) + (span.Hours * 60 * 60) + (span.Minutes * 60) + span.Seconds);
    }
    public static long toTimeUnix(DateTime dateTime)
    {
        TimeSpan span;

        span = dateTime.ToUniversalTime().Subtract(Epoch);
        // ToUniversalTime treats a DateTime of Unspecified kind as local. Days is widened to long
        // so that days times 86400 cannot overflow int before the parts are summed.
        return Convert.ToInt64(((long)span.Days * 24 * 60 * 60) + (span.Hours * 60 * 60) + (span.Minutes * 60) + span.Seconds);
    }

    /// <summary>
    /// Minutes and seconds are always shown, hours only from 3600 up, days unpadded: 59 gives
    /// "00:59", 3600 gives "01:00:00", 90061 gives "1:01:01:01".
    /// </summary>
    public static string SecondsAsFormat(int timeInSeconds)
    {
        string result = "";
        if (timeInSeconds >= DAY)
        {
            int days = timeInSeconds / DAY;
            result += $"{ days}:";
            // Each stage subtracts what it printed, so the next stage sees only the remainder; for
            // example, 90061 leaves 3661 for the hours stage.
            timeInSeconds -= days * DAY;
        }

        if (timeInSeconds >= HOUR)
        {
            int hours = timeInSeconds / HOUR;
            if (hours < 10)
            {
                result += $"0{ hours}:";
            }
            else
            {
                result += $"{ hours}:";
            }

            timeInSeconds -= hours * HOUR;
        }

        if (timeInSeconds >= MINUTE)
        {
            int minutes = timeInSeconds / MINUTE;

            if (minutes < 10)
            {
                result += $"0{ minutes}:";
            }
            else
            {
                result += $"{ minutes}:";
            }
            timeInSeconds -= minutes * MINUTE;
        }
        else
        {
            // This branch runs whenever less than a minute remains, including when minutes are
            // zero: 3600 becomes "01:", then "00:", then "00".
            result += "00:";
        }

        if (timeInSeconds >= 0)
        {
            // Seconds below ten get a leading zero, so 5 prints "05".
            if (timeInSeconds < 10)
            {
                result += $"0{ timeInSeconds / SECOND}";

            }
            else
            {
                result += $"{ timeInSeconds / SECOND}";
            }

        }
        else
        {
            result += "00:";
        }

        return result;
    }
}
