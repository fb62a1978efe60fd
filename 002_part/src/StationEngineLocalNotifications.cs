/// <summary>
/// Local notifications scheduled on the device.
/// </summary>
public class StationEngineLocalNotifications : AbstractStationEngineComponent
{
    void Awake()
    {
        StationInjector.the.SetObject<StationEngineLocalNotifications>(this);
    }

    void Start()
    {
        SetInitialized();
    }
}
