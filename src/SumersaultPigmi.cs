/*
 * Stays disabled until SetTarget gives it a launch velocity. Each frame it then applies gravity
 * and moves, until landingTime arrives. At that point it snaps to targetPos, switches to the
 * landing or crash animation and disables itself again.
 */
using System;
using System.Collections.Generic;
using Game.Animation;
using UnityEngine;

public partial class SumersaultPigmi : MonoBehaviour {

	public List<SpriteFrame> landingAnimation;
	public List<SpriteFrame> crashingAnimation;

	float landingTime;
	Vector2 targetPos, vel;

	LoopedAnimation loopedAnim;

	public bool crash;

	void Awake () {
		enabled = false;

		loopedAnim = GetComponent<LoopedAnimation>();
	}
	
	void Update () {
		// Gravity is integrated by hand because the transform is moved directly.
		vel += Physics2D.gravity * Time.deltaTime;

		transform.position += (Vector3)vel * Time.deltaTime;

		if(Time.time > landingTime)
		{
			if(crash)
				loopedAnim.SetAnimationParts(crashingAnimation);
			else
				loopedAnim.SetAnimationParts(landingAnimation);

			// Snapping corrects any drift from the per-frame integration.
			transform.SetXY(targetPos);

			enabled = false;
		}
	}

	public void SetTarget(Vector2 target, float flyingAngle,bool crash)
	{
		this.targetPos = target;
		enabled = true;

		this.crash = crash;

		Vector2 startPos = transform.position;

		Vector2 fromTo = target - startPos;

		// The fire vector is solved for a target to the right, then mirrored back when the target
		// lies to the left.
		bool changedDir = fromTo.x < 0f;

		if(changedDir)
		{
			fromTo.x = -fromTo.x;
		}

		Vector2 fireVector = GameMath.FireVectorToHitTargetAtMinAngle(ref flyingAngle, fromTo);

		// Crashers are launched 20 to 30 percent too fast, so they overshoot.
		if(crash)
			fireVector *= UnityEngine.Random.Range(1.2f,1.3f);

		if(changedDir)
		{
			fromTo.x = -fromTo.x;
			fireVector.x = -fireVector.x;
		}

		vel = fireVector;

		if(crash)
		{
			//time to land on the ground
			float time = GameMath.TimeToReachY(GroundSpriteCreator.groundYPosition - startPos.y, vel.y);

			landingTime = Time.time + time;

			targetPos.x = startPos.x + (time * vel.x);
			targetPos.y = GroundSpriteCreator.groundYPosition;
		}
		else
		{
			// Flight time is horizontal distance over horizontal speed. Both are mirrored
			// together, so the result stays positive.
			landingTime = Time.time + fromTo.x / vel.x;
		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.DrawWireSphere(targetPos, 1f);
	}
}
