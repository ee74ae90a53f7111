/*
 * Plays chicken egg, startle and purchase noises as random clips through a one-source pool with a
 * range of 70, each scaled by AudioManager.sfxVolume. Intialize fills the clip arrays and must run
 * before any Play call or Update.
 */
using UnityEngine;

namespace Game.Audio
{
    public static class LowPriorityUnitNoises
    {
        public const float baseVolume = 1;
        public const float baseRange = 70;
        public static AudioPool audioPool;
        public static AudioClip[] chickenLayingEgg;
        public static AudioClip[] chickenBought;
        public static AudioClip[] chickenStartled;



        public static void PlayChickenLayingEgg(float xPos)
        {
            // Every chicken sound plays at the caller's xPos.
            var source = audioPool.PlayRandomClip(chickenLayingEgg, xPos);
            // Egg and startle noises play at half the base volume, while a purchase plays at full
            // volume.
            source.volume = baseVolume * AudioManager.sfxVolume * .5f;
        }

        public static void PlayChickenStartled(float xPos)
        {
            var source = audioPool.PlayRandomClip(chickenStartled, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume * .5f;
        }

        public static void PlayChickenBought(float xPos)
        {
            var source = audioPool.PlayRandomClip(chickenBought, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume * 1f;
        }

        public static void Intialize()
        {
            // A second call returns early and keeps the first pool and clips.
            if(audioPool != null) return;

            audioPool = new AudioPool(1, 1);
            audioPool.range = baseRange;

            // Each LoadAll returns every clip under its folder, so adding a file there adds a
            // variant.
            chickenBought = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Chicken/OnPurchase/");
            chickenStartled = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Chicken/OnStartled/");
            chickenLayingEgg = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Chicken/OnEggLayed/");
        }

        public static void Update()
        {
            audioPool.Update();
        }
    }
}
