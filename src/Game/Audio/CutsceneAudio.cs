/*
 * Plays cutscene clips at x 0 through a one-source pool with a range far beyond the unit pools'.
 * Each clip is scaled by AudioManager.sfxVolume and an optional per-call volume, and Intialize
 * must run before any play or Update.
 */
using UnityEngine;

namespace Game.Audio
{
    public static class CutsceneAudio
    {
        public const float baseVolume = 1;
        public const float baseRange = 500000;
        public static AudioPool audioPool;

        public static void PlayAudioClip(AudioClip audioClip, float volume = 1)
        {
            var source = audioPool.PlayClip(audioClip, 0);
            source.volume = baseVolume * AudioManager.sfxVolume * volume;
        }
        public static void Intialize()
        {
            if(audioPool != null) return;

            audioPool = new AudioPool(1, 1);
            audioPool.range = baseRange;
        }

        public static void Update()
        {
            audioPool.Update();
        }
    }
}
