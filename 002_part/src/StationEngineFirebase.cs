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
}
