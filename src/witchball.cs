/*
 * Slides this object in a straight line to a target over a given number of seconds. It can then
 * return to where that trip began.
 */
using UnityEngine;
public class witchball : MonoBehaviour
{
	Vector3 startPosition;
	public Vector3 target;
	private float time = 0f;
	private float timeToReachTarget ;
	private bool start = false;
void Update()
    {
		if(start)
		{
			// time is normalised: with timetoreach 2, it is 0.5 after 1 s. Lerp clamps beyond 1,
			// so the ball stops at target.
			time += Time.deltaTime / timeToReachTarget;
			transform.position = Vector3.Lerp(startPosition, target, time);
		}
    }

	public void Target(Vector3 realtarget,float timetoreach)
	{
		start = true;
		startPosition = transform.position;
		time = 0;
		timeToReachTarget = timetoreach;
		target = realtarget;
	}
	/// <summary>
	/// Relies on an earlier Target call. Until then startPosition is the zero vector, so the ball
	/// would head to the origin.
	/// </summary>
	public void ComeBack(float timetoreach)
	{
		start = true;
		target = startPosition;
		startPosition = transform.position;
		time = 0;
		timeToReachTarget = timetoreach;
	}

	public void Die()
	{
		Destroy(gameObject);
	}
}
