/*
 * Moves this object in XY toward target at speed units per second. On arrival it fires ReachTarget
 * once and switches to moving toward blackHole.
 */
using UnityEngine;
using UnityEngine.Events;
public class MoveToTarget : MonoBehaviour
{
	public Transform target;
	public Transform blackHole;
	public bool nowisblackhole;
	public UnityEvent ReachTarget;
	public UnityEvent ReachBlackHole;
	public float speed;
	public UnityEvent OnStart;
	void Start()
	{
		OnStart.Invoke();
	}
	void Update()
	{
		// the step size that equals speed * frame time.
		var step = speed * Time.deltaTime;
		if (nowisblackhole == false)
		{
			transform.SetXY(Vector2.MoveTowards(transform.position, target.position, step));
			// Arrival counts as within 1 unit, not an exact hit. The flag flip makes this branch
			// run only once.
			if (Vector2.Distance(transform.position, target.transform.position) <= 1)
			{
				ReachTarget.Invoke();
				nowisblackhole = true;
			}
		}
		else
		{
			transform.SetXY(Vector2.MoveTowards(transform.position, blackHole.position, step));
			if (Vector2.Distance(transform.position, blackHole.transform.position) <= 1)
			{
				// This fires on every frame the object stays within 1 unit of blackHole, not just
				// once.
				ReachBlackHole.Invoke();
			}
		}
	}
	/// <summary>
	/// Both fields point at the same transform, so the chase continues toward NewTarget whichever
	/// phase is active.
	/// </summary>
	public void MoveNewTarget(Transform NewTarget)
	{
		target = NewTarget;
		blackHole = NewTarget;
	}
}
