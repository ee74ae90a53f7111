using UnityEngine;

/// <summary>
/// Static class whose methods have no body, so calls to it play nothing.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public static class SoundEffects
{
    public static void PlaySwordSFX(Vector3 pos)
    {
    }

    public static void PlaySoldierSetence(Vector3 pos)
    {
    }

    public static void Intialize()
    {
    }

    public static void Play(AudioClip clip, bool playAsSFX, float volume = 1)
    {
    }
}
