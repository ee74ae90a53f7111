/*
 * Per-wave data read by the wave controller: start and end events and duration.
 */
using UnityEngine;
using UnityEngine.Events;

public class WaveSettings : MonoBehaviour
{
	public UnityEvent eventOnWaveStart;
	public UnityEvent eventOnWaveEnd;
	[Header("The timer will start at the start of this wave!")]
	public float waveLength = 20f;
}
