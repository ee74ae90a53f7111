/*
 * Plays bunny death, hit and splitter sounds through one shared pool at the caller's x position,
 * each scaled by AudioManager.sfxVolume. Pops that come close together build a combo that steps
 * through the pop clips and pitches, and hits share its timer. Intialize must run before any Play
 * call or Update.
 */
using UnityEngine;

namespace Game.Audio
{
    public static class BunnyAudio
    {
        public const float baseVolume = 1;
        public const float baseRange = 30;
        public const float maxTimeForCombo = .6f;
        public const int popsPerNote = 5;
        public static float lastPopTime = 0;
        public static int currentPopIndex = 0;
        public static AudioPool audioPool;
        public static AudioClip[] bunnyPop;
        public static AudioClip[] bunnyHit;
        public static AudioClip[] bunnySplitter;
        
        

        /// <summary>
        /// A pop within maxTimeForCombo of the last pop or hit raises currentPopIndex, and a slower
        /// one resets it to 0. Every popsPerNote steps move to the next clip, clamped to the last
        /// one. The remainder sets the pitch: index 7 picks clip 1 at Lerp(0.75, 1.25, 0.4) = 0.95.
        /// bunnyPop needs at least one clip.
        /// </summary>
        public static void PlayBunnyPop(float xPos)
        {
            if (Time.fixedTime - lastPopTime < maxTimeForCombo)
            {
                currentPopIndex++;
            }else{
                currentPopIndex = 0;
            }
            int trueIndex = currentPopIndex / popsPerNote;
            if (trueIndex >= bunnyPop.Length)
                trueIndex = bunnyPop.Length - 1;
            AudioSource source = audioPool.PlayClip(bunnyPop[trueIndex], xPos);
            source.pitch = Mathf.Lerp(0.75f, 1.25f, currentPopIndex % popsPerNote / (float)popsPerNote);
            // Only indexes 0 and 1 play at full volume, and later pops in a chain drop to 0.7.
            source.volume = (currentPopIndex > 1 ? .7f : 1) * AudioManager.sfxVolume;

            lastPopTime = Time.fixedTime;
        }

        public static void PlayBunnyHit(float xPos)
        {
            AudioSource source = audioPool.PlayClip(bunnyHit[Random.Range(0, bunnyHit.Length)], xPos);
            // Reuses the combo's pitch step without advancing it. Refreshing lastPopTime below
            // keeps a running pop combo alive.
            source.pitch = Mathf.Lerp(0.75f, 1.25f, currentPopIndex % popsPerNote / (float)popsPerNote);
            source.volume = .2f * AudioManager.sfxVolume;

            lastPopTime = Time.fixedTime;
        }

        public static void PlayBunnySplit(float xPos)
        {
            var source = audioPool.PlayClip(bunnySplitter[Random.Range(0, bunnySplitter.Length)], xPos);
            // Splitter voices get a random pitch and volume and take no part in the combo.
            source.pitch = Random.Range(.7f, 1.3f);
            source.volume = Random.Range(.8f, 1) * AudioManager.sfxVolume;
        }

        public static void Intialize()
        {
            if(audioPool != null) return;

            audioPool = new AudioPool(20, 1);
            audioPool.range = baseRange;

            bunnyPop = Resources.LoadAll<AudioClip>("Audio/SFX/Bunny/Death");
            bunnyHit = Resources.LoadAll<AudioClip>("Audio/SFX/Bunny/Hit");
            bunnySplitter = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Splitter/");
        }

        public static void Update()
        {
            audioPool.Update();
        }
    }
}
