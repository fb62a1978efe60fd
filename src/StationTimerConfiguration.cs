/*
 * Asset that stores timer settings: a duration plus flags for looping, counting down, clamping and
 * stopping on finish.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StationTimer", menuName = "Game/Time/StationTimerConfiguration")]
public class StationTimerConfiguration : ScriptableObject
{
    public float time = 0;

    public bool loop = false;
    public bool countdown = false;
    public bool clamped = true;
    public bool stopOnFinish = true;
}
