/*
 * Mirrors a global mute flag onto the AudioSource on the same object: each instance remembers its
 * starting volume, listens on a shared static event, and sets its volume to zero or back whenever
 * SetMute or ToggleMute fires that event.
 */
using UnityEngine;
using UnityEngine.Events;

public class AudioPlayer : MonoBehaviour
{
	public static bool mute;
	public static UnityEvent onMuteToggle;
	private AudioSource audioSource;
	private float startingVolume;

	public static void AddOnMute(UnityAction action)
	{
		if(onMuteToggle == null)
		{
			onMuteToggle = new UnityEvent();
		}
		onMuteToggle.AddListener(action);
	}

	public static void RemoveOnMute(UnityAction action)
	{
		if(onMuteToggle != null)
		{
			onMuteToggle.RemoveListener(action);
		}
	}

	public static void SetMute(bool mute)
	{
		AudioPlayer.mute = mute;
		if (onMuteToggle != null)
		{
			onMuteToggle.Invoke();
		}
	}

	public static void ToggleMute()
	{
		mute = !mute;
		if (onMuteToggle != null)
		{
			onMuteToggle.Invoke();
		}
	}

	private void Awake()
    {
		audioSource = GetComponent<AudioSource>();
		startingVolume = audioSource.volume;
		AddOnMute(OnMuteToggle);
		// Applies the current flag at once, so a source created while muted starts silent.
		OnMuteToggle();
    }

	private void OnMuteToggle()
	{
		if (audioSource == null)
		{
			// A missing source unsubscribes itself the next time the event fires.
			RemoveOnMute(OnMuteToggle);
			return;
		}

		audioSource.volume = mute ? 0 : startingVolume;
	}
}
