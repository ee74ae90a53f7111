/*
 * Maps an enum choice to one of the two end-screen flag sounds; a component can also play its
 * chosen clip on Start.
 */
using Game.Audio;
using UnityEngine;

public class CallSpecificAudio : MonoBehaviour
{
    public bool playOnStart;
    public SpecificAudioClip clip;

    public static void PlaySpecificAudio(SpecificAudioClip clip)
    {
        // On the first call this runs EndScreenAudio.Intialize through the manager, before any
        // flag sound is played.
        AudioManager.Intialize();
        if (clip == SpecificAudioClip.EndScreenFlag1)
        {
            EndScreenAudio.PlayFlagSound(0);
        }
        else if(clip == SpecificAudioClip.EndScreenFlag2)
        {
            EndScreenAudio.PlayFlagSound(1);
        }
    }

    public enum SpecificAudioClip
    {
        EndScreenFlag1,
        EndScreenFlag2,
    }

    private void Start()
    {
        if (playOnStart)
        {
            PlayAudio();
        }
    }

    private void PlayAudio()
    {
        PlaySpecificAudio(clip);
    }
}
