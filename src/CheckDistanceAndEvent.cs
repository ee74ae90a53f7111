/*
 * Fires ReachTarget once, on the first frame this object comes within distanceCheck of target.
 * After that, the flag blocks any further invocation.
 */
using UnityEngine;
using UnityEngine.Events;
public class CheckDistanceAndEvent : MonoBehaviour
{
	public Transform target;
	public float distanceCheck = 2f;
	bool onlyOneTimeEvent;
	public UnityEvent ReachTarget;
	
	void Update()
	{
		if (Vector3.Distance(transform.position, target.transform.position) <= distanceCheck)
		{
			if (!onlyOneTimeEvent)
			{
				ReachTarget.Invoke();
				onlyOneTimeEvent = true;
			}
			else
			{
				return;
			}
		}
	}
}
