/*
 * Plays commander and NomNom warnings as random clips, loaded once in Intialize, through a single
 * one-source pool with a very large range. UnitVoiceAudio reads this pool's Busy flag and keeps
 * many voice lines silent while it is set. Intialize must run before any Play call or Update.
 */
using UnityEngine;

namespace Game.Audio
{
    public static class GeneralCallOuts
    {
        public const float baseVolume = 1;
        public const float baseRange = 500000;
        public static AudioPool audioPool;
        public static AudioClip[] windmillUnderAttack;
        public static AudioClip[] populationUnderAttack;
        public static AudioClip[] feedTheNomNom;
        public static AudioClip[] spawningOverSpikes;



        public static void PlayWindmillUnderAttack(float xPos)
        {
            audioPool.PlayRandomClip(windmillUnderAttack, xPos);
            // Volume is set on the pool itself after the clip starts, not on a returned source as
            // in the other audio classes.
            audioPool.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayPopulationUnderAttack(float xPos)
        {
            audioPool.PlayRandomClip(populationUnderAttack, xPos);
            audioPool.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayFeedTheNomNom(float xPos)
        {
            audioPool.PlayRandomClip(feedTheNomNom, xPos);
            audioPool.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlaySpawningOverSpikes(float xPos)
        {
            audioPool.PlayRandomClip(spawningOverSpikes, xPos);
            audioPool.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void Intialize()
        {
            // Repeat calls return here, so the clips load once and the existing pool is kept.
            if(audioPool != null) return;

            audioPool = new AudioPool(1, 1);
            audioPool.range = baseRange;

            windmillUnderAttack = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Commander/Windmill/");
            populationUnderAttack = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Commander/PopulationWarning/");
            spawningOverSpikes = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Commander/SpawnOverSpikesWarning/");
            feedTheNomNom = Resources.LoadAll<AudioClip>("Audio/UnitVoices/NomNom/GeneralWarnings/");
        }

        public static void Update()
        {
            audioPool.Update();
        }
    }
}
