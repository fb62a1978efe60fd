using System;
using UnityEngine;

/// <summary>
/// A timer set up by a StationTimerConfiguration: it counts up to, or down from, configuration.time,
/// fires onFinish when it gets there and, with loop, starts again. A StationTimeManager ticks it.
/// </summary>
[Serializable]
public class StationTimer
{
    public StationTimerConfiguration configuration;
    public float currentValue;
    public bool finished;

    [NonSerialized]
    public StationSignal onFinish = new StationSignal();

    public void Restart()
    {
        currentValue = configuration.countdown ? configuration.time : 0;
        finished = false;
    }

    public void Tick(float deltaTime)
    {
        if (finished && configuration.stopOnFinish)
        {
            return;
        }

        currentValue += configuration.countdown ? -deltaTime : deltaTime;

        bool reachedEnd = configuration.countdown ? currentValue <= 0 : currentValue >= configuration.time;
        if (configuration.clamped)
        {
            currentValue = Mathf.Clamp(currentValue, 0, configuration.time);
        }

        if (reachedEnd && !finished)
        {
            finished = true;
            onFinish.Dispatch();

            if (configuration.loop)
            {
                Restart();
            }
        }
    }
}
