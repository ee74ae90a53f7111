using Game.Audio;
using UnityEngine;

/// <summary>
/// Plays loose clips through the audio manager's pools: sound effects through the general effects
/// pool, unit lines through the unit voice pool, both at the saved effects volume.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public static class SoundEffects
{
    static AudioClip[] swordClips;
    static AudioClip[] soldierSentences;

    public static void PlaySwordSFX(Vector3 pos)
    {
        Intialize();
        AudioSource source = UnitSFXAudio.audioPool.PlayRandomClip(swordClips, pos.x);
        source.volume = 0.5f * AudioManager.sfxVolume;
        source.pitch = Random.Range(0.8f, 1.2f);
    }

    public static void PlaySoldierSetence(Vector3 pos)
    {
        Intialize();
        AudioSource source = UnitVoiceAudio.audioPool.PlayRandomClip(soldierSentences, pos.x);
        source.volume = AudioManager.sfxVolume;
    }

    public static void Intialize()
    {
        AudioManager.Intialize();
        if (swordClips != null)
            return;
        swordClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Soldier/Sword");
        soldierSentences = new AudioClip[]
        {
            Resources.Load<AudioClip>("AudioFiles/ingamenarrator/Narratorsoldieringame1"),
            Resources.Load<AudioClip>("AudioFiles/ingamenarrator/Narratorsoldieringame2"),
            Resources.Load<AudioClip>("AudioFiles/ingamenarrator/Narratorsoldieringame3"),
        };
    }

    /// <summary>
    /// A null clip (a button without a sound) plays nothing.
    /// </summary>
    public static void Play(AudioClip clip, bool playAsSFX, float volume = 1)
    {
        if (clip == null)
            return;
        Intialize();
        AudioSource source = (playAsSFX ? OtherSFX.audioPool : UnitVoiceAudio.audioPool).PlayClip(clip, 0);
        source.volume = volume * AudioManager.sfxVolume;
    }
}
