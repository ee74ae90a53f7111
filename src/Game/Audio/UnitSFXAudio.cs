/*
 * Plays archer arrow release and furnace gold sounds as random clips through a two-source pool
 * with a range of 75. Each is cut to 0.21 of the sfx volume and gets a fresh random pitch on every
 * play.
 */
using UnityEngine;

namespace Game.Audio
{
    public static class UnitSFXAudio
    {
        public const float baseVolume = 1;
        public const float baseRange = 75;
        public static AudioPool audioPool;
        public static AudioClip[] archerArrowFireClips;
        public static AudioClip[] furnaceGoldClips;



        public static void PlayArcherFireRelease(float xPos)
        {
            var source = audioPool.PlayRandomClip(archerArrowFireClips, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume * .21f;
            source.pitch = Random.Range(0.8f, 1.2f);
        }

        public static void PlayFurnaceGold(float xPos)
        {
            var source = audioPool.PlayRandomClip(furnaceGoldClips, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume * .21f;
            // Furnace pitch spans 0.7 to 1.3, wider than the archer's 0.8 to 1.2.
            source.pitch = Random.Range(0.7f, 1.3f);
        }

        public static void Intialize()
        {
            // Later calls return here and keep the clips already loaded.
            if(audioPool != null) return;

            audioPool = new AudioPool(2, 1);
            audioPool.range = baseRange;

            archerArrowFireClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Archer/OnFire");
            furnaceGoldClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Furnace/GoldGenerated");
        }

        public static void Update()
        {
            audioPool.Update();
        }
    }
}
