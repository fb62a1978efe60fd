/// <summary>
/// In-app purchases of gems and offers.
/// </summary>
public class StationEngineIAP : AbstractStationEngineComponent
{
    void Awake()
    {
        StationInjector.the.SetObject<StationEngineIAP>(this);
    }

    void Start()
    {
        SetInitialized();
    }
}
