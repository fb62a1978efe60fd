using System.Linq;
using UnityEngine;

/// <summary>
/// Analytics: game events are sent to the analytics service.
/// </summary>
public class StationEngineFirebase : AbstractStationEngineComponent
{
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
    /// Sends an event only the first time this player reaches it (kept in PlayerPrefs).
    /// </summary>
    public void SendUniqueAnalitic(string eventName, float value)
    {
        string key = "uniqueAnalytic_" + eventName;
        if (PlayerPrefs.GetInt(key, 0) == 0)
        {
            PlayerPrefs.SetInt(key, 1);
            Debug.Log("Analytics unique event " + eventName + " = " + value);
        }
    }
}
