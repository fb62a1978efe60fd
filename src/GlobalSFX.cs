using UnityEngine;

/// <summary>
/// Plays one-shot sounds at a point of the scene, for objects that may be gone before their sound ends.
/// </summary>
public class GlobalSFX : MonoBehaviour
{
    public AudioSource audioSource;

    void Awake()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        StationInjector.the.SetObject<GlobalSFX>(this);
    }

    public void PlaySoundClip(AudioClip clip, Vector3 position, float volume)
    {
        transform.position = position;
        audioSource.PlayOneShot(clip, volume);
    }

    void OnDestroy()
    {
        StationInjector.the.RemoveObject<GlobalSFX>();
    }
}
