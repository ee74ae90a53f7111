/*
 * Drives a physics object through two phases using the currentlyUpdating delegate. First it is
 * pulled toward the bunny. Once it is within 1 unit, it carries the bunny and is pulled toward the
 * camera.
 */
using UnityEngine;
using UnityEngine.Events;
public partial class MaskFinally : MonoBehaviour
{
	public Rigidbody2D bunny;
	Rigidbody2D rigidBod;

	public float movementForce;
	public Vector2 bunnyLocalPosOnReach;
	public UnityAction currentlyUpdating;
	public UnityEvent onFinally;
	// Start is called before the first frame update
	void Start()
	{
		rigidBod = GetComponent<Rigidbody2D>();
		rigidBod.simulated = true;
		// The curve animation is switched off so that it does not fight the Rigidbody2D forces
		// applied from FixedUpdate.
		GetComponent<MoveCurveAnimation>().enabled = false;
		StartChasingBunny();
	}

	void FixedUpdate()
	{
		currentlyUpdating();
	}
	void StartChasingBunny()
	{
		currentlyUpdating = UpdateChasingBunny;
	}
	void UpdateChasingBunny()
	{
		Vector2 diff = bunny.transform.position - transform.position;
		// The force grows with the offset, spring-like: 4 units away pulls four times harder than
		// 1 unit.
		rigidBod.AddForce(diff * movementForce);
		transform.SetZRot(Mathf.Lerp(transform.eulerAngles.z, 0f, Time.deltaTime * 5f));
		if (diff.magnitude < 1f)
		{
			StartFinally();
		}
	}
	void StartFinally()
	{
		currentlyUpdating = UpdateFinally;
		// Parenting with simulation off makes the bunny ride along at bunnyLocalPosOnReach instead
		// of moving under its own physics.
		bunny.transform.SetParent(transform);
		bunny.simulated = false;
		bunny.transform.SetLocalXY(bunnyLocalPosOnReach);
		onFinally.Invoke();
		transform.SetZ(-8f);
	}
	void UpdateFinally()
	{
		Vector2 diff = CameraScript.instance.transform.position - transform.position;
		rigidBod.AddForce(diff * movementForce);
	}

}
