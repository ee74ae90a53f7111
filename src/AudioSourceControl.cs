/*
 * Follows PauseScript's pause changes from Start until OnDestroy: on pausing it records whether
 * the object is active, and on resuming it sets that recorded state back.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioSourceControl : MonoBehaviour
{
    float volume;

    bool wasPaused;

    void Start()
    {
        PauseScript.AddOnPauseChange(OnPauseChanged);
    }

    void OnDestroy()
    {
        PauseScript.RemoveOnPauseChange(OnPauseChanged);
    }

    void OnPauseChanged()
    {
        if (PauseScript.Paused)
        {
            wasPaused = gameObject.activeSelf;
        }
        else
        {
            gameObject.SetActive(wasPaused);
        }
    }

}
