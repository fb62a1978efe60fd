using System.Collections.Generic;

/// <summary>
/// Ticks the game's StationTimers in real time; onTimeSave fires when the app goes to the background
/// or quits, so their owners can save and schedule what depends on them.
/// </summary>
public class StationTimeManager : AbstractStationEngineComponent
{
    public StationSignal onTimeManagerStart = new StationSignal();
    public StationSignal onTimeSave = new StationSignal();

    List<StationTimer> timers = new List<StationTimer>();

    void Awake()
    {
        StationInjector.the.SetObject<StationTimeManager>(this);
    }

    void Start()
    {
        SetInitialized();
        onTimeManagerStart.Dispatch();
    }

    void Update()
    {
        foreach (StationTimer timer in timers.ToArray())
        {
            timer.Tick(UnityEngine.Time.unscaledDeltaTime);
        }
    }

    public void AddExistingTimer(StationTimer timer)
    {
        if (!timers.Contains(timer))
        {
            timers.Add(timer);
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            onTimeSave.Dispatch();
        }
    }

    void OnApplicationQuit()
    {
        onTimeSave.Dispatch();
    }
}
