/*
 * Static helpers that format a millisecond count as hours, minutes and seconds. They also measure
 * the seconds between a Unix timestamp saved in PlayerPrefs and the time retriever's last
 * timestamp.
 */
using UnityEngine;
using System;

public class StationTimeUtils
{
    public static string GetFormattedTimeAsClock(float timeInMiliseconds)
    {
        return GetFormattedTimeCustom(timeInMiliseconds, "{0:D2}:{1:D2}:{2:D2}");
    }

    public static string GetFormattedTimeCustom(float timeInMiliseconds, string customFormat)
    {
        TimeSpan timeSpan = TimeSpan.FromMilliseconds(timeInMiliseconds);
        // Days are dropped: 90,000,000 ms (25 hours) formats as 01:00:00.
        return string.Format(customFormat, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
    }

    public static int GetTimestampDiferenceSeconds(string savedTimeStampKey)
    {
        StationEngineTimeRetriever timeRetriever = StationInjector.the.InjectInstance<StationEngineTimeRetriever>();

        // Returns 0 when the retriever is missing or not yet initialized.
        if (timeRetriever != null && timeRetriever.status == AbstractStationEngineComponent.ComponentStatus.INITIALIZED)
        {
            // A missing key gives an empty string, which double.Parse rejects with an exception.
            DateTime savedTimeStamp = timeRetriever.UnixTimeStampToDateTime(double.Parse(PlayerPrefs.GetString(savedTimeStampKey)));

            TimeSpan timestampDiference = timeRetriever.UnixTimeStampToDateTime(timeRetriever.lastTimeStamp) - savedTimeStamp;

            // Rounds up, so 2.1 seconds gives 3.
            return Mathf.CeilToInt((float)timestampDiference.TotalSeconds);
        }

        return 0;
    }
}
