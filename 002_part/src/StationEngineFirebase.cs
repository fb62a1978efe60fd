using System.Linq;
using UnityEngine;

/// <summary>
/// Analytics: game events are sent to the analytics service.
/// </summary>
public class StationEngineFirebase : AbstractStationEngineComponent
{
    public enum AnalyticsAdsPosition { Map, Select_Character }

    void Awake()
    {
        StationInjector.the.SetObject<StationEngineFirebase>(this);
    }

    void Start()
    {
        SetInitialized();
    }

    /// <summary>
    /// Sends an event only the first time on this device.
    /// </summary>
    public void SendUniqueAnalitic(string eventName, float value)
    {
        string key = "uniqueAnalitic_" + eventName;
        if (PlayerPrefs.GetInt(key, 0) == 1)
        {
            return;
        }
        PlayerPrefs.SetInt(key, 1);
        SendCustomAnalitic(eventName, new[] { "value" }, new[] { value.ToString(System.Globalization.CultureInfo.InvariantCulture) });
    }

    /// <summary>
    /// Sends an analytics event with its parameters (fields and values pair up by index).
    /// </summary>
    public void SendCustomAnalitic(string name, string[] eventFields, string[] fieldValues)
    {
        Debug.Log("Analytics event " + name + " {" + string.Join(", ", eventFields.Select((field, i) => field + "=" + fieldValues[i])) + "}");
    }
}
