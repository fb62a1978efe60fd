using UnityEngine;

/// <summary>
/// A set of sound clips of which one is picked at random each time, with a volume of its own.
/// </summary>
[CreateAssetMenu(fileName = "SoundPool", menuName = "Game/Audio/Sound Pool")]
public class SoundPool : ScriptableObject
{
    public AudioClip[] sounds = new AudioClip[0];
    public float volumeModifier = 1f;

    public AudioClip GetRandomSound()
    {
        if (sounds.Length == 0)
        {
            return null;
        }
        return sounds[Random.Range(0, sounds.Length)];
    }

    public void PlayRandomSound(AudioSource sound, float baseVolume)
    {
        sound.clip = GetRandomSound();
        sound.volume = baseVolume * volumeModifier;
        sound.Play();
    }
}
