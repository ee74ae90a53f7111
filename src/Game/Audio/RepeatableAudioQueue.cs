/*
 * Base timer for audio that repeats: the owner calls Update each frame, and subclasses supply
 * PlayAudio and, optionally, a CanPlay gate.
 */
using UnityEngine;

namespace Game.Audio
{
    //this could be an interface, but interfaces are hard to searialize whenw you add them to monobehaviours
    public abstract class RepeatableAudioQueue
    {
        public RepeatableAudioQueue()
        {

        }

        public RepeatableAudioQueue(float timeBetweenCalls, float randomTimeBetweenCalls)
        {
            this.timeBetweenCalls = timeBetweenCalls;
            this.randomTimeBetweenCalls = randomTimeBetweenCalls;
        }

        public float timeBetweenCalls = 20;
        public float randomTimeBetweenCalls = 10;

        private float timeSinceLastPlay = 0;
        /// <summary>
        /// Zero until ResetTimer runs, so the first Update before Intialize plays at once if
        /// CanPlay allows.
        /// </summary>
        private float timeForNextPlay = 0;

        public virtual void Intialize()
        {
            ResetTimer();
        }

        public abstract void PlayAudio();

        public virtual bool CanPlay()
        {
            return true;
        }

        public void Update()
        {
            timeSinceLastPlay += Time.deltaTime;
            if (timeSinceLastPlay > timeForNextPlay)
            {
                // The timer is not reset when CanPlay refuses, so it retries every frame until
                // allowed.
                if (CanPlay())
                {
                    ResetTimer();
                    PlayAudio();
                }
            }
        }

        public void ResetTimer()
        {
            // With the defaults 20 and 10, the next wait lands between 10 and 30 seconds.
            timeForNextPlay = timeBetweenCalls + Random.Range(-randomTimeBetweenCalls, randomTimeBetweenCalls);
            timeSinceLastPlay = 0;
        }
    }
}
