/*
 * Gives UI events two hooks: play a clip as an effect at volumeOnButton, or start the soundtrack
 * fade-out.
 */
using UnityEngine;

public class SoundEffectCaller : MonoBehaviour
{
    public float volumeOnButton = 1;

    public void CallClip(AudioClip toCall)
    {
        SoundEffects.Play(toCall, true, volumeOnButton);
    }

    public void FadeMusic()
    {
        SoundTrackController.fadeOut = true;
    }
}
