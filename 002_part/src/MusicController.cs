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

    public int currentTrack;

    /// <summary>
    /// Music for a screen: the track is kept and played while music is on.
    /// </summary>
    public void ChangeTrack(int track, float fadeTime = 0)
    {
        currentTrack = track;
        if (PlayerPrefsController.isMusic)
        {
            audioSource.Play();
        }
    }

    public void SetAudioSourceVolume(float volume)
    {
        audioSource.volume = volume;
    }
}
