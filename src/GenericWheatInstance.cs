using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Game.AI;
using Game.Animation;

public class GenericWheatInstance : EatableObject
{
	/// <summary>
	/// The multiplayer copy only carries position, rotation and sprite; no gameplay components.
	/// </summary>
	public class GenericWheatCopyManager : MultiplayerCopyable
{
	public override GameObject GetVisualCopy()
	{
		// get renderer
		SpriteRenderer	rend = GetComponent<SpriteRenderer>();

		// ready variable
		GameObject		copiedObject = new GameObject(name + "-copy");
		GenericWheatInstance	spotMovementManager = GetComponent<GenericWheatInstance>();

		// copy positition
		copiedObject.transform.position = transform.position;
		copiedObject.transform.rotation = transform.rotation;

		// create Sprite renderer
		if (rend)
			copiedObject.gameObject.AddComponent<SpriteRenderer>().sprite = rend.sprite;

		return (copiedObject);
	}
	public override bool ShouldBeCopied()
	{
		return (true);
	}
}

	// Public Variables
	public const float	destructionSpeed = 1f;
	public const float	animSpeed = 2f;

	// Editor set variables
	public List<SpriteFrame>			damageAnimation;
	public List<SpriteFrame>			destructionAnimation;
	public List<SpriteFrame>			reassemblyAnimation;
	public float						timeToRespawn = 10f;
	public Color						particleColor;

	// Editor set, but hidden variables
	[HideInInspector]
	public OneTimeAnimation		animator;

	[SerializeField]
	public float					maxResources = 5.0f;
	public float					currentResource;
	[HideInInspector]
	public Collider2D				coll;
	[HideInInspector]
	public UnityAction				updateAction;
	[HideInInspector]
	public float					timeTillRespawn;

	/*-----Overriden-----*/
	public override float	DamagedSineStart()
	{
		return maxResources - currentResource;
	}

	public const float zPos = 0.7301f;

	/*-----MAIN METHODS-----*/
	public virtual void		Awake()
	{
		animator = GetComponent<OneTimeAnimation>();
		coll = GetComponent<Collider2D>();
		// A copy manager is added on every Awake, so one per wheat instance.
		gameObject.AddComponent<GenericWheatCopyManager>();
		coll.isTrigger = true;
	}

	// Use this for initialization
	public virtual void	Start ()
	{
		ReEnable();

		// change wheat postion to acurrately fit in hut
		transform.SetZ(zPos);
	}

	// update to respawn wheats...
	public void	FixedUpdate ()
	{
		// called on update
		if (updateAction != null)
			updateAction();
	}

	/*-----OTHER METHODS-----*/
	// start forest respawn process
	public void	StartRespawn()
	{
		// Prevents the destruction animation and timer from restarting while a respawn is already
		// pending.
		if (updateAction == WaitForRespawn)
			return;
		// start destruction process
		animator.SetAnimation(destructionAnimation);
		animator.speedMulti = destructionSpeed;
		animator.Play();
		 updateAction = WaitForRespawn;
		timeTillRespawn = timeToRespawn;
	}

	// wait for respawn...
	public void	WaitForRespawn()
	{
		// start reasemble animations after time
		if (timeTillRespawn < 0)
		{
			animator.SetAnimation(reassemblyAnimation);
			animator.speedMulti = animSpeed;
			animator.Play();
			updateAction = WaitForRespawnAnimationEnd;
		}
		// if not yet, count down
		else
			timeTillRespawn -= Time.deltaTime;
	}

	// wait for animator to end
	public void	WaitForRespawnAnimationEnd()
	{
		// wait for animationt to end and play it back
		if (animator.isPlaying == false)
			ReEnable();
	}

	public override float	Eat(float amount)
	{
		float	resourcesEaten;

		// Add resources to the carft
		if (currentResource <= amount)
		{
			// full resources
			resourcesEaten = currentResource;
			currentResource = 0;

			// disable collider
			coll.enabled = false;

			// start respawn
			StartRespawn();
		}
		else
		{
			// not a full assemble ready to be built...
			currentResource -= amount;
			resourcesEaten = amount;

			// update alpha blend
			animator.SetNormalizedTime(1 - NormalisedHealth());
		}

		return (resourcesEaten);
	}

	public override Color	color()
	{
		return (particleColor);
	}

	public override float	NormalisedHealth()
	{
		return (currentResource / maxResources);
	}

	// Reset animations
	public void		ReEnable()
	{
		// reset variables
		currentResource = maxResources;
		coll.enabled = true;

		// reset animation
		animator.SetAnimation(damageAnimation);
		animator.Disable();
		animator.SetNormalizedTime(0);

		// remove it's update...
		updateAction = null;
	}

	/// <summary>
	/// Edibility follows the collider, which is off from full drain until ReEnable.
	/// </summary>
	public override bool	Eatable()
	{
		return (coll.enabled);
	}
}
