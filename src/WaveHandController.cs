/*
 * Stores a target point and a start time, and each frame advances a progress fraction that reaches
 * 1 after timeToReachTarget seconds.
 */
using UnityEngine;

public class WaveHandController : MonoBehaviour
{
	public float timeToReachTarget = 10f;
	private Vector3 targetPoint;
	private float along;
	private float animStartTime;
	private LineRenderer lineRend;
	private bool towards;

	private void Awake()
	{
		lineRend = GetComponent<LineRenderer>();
	}

	private void Update()
	{
		along += Time.deltaTime / timeToReachTarget;
	}

	public void SetTargetPoint(Vector3 targetPoint, float timeTillNext)
	{
		animStartTime = Time.time;
		this.targetPoint = targetPoint;
	}
}
