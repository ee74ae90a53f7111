/*
 * Every frame sets the source's volume to its starting volume times the effects volume and a
 * multiplier, e.g. 0.8 × 0.5 × 1 = 0.4.
 */
using Game.Audio;
using UnityEngine;

public class SetVolumeToSfxVolume : MonoBehaviour
{
    private AudioSource audioSource;
    private float startingVolume;
    public float volumeMulti = 1;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        startingVolume = audioSource.volume;
    }

    private void Update()
    {
        audioSource.volume = startingVolume * AudioManager.sfxVolume * volumeMulti;
    }
}
