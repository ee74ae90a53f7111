/*
 * Turns rabbits that stay inside its trigger into gold. Each one is killed, one coin pops per unit
 * of value multiplier, gold is credited and the one-shot animations under the parent play.
 * Decorative hands, their count set by the collider's world width, drift within the collider's
 * local horizontal bound, and each kill pushes them vertically by distance. Start must run before
 * Update, since it builds the hand list and the bound. A static instances list is filled in Awake
 * and pruned in OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game.AI;
using Game.Audio;

public partial class Furnace : MultiplayerCopyable
{
	public static List <Furnace> instances;

	public void Awake ()
	{
		lineParentConnector = GetComponentInParent <LineParentConnector> ();
		if (instances==null)
		{
			instances = new List <Furnace> ();
		}
		instances.Add (this);
		
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		if (instances!=null)
		{
			instances.Remove (this);
		}
	}
	public const int handsPerUnit = 2;
	public const int maxNumOfHands = 500;
	private int numOfHands;
	public AnimationCurve handAnimCurve;
	public float goldPerKill = 1;

	[HideInInspector]
	public OneTimeAnimation[] oneTimeAnimChildren;
	[HideInInspector]
	public Bound1D furnaceLocalBound;
	[HideInInspector]
	public StructureRotator structureRotator;
	[HideInInspector]
	public LineParentConnector lineParentConnector;
	public override void Start ()
	{
		
		base.Start ();
		// Searching from the parent collects animations on siblings as well as on this object.
		oneTimeAnimChildren = transform.parent.GetComponentsInChildren <OneTimeAnimation>();
		hands = new List<FurnaceHand> ();
		boxColl = GetComponent <BoxCollider2D> ();
		// Hand count scales with world width, capped at maxNumOfHands: a collider 5.2 wide at scale 1
		// gives 5.2*2 = 10.4, truncated to 10 hands.
		numOfHands = (int) Mathf.Min (boxColl.size.x*transform.localScale.x*handsPerUnit, maxNumOfHands);
		furnaceLocalBound = boxColl.GetLocalBound1D ();

		// Fills hands up
		IntializeHands ();
	}

	public void IntializeHands ()
	{
		// Only tops up to numOfHands; a second call never removes hands.
		while(hands.Count < numOfHands)
		{
			FurnaceHand furnaceHand = new FurnaceHand ();
			hands.Add (furnaceHand);
			furnaceHand.spriteRend = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetFurnaceHandPrefab ().GetComponent <SpriteRenderer> ();
			furnaceHand.belongingFurnace = this;
			// Parented without keeping world position, so the local X and Z set next are relative
			// to the furnace.
			furnaceHand.spriteRend.transform.SetParent (transform, false);
			furnaceHand.spriteRend.transform.SetLocalZ (0.1f);
			furnaceHand.spriteRend.transform.SetLocalX (UnityEngine.Random.Range (furnaceLocalBound.min, furnaceLocalBound.max));
		}
	}
	private BoxCollider2D boxColl;
	public List<FurnaceHand> hands;
	private void Update ()
	{
		foreach (FurnaceHand hand in hands)
		{
			hand.Update (this);
		}
	}

	#region MULTIPLAYER by adding
	public partial class FurnaceHand
	{
		/// <summary>
		/// Time.time after which a new target speed is picked; it stays 0 unless Intialize runs, so
		/// the first Update then picks one.
		/// </summary>
		public float timeOfNextAclChange;
		public Furnace belongingFurnace;
		public SpriteRenderer spriteRend;
		private float targetXVel;
		public Vector2 vel;

		/// <summary>
		/// Top is the smaller value, so the Clamp in Update gets min below max.
		/// </summary>
		public const float maxLocalTop = -0.025f;
		public const float maxLocalBot = 0.779f;
		public const float maxVel = 2.2f;
		public const float aclRange = 1.5f;
		public const float acl = 0.5f;
		public const float verticalAcl = 2;
		public const float timeBetweenTargetAclChanges = 6;
		public FurnaceHand ()
		{
		}
		public void Intialize ()
		{
			timeOfNextAclChange = UnityEngine.Random.Range (0, timeBetweenTargetAclChanges);
		}
		public void Update (Furnace belongingFurnace)
		{
			Vector2 pos2D = (Vector2) spriteRend.transform.localPosition;
			// Eases vel toward (targetXVel, -1), so with no pushes hands drift toward negative
			// local y, where the clamp stops them at maxLocalTop.
			vel = Vector2.Lerp (vel, new Vector2 (targetXVel, -1), Time.deltaTime * acl);
			if (timeOfNextAclChange < Time.time)
			{
				timeOfNextAclChange = Time.time + timeBetweenTargetAclChanges;
				// Cos of a uniform angle in [0, π] lies in [-1, 1], mapped onto [-2.2, 2.2];
				// speeds near the ends come up more often than near 0.
				targetXVel = GameMath.Map (Mathf.Cos (UnityEngine.Random.Range (0,Mathf.PI)), -1, 1, -maxVel, maxVel);
			}

			// Doing the actual movement:
			Vector2 amoutToMove = vel*Time.deltaTime;
			Vector2 finalPosHypothetical = pos2D + amoutToMove;
			// Horizontal Bounds check:
			if (finalPosHypothetical.x < belongingFurnace.furnaceLocalBound.min)
			{
				// Both current and target speeds point inward, so the easing does not steer the
				// hand back out.
				vel.x = Mathf.Abs (vel.x);
				targetXVel = Mathf.Abs (targetXVel);
			}
			else if (finalPosHypothetical.x > belongingFurnace.furnaceLocalBound.max)
			{
				vel.x = -Mathf.Abs (vel.x);
				targetXVel = -Mathf.Abs (targetXVel);
			}

			// Vertical Bounds check:
			if (finalPosHypothetical.y > maxLocalBot || finalPosHypothetical.y < maxLocalTop)
			{
				// Outside the vertical band the vertical speed is reset to a small negative value;
				// the clamp below holds the position in the band.
				vel.y = -0.01f;
			}
			// Recomputed with the corrected velocity so a bounce takes effect this frame.
			amoutToMove = vel*Time.deltaTime;
			finalPosHypothetical = pos2D + amoutToMove;
			finalPosHypothetical.y = Mathf.Clamp (finalPosHypothetical.y, maxLocalTop, maxLocalBot);


			spriteRend.flipX = amoutToMove.x < 0;
			spriteRend.transform.SetLocalXY (finalPosHypothetical);
		}

	}
	public override bool ShouldBeCopied ()
	{
		// Copied unless an active, enabled rotator is assigned.
		return !structureRotator || !structureRotator.isActiveAndEnabled;
	}

	public override GameObject GetVisualCopy ()
	{
		// The copy is made from the parent; colliders and Furnace are removed, so it cannot take
		// rabbits.
		GameObject ret = Instantiate (transform.parent.gameObject);
		ret.transform.position = transform.parent.position;
		ret.transform.rotation = transform.parent.rotation;
		Collider2D [] colliders = ret.GetComponentsInChildren <Collider2D> ();
		for (int i = 0; i < colliders.Length; i++)
		{
			Destroy (colliders[i]);
		}

		Destroy (ret.GetComponentInChildren <Furnace> ());
		return ret;
	}
	#endregion

	private void OnTriggerStay2D (Collider2D coll)
	{

		if (coll.CompareTag ("Rabbit"))
		{
		
			Health health = coll.GetComponent <Health> ();
			// Only an active, enabled Health is paid out.
			if (health.isActiveAndEnabled)
			{
				UnitSFXAudio.PlayFurnaceGold (health.transform.position.x);
				float valueMulti = health.ValueMulti ();

				// Vals and Graphics:
				PopupSprite.SpawnCoinAtPoint(coll.transform.position + transform.up*0.7f, -transform.up*3);
				// One coin always, plus one per loop step: valueMulti 3 or 2.5 both run i = 1, 2,
				// giving 3 coins.
				for (int i = 1; i < valueMulti; i ++)
				{
					PopupSprite.SpawnCoinAtPoint(coll.transform.position + (Vector3) UnityEngine.Random.insideUnitCircle*0.2f +transform.up*0.7f, -transform.up*3 + (Vector3) UnityEngine.Random.insideUnitCircle*0.4f);
				}
				health.QuiteKill ();
				// Credit is goldPerKill × valueMulti, e.g. 1 × 3 = 3 gold.
				PlayerScript.currentGold += goldPerKill*valueMulti;


				for (int i = 0; i < oneTimeAnimChildren.Length; i ++)
				{
					oneTimeAnimChildren[i].Play ();
				}
				// Hands
				foreach (FurnaceHand hand in hands)
				{
					float yeah = Mathf.Abs (transform.InverseTransformPoint (health.transform.position).x - hand.spriteRend.transform.localPosition.x);
					// The distance is never negative, so it maps 0–5 onto 0–π. Distance 0 gives
					// cos 1 (push +1), 2.5 gives π/2 (no push), and 5 or more gives π (push −1).
					yeah = GameMath.Map (Mathf.Clamp (yeah, -5, 5), -5, 5, -Mathf.PI, Mathf.PI);
					hand.vel.y += Mathf.Cos (yeah) * 1;
				}
			}

		}
	}



    
}
