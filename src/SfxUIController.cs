using UnityEngine;

/// <summary>
/// Plays the UI's sound effects while sound effects are on.
/// </summary>
public class SfxUIController : MonoBehaviour
{
    public static SfxUIController instance;

    public AudioSource audioSource;
    public AudioClip[] clips;

    void Awake()
    {
        instance = this;
        StationInjector.the.SetObject<SfxUIController>(this);
    }

    public void PlaySound(SfxUI sound)
    {
        if (PlayerPrefsController.isSfx)
        {
            audioSource.PlayOneShot(clips[(int)sound], 1f);
        }
    }
}
