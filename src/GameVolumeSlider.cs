/*
 * Binds a UI slider to one of the audio manager's three volumes. Start copies the current volume
 * into the slider, the change handler writes the slider's value back, and destruction during play
 * saves that volume through GameSave.
 */
using Game.Audio;
using UnityEngine;
using UnityEngine.UI;

public class GameVolumeSlider : MonoBehaviour
{
    private Slider slider;
    public VolumeType volumeType;
    public float vol = 1;

    public enum VolumeType
    {
        master,
        music,
        sfx,
    }

    private void Start()
    {
        slider = GetComponent<Slider>();
        if (volumeType == VolumeType.master)
        {
            // The volume goes in as the normalised 0–1 position, so it is spread across the
            // slider's own min and max.
            slider.normalizedValue = AudioManager.masterVolume;
        }
        else if (volumeType == VolumeType.music)
        {
            slider.normalizedValue = AudioManager.musicVolume;
        }
        else if (volumeType == VolumeType.sfx)
        {
            slider.normalizedValue = AudioManager.sfxVolume;
        }
    }

    public void OnSliderVolumeChange(float volume)
    {
        if (volumeType == VolumeType.master)
        {
            // Master goes through its property, which also sets the global listener volume.
            AudioManager.masterVolume = volume;
        }
        else if(volumeType == VolumeType.music)
        {
            AudioManager.musicVolume = volume;
        }
        else if (volumeType == VolumeType.sfx)
        {
            // The effects volume is a plain field, and sources read it themselves.
            AudioManager.sfxVolume = volume;
        }
    }

    public void OnDestroy()
    {
        // Outside play mode nothing is saved.
        if (!Application.isPlaying)
        {
            return;
        }

        if (volumeType == VolumeType.master)
        {
            GameSave.MarkMasterVolume(AudioManager.masterVolume);
        }
        else if (volumeType == VolumeType.music)
        {
            GameSave.MarkMusicVolume(AudioManager.musicVolume);
        }
        else if (volumeType == VolumeType.sfx)
        {
            GameSave.MarkSFXVolume(AudioManager.sfxVolume);
        }
    }
}
