using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ticks the game's StationTimers in real time; onTimeSave fires when the app goes to the background
/// or quits, so their owners can save and schedule what depends on them. Each timer's end time (Unix
/// seconds) is saved then under its configuration's name, and a timer added later takes up what is left.
/// </summary>
public class StationTimeManager : AbstractStationEngineComponent
{
    public StationSignal onTimeManagerStart = new StationSignal();
    public StationSignal onTimeSave = new StationSignal();

    List<StationTimer> timers = new List<StationTimer>();

    void Awake()
    {
        StationInjector.the.SetObject<StationTimeManager>(this);
        onTimeSave.AddCallback(SaveTimers);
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
            string key = timer.configuration.name;
            if (PlayerPrefs.HasKey(key))
            {
                float left = Mathf.Max(0, long.Parse(PlayerPrefs.GetString(key)) - TimeManager.CurrentUnix());
                timer.currentValue = timer.configuration.countdown ? left : timer.configuration.time - left;
            }
            timers.Add(timer);
        }
    }

    void SaveTimers()
    {
        foreach (StationTimer timer in timers)
        {
            float left = timer.configuration.countdown ? timer.currentValue : timer.configuration.time - timer.currentValue;
            PlayerPrefs.SetString(timer.configuration.name, (TimeManager.CurrentUnix() + (long)left).ToString());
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
