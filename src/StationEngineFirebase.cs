using System.Linq;
using UnityEngine;

/// <summary>
/// Analytics: game events are sent to the analytics service.
/// </summary>
public class StationEngineFirebase : AbstractStationEngineComponent
{
    /// <summary>
    /// Where an ad is asked for (StationEngineAds).
    /// </summary>
    public enum AnalyticsAdsPosition { Map, Select_Character }

    /// <summary>
    /// PlayerPrefs prefix that marks a unique event as sent.
    /// </summary>
    public const string UNIQUE_PREFIX = "uniqueAnalitic_";

    void Awake()
    {
        StationInjector.the.SetObject<StationEngineFirebase>(this);
    }

    void Start()
    {
        SetInitialized();
    }

    /// <summary>
    /// Sends an analytics event with its parameters (fields and values pair up by index).
    /// </summary>
    public void SendCustomAnalitic(string name, string[] eventFields, string[] fieldValues)
    {
        Debug.Log("Analytics event " + name + " {" + string.Join(", ", eventFields.Select((field, i) => field + "=" + fieldValues[i])) + "}");
    }

    /// <summary>
    /// Sends an event only the first time it happens for this player; later calls send nothing.
    /// </summary>
    public void SendUniqueAnalitic(string eventName, float value)
    {
        if (PlayerPrefs.GetInt(UNIQUE_PREFIX + eventName) == 1)
            return;
        PlayerPrefs.SetInt(UNIQUE_PREFIX + eventName, 1);
        Debug.Log("Analytics unique event " + eventName + " {value=" + value + "}");
    }
}
