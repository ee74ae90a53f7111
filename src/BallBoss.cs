using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Focus end for electricity.
/// Grabs bunnies and send them into their general direction when activated.
/// </summary>
public class BallBoss : ElectricReceiver
{

    /// <summary>
    /// References to bunnies following it.
    /// </summary>
    [HideInInspector]
    private List<Game.AI.Health> bunnies;

	/// <summary>
	/// The single sphere collider in the scene, Channeling arrows.
	/// </summary>
	private ArrowShieldSphere sphereShield;

	/// <summary>
	/// The collider of the ball boss.
	/// </summary>
	private Collider2D coll;

	/// <summary>
	/// Pull power of the aurea ball.
	/// </summary>
	public float attractionPower = 7;

	/// <summary>
	/// Offset angle.
	/// </summary>
	public float offsetAngle = 30;

	/// <summary>
	/// Drag multiplyer.
	/// </summary>
	public float drag = 0.95f;

	/// <summary>
	/// The angle that the ball fires when exploded.
	/// </summary>
	public float fireAngle = 30;

	/// <summary>
	/// Speed of the ball when exploded.
	/// </summary>
	public float fireSpeed = 100;

	/// <summary>
	/// The vector pushing bunnies on fire.
	/// </summary>
	public Vector2 pushVector
	{
		get
		{
			// Up rotated by -fireAngle; with 30 degrees and speed 100, that is a vector of length
			// 100 tilted 30 degrees off vertical.
			return GameMath.AClockWiseRotate(Vector2.up, -fireAngle) * fireSpeed;
		}
	}
    /// <summary>
    /// Inits
    /// </summary>
    public override void Awake()
	{
		base.Awake();
		bunnies = new List<Game.AI.Health>();
		// Expects a sibling ArrowShieldSphere under the same parent; starts with zero area.
		sphereShield = transform.parent.GetComponentInChildren<ArrowShieldSphere>();
		sphereShield.SetRadius(0);
		coll = GetComponent<Collider2D>();
	}

	/// <summary>
	/// Update for the center point for bunnies.
	/// </summary>
	private void FixedUpdate()
	{
		for (int i = bunnies.Count - 1; i >= 0; i--)
		{
			if (bunnies[i].isActiveAndEnabled)
			{
				Game.AI.Health bunny = bunnies[i];
				Vector2 delta = (Vector2)transform.position - bunny.rigidBod.position;
				// Rotating the pull direction by offsetAngle makes captured bunnies orbit instead
				// of falling straight into the centre.
				delta = GameMath.AClockWiseRotate(delta, offsetAngle);

				Vector2 vel = bunny.rigidBod.velocity;
				// drag scales with the frame time, so with 0.95 about 95 percent of the speed is
				// lost per second.
				vel *= 1 - drag * Time.deltaTime;

				bunny.rigidBod.velocity = vel + delta.normalized * attractionPower;
			}
			else
			{
				bunnies.RemoveAt(i);
			}
		}
	}
	/// <summary>
	/// Grabs bunnies.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D coll2d)
	{
		if(coll2d.gameObject.CompareTag("Rabbit"))
		{

			Game.AI.Health bunny = coll2d.GetComponent<Game.AI.Health>();
			if (!bunnies.Contains(bunny))
			{
                bunnies.Add(bunny);
				bunny.rigidBod.constraints = RigidbodyConstraints2D.None;
				bunny.rigidBod.gravityScale = 0;
				// The shield area grows by 0.16 per captured bunny.
				sphereShield.SetRadius(bunnies.Count * 0.16f);
			}
		}
	}
	/// <summary>
	/// Firte the bunny in the push vector direction.
	/// </summary>
	public override void UpdateState(bool newState)
	{
		base.UpdateState(newState);
		if (newState) //on
		{
			// Turns off the collider while firing so the launched bunnies are not grabbed again
			// right away.
			coll.enabled = false;
			Vector2 fireVector = pushVector;
			for (int i = bunnies.Count - 1; i >= 0; i--)
			{
				Vector2 vel = fireVector + Random.insideUnitCircle * 1;
				bunnies[i].rigidBod.velocity = vel;
				bunnies[i].transform.eulerAngles = Vector3.zero;
				bunnies[i].rigidBod.constraints = BunnyManager.bunnyConstraint;
				bunnies[i].rigidBod.gravityScale = 1;
				bunnies.RemoveAt(i);

			}
		}
		else if (coll)//off
		{
			coll.enabled = true;
		}
	}

	/// <summary>
	/// Draw Gizmos
	/// </summary>
	private void OnDrawGizmosSelected()
	{
		Vector2 start = transform.position;
		Vector2 vel = pushVector;
		Vector2 gravity = Physics2D.gravity;
		// Previews the launch arc over 250 physics steps under gravity.
		for (int i = 0; i < 250; i++)
		{
			Gizmos.DrawLine(start, start + vel * Time.fixedDeltaTime);
			vel += gravity * Time.fixedDeltaTime;
			start += vel * Time.fixedDeltaTime;
		}
	}
}
