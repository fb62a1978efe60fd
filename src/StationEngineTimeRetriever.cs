using System;

/// <summary>
/// Server time for the game's timestamps, in unix seconds. The time is taken from this device's clock.
/// </summary>
public class StationEngineTimeRetriever : AbstractStationEngineComponent
{
    public double lastTimeStamp;
    public StationSignal onTimeRetrieved = new StationSignal();

    void Awake()
    {
        StationInjector.the.SetObject<StationEngineTimeRetriever>(this);
    }

    void Start()
    {
        RetrieveTime();
        SetInitialized();
        onTimeRetrieved.Dispatch();
    }

    void Update()
    {
        RetrieveTime();
    }

    void RetrieveTime()
    {
        lastTimeStamp = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    public DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTimeStamp).ToLocalTime();
    }
}
