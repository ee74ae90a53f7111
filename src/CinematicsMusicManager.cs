using UnityEngine;

/// <summary>
/// Plays the cinematic music from the CinematicMusicManager prefab while background music is
/// faded out; the prefab's own volume is scaled by the music volume setting.
/// </summary>
public class CinematicsMusicManager : MonoBehaviour
{
    public static CinematicsMusicManager instance;

    AudioSource audioSource;
    float baseVolume;

    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
        baseVolume = audioSource.volume;
    }

    public static void StartCinematicMusic()
    {
        if (!instance)
        {
            Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCinematicMusicManager();
        }
        instance.audioSource.volume = instance.baseVolume * Game.Audio.AudioManager.musicVolume;
        instance.audioSource.Play();
    }

    public static void StopCinematicMusic()
    {
        if (instance)
        {
            instance.audioSource.Stop();
        }
    }
}
