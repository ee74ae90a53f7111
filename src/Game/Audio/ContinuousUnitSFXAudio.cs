/*
 * Keeps up to maxAudioSources looping unit sounds alive, each tied to a ContinuousAudioHelper that
 * holds its AudioSource while the sound lasts. PlayBuilderHoldingBlock picks a slot, stops the
 * helper that held it, starts the looping clip and stores the caller's helper there. Each Update
 * ticks the pool and then every stored helper. A helper follows its owner's x position and stops
 * the loop once the owner is destroyed or its living check fails. Intialize must run first,
 * because it creates the slot array and the pool.
 */
using UnityEngine;

namespace Game.Audio
{
    public static class ContinuousUnitSFXAudio
    {
        public const float baseVolume = 1;
        public const float baseRange = 75;
        public const int maxAudioSources = 2;
        public static AudioPool audioPool;
        public static ContinuousAudioHelper[] continousAudios;
        public static AudioClip builderHoldingBlock;



        /// <summary>
        /// Prefers the first slot that is empty or whose helper no longer plays. When every slot is
        /// busy, it evicts the slot with the earliest startTime, and the strict comparison keeps
        /// the lower index on ties. With start times 5.0 and 3.2, slot 1 is returned.
        /// </summary>
        public static int GetAvailableIndexInContAudios() {
            for (int i = 0; i < continousAudios.Length; i++)
            {
                if (continousAudios[i] == null || !continousAudios[i].Playing())
                    return i;
            }

            // Return  index with the oldest start time
            ContinuousAudioHelper oldest = continousAudios[0];
            float oldestStartTime = continousAudios[0].startTime;
            int oldestIndex = 0;

            for (int i = 1; i < continousAudios.Length; i++)
            {
                if (continousAudios[i].startTime < oldestStartTime) {
                    oldest = continousAudios[i];
                    oldestStartTime = oldest.startTime;
                    oldestIndex = i;
                }
            }

            return oldestIndex;
        }

        public static void PlayBuilderHoldingBlock(ContinuousAudioHelper contAudio)
        {
            int index = GetAvailableIndexInContAudios();

            if (continousAudios[index] != null)
                continousAudios[index].TerminateIfPlaying();

            // Starts at x 0, and the helper's Update moves the source to its xPos on the next
            // tick.
            AudioSource source = audioPool.PlayClip(builderHoldingBlock, 0);
            source.loop = true;
            source.volume = baseVolume * AudioManager.sfxVolume;
            contAudio.audioSource = source;
            contAudio.playingClip = source.clip;
            // Unscaled time keeps counting under any time scale, so eviction order follows real
            // start order.
            contAudio.startTime = Time.unscaledTime;

            continousAudios[index] = contAudio;
        }

        public static void Intialize()
        {
            if(audioPool != null) return;

            continousAudios = new ContinuousAudioHelper[maxAudioSources];
            audioPool = new AudioPool(2, 1);
            audioPool.range = baseRange;
            
            builderHoldingBlock = Resources.Load<AudioClip>("Audio/UnitVoices/Builder/SFX/holding block");
        }

        public static void Update()
        {
            audioPool.Update();

            for (int i = 0; i < continousAudios.Length; i++)
            {
                if(continousAudios[i] != null)
                {
                    continousAudios[i].Update();
                }
            }
        }

        public class ContinuousAudioHelper
        {
            public BoolAction livingStatus;

            public float xPos;

            public MonoBehaviour belongingMono;

            public AudioSource audioSource;

            public AudioClip playingClip;

            public float startTime;

            public ContinuousAudioHelper(BoolAction livingStatus, MonoBehaviour belongingMono)
            {
                this.livingStatus = livingStatus;
                this.belongingMono = belongingMono;
            }

            /// <summary>
            /// Only the owning MonoBehaviour may move the sound, and calls from any other object
            /// are ignored.
            /// </summary>
            public void AttemptPosUpdate(float xPos, MonoBehaviour byMono)
            {
                if (byMono == belongingMono)
                    this.xPos = xPos;
            }

            public void Update()
            {
                if (audioSource == null) return;

                // A different clip on the source means it now plays another sound, so the helper
                // drops it without calling Stop.
                if (playingClip != audioSource.clip) 
                {
                    audioSource = null;
                    return;
                }

                // The Unity bool check on belongingMono skips the living test once the owner is
                // destroyed. In that case the loop is stopped as well.
                bool ownerDestroyed = !ReferenceEquals(belongingMono, null) && !belongingMono;
                // With no owner reference at all, neither branch runs and the source keeps
                // following xPos.
                if (ownerDestroyed || (livingStatus != null && belongingMono))
                {
                    if (ownerDestroyed || !livingStatus())
                    {
                        audioSource.Stop();
                        audioSource = null;
                        return;
                    }
                }

                audioSource.transform.SetX(xPos);
            }

            public void TerminateIfPlaying()
            {
                if (Playing())
                    Terminate();
            }

            /// <summary>
            /// Expects a non-null audioSource; TerminateIfPlaying is the guarded form.
            /// </summary>
            public void Terminate()
            {
                audioSource.Stop();
                audioSource = null;
            }

            /// <summary>
            /// Counts as playing while the source still holds the recorded clip; it does not ask
            /// whether the source is actually sounding.
            /// </summary>
            public bool Playing() => audioSource != null && audioSource.clip == playingClip;
        }

        public delegate bool BoolAction();

    }
}
