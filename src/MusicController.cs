using UnityEngine;

/// <summary>
/// Plays the game's music while music is on.
/// </summary>
public class MusicController : MonoBehaviour
{
    public static MusicController instance;

    public AudioSource audioSource;
    public AudioClip[] tracks = new AudioClip[0];
    public float defaultVolume = 1f;
    public int currentTrack;

    void Awake()
    {
        instance = this;
        StationInjector.the.SetObject<MusicController>(this);
    }

    /// <summary>
    /// Plays another track (an index of tracks) at the given volume; a volume of 0 or less keeps the
    /// default volume.
    /// </summary>
    public void ChangeTrack(int track, float volume = 0)
    {
        currentTrack = track;
        audioSource.clip = track < tracks.Length ? tracks[track] : null;
        audioSource.volume = (volume > 0 ? volume : defaultVolume) * AudioPrefsController.volumeMaster;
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
