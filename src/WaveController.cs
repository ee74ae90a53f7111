/*
 * Runs a level as a sequence of child waves. All children start inactive. Each time the countdown
 * expires, the previous child's end event fires, the next child is activated, and its WaveSettings
 * set the new countdown and fire its start event. The controller registers as the UI timer and
 * reports progress through the current wave. After the last wave the win or lose end screen is
 * triggered.
 */
using UnityEngine;
using Game.UI;

public class WaveController : MonoBehaviour, TimerObject
{
	[Header("Children with WaveSettings can pause using the timer.")]
	[Header("Children will be activated in order from top to bottom")]
	[Space(-10f)]
	public bool winAtEnd;
	[Header("If win at end is enabled, that takes priority")]
	public bool loseAtEnd;
	[HideInInspector]
	public float timerLength;
	[HideInInspector]
	public float timerStart;
	[HideInInspector]
	public float timeTillNextWave;
	[HideInInspector]
	public int currentTargetChildIndex;

	private void Awake()
	{
		currentTargetChildIndex = 0;
		base.transform.SetChildrenState(false);
	}

	private void Update()
	{
		if (UITimer.timer != this)
		{
			UITimer.SetupTimer(this);
		}
		timeTillNextWave -= Time.deltaTime;
		// Does nothing until the countdown runs out; after the last child's end event it keeps firing
		// the end result every frame.
		if (!(timeTillNextWave <= 0f))
		{
			return;
		}
		if (currentTargetChildIndex < base.transform.childCount)
		{
			WaveSettings waveSettings = base.transform.GetChild(currentTargetChildIndex).GetComponent<WaveSettings>();
			int previousChildIndex = currentTargetChildIndex - 1;
			if (previousChildIndex >= 0)
			{
				WaveSettings previousWaveSettings = base.transform.GetChild(previousChildIndex).GetComponent<WaveSettings>();
				if ((bool)previousWaveSettings)
				{
					previousWaveSettings.eventOnWaveEnd.Invoke();
				}
			}
			if ((bool)waveSettings)
			{
				timerLength = waveSettings.waveLength;
				timeTillNextWave = timerLength;
				waveSettings.eventOnWaveStart.Invoke();
			}
			else
			{
				// A child without WaveSettings gets a 0.01 s slot, so the sequence moves on almost
				// at once.
				timerLength = (timeTillNextWave = 0.01f);
			}
			base.transform.GetChild(currentTargetChildIndex).gameObject.SetActive(true);
			currentTargetChildIndex++;
		}
		else if (currentTargetChildIndex++ == base.transform.childCount && base.transform.childCount > 0 && (bool)base.transform.GetChild(currentTargetChildIndex - 2).GetComponent<WaveSettings>())
		{
			// The last child's end event fires once, when its wave time runs out.
			base.transform.GetChild(currentTargetChildIndex - 2).GetComponent<WaveSettings>().eventOnWaveEnd.Invoke();
		}
		else if (winAtEnd)
		{
			PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.KilledAllBunnies);
		}
		else if (loseAtEnd)
		{
			PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.TooManyBunnies);
		}
	}

	public float NormalizedTime()
	{
		// For example, 5 s left of a 20 s wave gives 0.75; the clamp holds overrun time at 1.
		return Mathf.Clamp01(1f - timeTillNextWave / timerLength);
	}

	public Sprite ClockPicture()
	{
		return null;
	}

	public bool Alive()
	{
		return true;
	}
}
