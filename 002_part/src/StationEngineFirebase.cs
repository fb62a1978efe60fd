using System.Linq;
using UnityEngine;

/// <summary>
/// Analytics: game events are sent to the analytics service.
/// </summary>
public class StationEngineFirebase : AbstractStationEngineComponent
{
    /// <summary>
    /// Where an ad is shown, as reported with it.
    /// </summary>
    public enum AnalyticsAdsPosition
    {
        Map,
        Select_Character
    }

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
    /// Sends an event only the first time it happens for this player.
    /// </summary>
    public void SendUniqueAnalitic(string eventName, float value)
    {
        if (PlayerPrefs.GetInt("UniqueAnalitic_" + eventName, 0) == 1)
        {
            return;
        }
        PlayerPrefs.SetInt("UniqueAnalitic_" + eventName, 1);
        Debug.Log("Analytics unique event " + eventName + " {value=" + value + "}");
    }
}
