/*
 * Plays cinematic voice clips with subtitles from an Inspector-filled list. A PlayAudioEvent
 * overload finds an event, ends whatever is playing by firing its onEnd, records the new clip's
 * end time and starts subtitles, callbacks and audio. Update fires onEnd once that scaled-time end
 * passes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AudioCinematicsSystem : MonoBehaviour
{
    [System.Serializable]
    public class CinematicAudioEvent
    {
        public AudioClip clip;
        public SubtitleSystem.SubtitleBit subtitleBit;


        public UnityEvent onStart;
        public UnityEvent onEnd;

        public string queueID = string.Empty;

        public float volumeMulti = 1;
    }

    /// <summary>
    /// Looked up by PlayAudioEvent either by queueID or by index.
    /// </summary>
    public List<CinematicAudioEvent> cinematicAudioQueues;

    [HideInInspector]
    public CinematicAudioEvent currentlyPlaying;
    [HideInInspector]
    public float timeOfClipEnd;

    public void Update () 
    {
		if(currentlyPlaying != null)
        {
            if(timeOfClipEnd < Time.time)
            {
                // currentlyPlaying is cleared before onEnd runs, so a handler that starts the next
                // event keeps it as current instead of having it wiped afterwards.
                var onEnd = currentlyPlaying.onEnd;
                currentlyPlaying = null;

                if(onEnd != null)
                    onEnd.Invoke();
            }
        }
	}

    /// <summary>
    /// Plays the first event whose queueID matches; with no match nothing happens.
    /// </summary>
    public void PlayAudioEvent(string byID)
    {
        foreach(var v in cinematicAudioQueues)
        {
            if(v.queueID == byID)
            {
                PlayAudioEvent(v);
                return;
            }
        }
    }

    public void PlayAudioEvent(int atIndex)
    {
        // An index outside the list throws ArgumentOutOfRangeException.
        PlayAudioEvent(cinematicAudioQueues[atIndex]);
    }

    public void PlayAudioEvent(CinematicAudioEvent audioEvent)
    {
        // Starting a new event while one is still running ends it at once, firing its onEnd before
        // the new event's onStart.
        if(currentlyPlaying != null)
        {
            var onEnd = currentlyPlaying.onEnd;
            currentlyPlaying = null;
            if (onEnd != null)
            {
                onEnd.Invoke();
            }
        }

        currentlyPlaying = audioEvent;
        // The end time uses scaled Time.time, matching the check in Update.
        timeOfClipEnd = audioEvent.clip.length + Time.time;


        SubtitleSystem.SetSubtitles(audioEvent.subtitleBit);

        audioEvent.onStart.Invoke();

        Game.Audio.CutsceneAudio.PlayAudioClip(audioEvent.clip, audioEvent.volumeMulti);
    }
}
