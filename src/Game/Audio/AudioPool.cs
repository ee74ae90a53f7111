/*
 * Keeps a fixed number of AudioSources under one parent object; slots below nextUsable are handed
 * out and active, and the rest are inactive and free. GetNext hands out the slot at nextUsable,
 * and PlayClip and PlayRandomClip use it to start a clip. Update copies PauseScript.Paused into
 * paused when pausable is set, and moves stopped sources back past nextUsable when
 * autoRemoveStopped is set. Pausing saves each pitch, sets it to zero, and restores the saved
 * values on resume.
 */
using System;
using UnityEngine;

namespace Game.Audio
{
    public class AudioPool
    {
        public GameObject audioParent;
        public AudioSource[] audioPool;
        public int nextUsable;

        bool _positional = false;

        public bool autoRemoveStopped = true;//turn off if you still need to use them after they have stopped as this will clear them for use

        public float[] prePausePitches;

        public bool pausable = true;

        bool _paused;

        public AudioPool(int maxSources, float volume)
        {
            audioParent = new GameObject(string.Empty);
            // Called before AudioManager.instance is used on the next line.
            AudioManager.Intialize();
            audioParent.transform.SetParent(AudioManager.instance.transform);
            audioParent.transform.localPosition = Vector3.zero;

            pausable = true;
            autoRemoveStopped = true;

            audioPool = new AudioSource[maxSources];

            for (int i = 0; i < maxSources; i++)
            {
                audioPool[i] = GetAudioSource();
            }

            // Assigned after the sources exist, because the volume setter writes into each entry
            // of audioPool.
            this.volume = volume;
            nextUsable = 0;
        }

        public bool positional
        {
            get
            {
                return _positional;
            }
            set
            {
                _positional = value;
                // True puts the pool under AudioManager.instance, false puts it under
                // AudioManager.listner.
                audioParent.transform.SetParent(value?AudioManager.instance.transform:AudioManager.listner.transform);
                foreach (AudioSource source in audioPool)
                {
                    source.spatialBlend = 0;
                }
            }
        }

        public float volume
        {
            set
            {
                //assign volume to every source in the pool (:
                foreach (AudioSource source in audioPool)
                {
                    source.volume = value;
                }
            }
        }
        public float range
        {
            set
            {
                foreach (AudioSource source in audioPool)
                {
                    // With the linear rolloff set in GetAudioSource, volume falls in a straight
                    // line from full at 10 units to silent at the given range.
                    source.minDistance = 10;
                    source.maxDistance = value;
                }
            }
        }

        public bool Busy
        {
            get 
            {
                // True only when every source is playing; an inactive free source reports not
                // playing, so any free slot makes this false.
                for (int i = 0; i < audioPool.Length; i++)
				{
					if (audioPool[i].isPlaying == false)
					{
                        return false;
                    }
				}
                return true;
            }
        }

        public bool paused
        {
            get
            {
                return _paused;
            }
            set
            {
                // When pausable is false the request is dropped entirely and _paused keeps its old
                // value.
                if (!pausable)
                {
                    return;
                }
                if (value != _paused)
                {
                    if (value)
                    {
                        // Sized to the pool, which never changes length, so the restore loop below
                        // lines up index for index.
                        prePausePitches = new float[audioPool.Length];
                        for(int i = 0; i < audioPool.Length; i++)
                        {
                            prePausePitches[i] = audioPool[i].pitch;
                            audioPool[i].pitch = 0;
                        }
                    }
                    else
                    {
                        if(prePausePitches != null)
                        {
                            for (int i = 0; i < audioPool.Length; i++)
                            {
                                audioPool[i].pitch = prePausePitches[i];
                            }
                            prePausePitches = null;
                        }
                    }
                }
                _paused = value;
            }
        }

        public AudioSource GetAudioSource()
        {
            //create an empty gameobject to put the sources in
            AudioSource source = new GameObject(string.Empty).AddComponent<AudioSource>();

            //set it to the parent
            source.transform.SetParent(audioParent.transform);

            // Starts inactive; GetNext activates it when it is handed out.
            source.gameObject.SetActive(false);

            //make sure its in the centre
            source.transform.localPosition = Vector3.zero;

            source.spatialBlend = 0.8f;
            source.spread = 60;
            source.dopplerLevel = 0;
            source.rolloffMode = AudioRolloffMode.Linear;
            return source;
        }

        public void Update()
        {
            if (pausable)
            {
                paused = PauseScript.Paused;
            }

            if (autoRemoveStopped)
            {
                // Walks the in-use range from the top and swaps each stopped source with the last
                // in-use one before shrinking the range. Example: nextUsable 3 with [A playing, B
                // stopped, C playing] checks C, then swaps B with C to give [A, C, B] and
                // nextUsable 2.
                for (int i = nextUsable - 1; i >= 0; i--)
                {
                    if (!audioPool[i].isPlaying)
                    {
                        audioPool[i].gameObject.SetActive(false);
                        AudioSource temp = audioPool[nextUsable - 1];
                        audioPool[nextUsable - 1] = audioPool[i];
                        audioPool[i] = temp;
                        nextUsable--;
                    }
                }
            }
        }

        public AudioSource GetNext()
        {
            // With every slot in use, the last source is returned again without moving nextUsable,
            // so playing on it replaces what it was playing.
            if (nextUsable >= audioPool.Length)
            {
                return audioPool[audioPool.Length - 1];
            }
            AudioSource src = audioPool[nextUsable];
            src.gameObject.SetActive(true);
            nextUsable++;
            return src;
        }
        
        /// <summary>
        /// Moves the given source just past the in-use range so GetNext hands it out again; it is
        /// neither stopped nor deactivated here.
        /// </summary>
        public void RemoveAudioSource(AudioSource audioSource)
        {
            for (int i = 0; i < nextUsable; i++)
            {
                if (audioPool[i] == audioSource)
                {
                    AudioSource temp = audioPool[nextUsable - 1];
                    audioPool[nextUsable - 1] = audioSource;
                    audioPool[i] = temp;
                    nextUsable--;
                }
            }
        }

        public AudioSource PlayClip(AudioClip clip, float xPos = 0)
        {
            AudioSource source = GetNext();
            source.clip = clip;
            source.Play();
            source.transform.SetLocalX(xPos);
            return source;
        }

        public AudioSource PlayRandomClip(AudioClip[] clips, float xPos = 0)
        {
            // The int overload excludes the upper bound, so any index of clips can be chosen; an
            // empty array makes clips[0] throw.
            int clipNum = UnityEngine.Random.Range(0, clips.Length);

            AudioSource source = GetNext();
            source.clip = clips[clipNum];
            source.Play();
            source.transform.SetLocalX(xPos);
            return source;
        }

    }
}
