using UnityEngine;

/// <summary>
/// Plays the game's music while music is on.
/// </summary>
public class MusicController : MonoBehaviour
{
    public static MusicController instance;

    public AudioSource audioSource;

    void Awake()
    {
        instance = this;
        StationInjector.the.SetObject<MusicController>(this);
    }

    public void SetAudioSourceVolume(float volume)
    {
        audioSource.volume = volume;
    }
}
