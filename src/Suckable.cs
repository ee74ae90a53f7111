/*
 * Makes a physics object fall into the black hole. Each physics step it applies the pull from
 * BlackHoleConsumables, shrinks by the scale for its position, and destroys itself once that scale
 * drops below 0.01.
 */
using UnityEngine;
public class Suckable : MonoBehaviour
{
	private Rigidbody2D rigidBod;
	public float appearanceFreqnecy;
	void Awake()
	{
		rigidBod = GetComponent<Rigidbody2D>();
	}
	// Start is called before the first frame update
	void Start()
	{
		// The random spin between -360 and 360 degrees per second gives each piece a different
		// tumble.
		rigidBod.angularVelocity = Random.Range(-360f, 360f);
		transform.SetZ(-0.5f);
	}
	private void FixedUpdate()
	{
		// AclAtPoint returns zero when no black hole is active, and ScaleAtPoint returns 1 when
		// none exists. With no black hole, the object just drifts at full size.
		Vector2 acl = BlackHoleConsumables.AclAtPoint(transform.position);
		rigidBod.AddForce(acl);
		float scale = BlackHoleConsumables.ScaleAtPoint(transform.position);
		transform.localScale = Vector3.one * scale;
		if (scale < 0.01f)
		{
			Destroy(gameObject);
		}
	}
}
