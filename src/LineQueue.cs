/*
 * Holds Subtitles entries for StoryTeller and offers small public methods that play an entry, flip
 * the object, set an Animator bool or trigger, seek into a clip or interrupt playback.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Audio;

public class LineQueue : MonoBehaviour {
    [SerializeField]
    public List<Subtitles> subtitles;
    [SerializeField]
    public bool PlayOnStart;
    [SerializeField]
    public LineQueue relativeLineQueue;

    public void Start()
    {
        if (PlayOnStart)
        {
            PlayLineNumber(0);
        }
    }

    public void PlayLineNumber(int index)
    {
        StoryTeller.Play(subtitles[index]);
    }

    public void PlayLineNumberOnRelative(int index)
    {
        StoryTeller.Play(relativeLineQueue.subtitles[index]);
    }

    public void Turn(bool left)
    {
        Vector3 v = transform.localScale;
        // Only the sign of the x scale changes; its size is kept.
        v.x = (left) ? -Mathf.Abs(v.x) : Mathf.Abs(v.x);
        transform.localScale = v;
    }

    public void TurnCommander(bool left)
    {
        GetComponent<Animator>().SetBool("Left", left);
    }

    public void CallAnimatorTrigger(string trigger)
    {
        GetComponent<Animator>().SetTrigger(trigger);
    }

    public void PlayEndOfLastClip()
    {
        // Uses the second-to-last entry, so it needs at least two, and seeks to 4 seconds before
        // that clip ends.
        PlayLineNumber(subtitles.Count - 2);
        StoryTeller.audioSource.time = subtitles[subtitles.Count - 2].clip.length - 4;
    }

    public void CancelIfPlaying()
    {
        // Matches only on the first line of the first entry, so it interrupts when StoryTeller's
        // current subtitles start with that line.
        if (StoryTeller.subtitles.lines[0] == subtitles[0].lines[0])
        {
            StoryTeller.Intrupt();
            return;
        }
    }
}
