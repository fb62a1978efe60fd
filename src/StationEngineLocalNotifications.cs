using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local notifications scheduled on the device; the device's schedule is kept in a list.
/// </summary>
public class StationEngineLocalNotifications : AbstractStationEngineComponent
{
    public class ScheduledNotification
    {
        public int id;
        public int delay;
        public int interval;
        public string title;
        public string body;
    }

    public List<ScheduledNotification> scheduled = new List<ScheduledNotification>();

    void Awake()
    {
        StationInjector.the.SetObject<StationEngineLocalNotifications>(this);
    }

    void Start()
    {
        SetInitialized();
    }

    /// <summary>
    /// Shows a notification once, after the given seconds.
    /// </summary>
    public void SetNotification(int seconds, string title, string body, int id)
    {
        SetRepeatNotification(seconds, 0, title, body, id);
    }

    /// <summary>
    /// Shows a notification after delay seconds and then every interval seconds (0: once).
    /// </summary>
    public void SetRepeatNotification(int delay, int interval, string title, string body, int id)
    {
        CancelNotification(id);
        scheduled.Add(new ScheduledNotification { id = id, delay = delay, interval = interval, title = title, body = body });
        Debug.Log("Local notification " + id + " in " + delay + " s, every " + interval + " s: " + title);
    }

    public void CancelNotification(int id)
    {
        scheduled.RemoveAll(notification => notification.id == id);
    }
}
