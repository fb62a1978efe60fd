/*
 * Debug commands that read the status of the injected local notification engine and schedule test
 * notifications through it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DebugNotificationsCommand", menuName = "Debug/Commands/DebugNotificationsCommand",
    order = 100)]
public class DebugNotificationsCommand : AbstractCommanderHolder
{
    StationEngineLocalNotifications stationEngineLocalNotifications;
    public override void Init()
    {
        // The engine arrives through SetNotificationEngine, either at once or later, and the
        // commands below assume it has been set.
        StationInjector.the.TryOrDelegateInjection<StationEngineLocalNotifications>(SetNotificationEngine);
    }

    void SetNotificationEngine(object engine)
    {
        stationEngineLocalNotifications = (StationEngineLocalNotifications) engine;
    }
    
    public void CMD_CheckNotificationStatus()
    {
        Debug.Log("Notification Status: " + stationEngineLocalNotifications.status);
    }

    public void CMD_TestNotification1Second()
    {
        stationEngineLocalNotifications.SetNotification(1, "Test Notification", "This took 1 second", 0);
    }
    
    public void CMD_TestNotificationXSecond(int seconds)
    {
        // The message text repeats the same seconds value that is passed as the first argument.
        stationEngineLocalNotifications.SetNotification(seconds, "Test Notification", "This took "+ seconds + " second", 0);
    }
}
