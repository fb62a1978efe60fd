using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local notifications scheduled on the device.
/// </summary>
public class StationEngineLocalNotifications : AbstractStationEngineComponent
{
    public class Notification
    {
        public int id;
        public DateTime fireTime;
        public string title;
        public string text;
    }

    /// <summary>What the device has scheduled.</summary>
    public List<Notification> scheduled = new List<Notification>();

    void Awake()
    {
        StationInjector.the.SetObject<StationEngineLocalNotifications>(this);
    }

    void Start()
    {
        SetInitialized();
    }

    /// <summary>
    /// Schedules a notification seconds from now; one with the same id is replaced.
    /// </summary>
    public void SetNotification(int seconds, string title, string text, int id)
    {
        scheduled.RemoveAll(n => n.id == id);
        scheduled.Add(new Notification { id = id, fireTime = DateTime.Now.AddSeconds(seconds), title = title, text = text });
        Debug.Log("Notification " + id + " in " + seconds + " s: " + title);
    }
}
