using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Game.Audio;
using Game.AI;

public class EatableObjectives : EatableObject
{
	public const float zPos = 1f;

	// instances...
	public static List<EatableObjectives>	instances;
	public static List<EatableObjectives>	orderedInstances;
	/// <summary>
	/// Reset through the pre-level-change callback registered in Awake, then counted up per
	/// windmill.
	/// </summary>
	public static int	numberOfWindmillsThisLevel;

	/*-----Serial Public Variables-----*/
	// Editor set Categories
	[SerializeField]
	public float			resources = 1000.0f;
	public List<Sprite>		sprites;
	public Sprite			deadSprite;

	[SerializeField]
	public float			damagedAtStart;

	[HideInInspector]
	public float			currentResources;

	[SerializeField]
	public float			timeBetweenWarnings = 4;

	[HideInInspector]
	public float			spriteDivider;

	public bool				dead = true;

	[SerializeField]
	public SpriteRenderer	spriteRenderer;

	[HideInInspector]
	public KingShake		kingShake;

	[HideInInspector]
	public float			timeForNextWarning;

	public bool				tutorialObjective;

	[HideInInspector]
	public UnityEvent		onDeath;

	// hidden variables
	private static UnityAction	fx;


	/*-----Overriden-----*/
	public override float	DamagedSineStart()
	{
		return resources - damagedAtStart - currentResources;
	}

	/*-----MAIN METHODS-----*/
	public static int NumberOfMagicWheatsAlive()
	{
		int numAlive = 0;

		// return zero if there is no list of instances
		if (instances == null)
			return (numAlive);

		// Go through the instances...
		for (int i = 0; i < instances.Count; ++i)
		{
			if (instances[i] != null)
				numAlive++;
		}
		return (numAlive);
	}
	public static int numberOfDestroyedWindmills
	{
		get
		{
			// Destroyed count is windmills created this level minus those still listed.
			return (numberOfWindmillsThisLevel - NumberOfMagicWheatsAlive());
		}
	}

	public static void	OnPreLevelLoad()
	{
		numberOfWindmillsThisLevel = 0;
	}

	// Initiate
	public void Awake ()
	{
		// add instances if not added
		if (instances == null)
			instances = new List<EatableObjectives>();

		// Create events---
		onDeath = new UnityEvent();

		// Make collider a trigger...
		GetComponent<Collider2D>().isTrigger = true;

		// set instances...
		kingShake = GetComponentInChildren<KingShake>();

		// work out max resources
		currentResources = resources;
		currentResources -= damagedAtStart;
		// Example: 1000 resources and 4 sprites give one sprite step per 250 damage.
		spriteDivider = resources / sprites.Count;

		instances.Add(this);
		timeForNextWarning = 0;

		// fix position...
		transform.SetZ(zPos);

		// update number of windmills
		numberOfWindmillsThisLevel++;


		// setup intiator...
		LevelLoader.AddPreLevelChange(OnPreLevelLoad);
	}

	// Use this for initialization
	public void Start ()
	{
		// create ordered instance list
		if (orderedInstances == null)
			orderedInstances = new List<EatableObjectives>();

		// try to find a good postion to add
		Vector2		selfPos = transform.position;

		// go through ordered list
		bool		added = false;
		// Keeps orderedInstances sorted by x ascending; its index identifies the windmill in the
		// network release event.
		for (int i = 0; i < orderedInstances.Count; ++i)
		{
			Vector2		otherPos = orderedInstances[i].transform.position;

			// if found one postion that is before ours...
			if (selfPos.x < otherPos.x)
			{
				added = true;
				orderedInstances.Insert(i, this);
				break;
			}
		}

		if (added == false)
			orderedInstances.Add(this);
	}

	/*-----OTHER METHODS-----*/
	// update health...
	public void	SetHealth(float newMaxHealth)
	{
		resources = newMaxHealth;
		currentResources = newMaxHealth;
	}

	// Called when right mouse button pressed
	public override float Eat(float amount)
	{
		// every right click does this
		if (kingShake)
			kingShake.Eaten();

		// if the amount the windmills have...
		float		eaten;

		// Set fire if resources =  0
		if (currentResources <= amount)
		{
			// all remaining resources given
			if (tutorialObjective)
			{
				// do tutorial bit...
				GetComponent<BoxCollider2D>().enabled = false;
				if (kingShake)
					kingShake.Release();

				// Destroy JumpAttractor
				JumpAttractor	jumpAtract = GetComponent<JumpAttractor>();
				if (jumpAtract != null)
					Destroy(jumpAtract);

				// Turnoff Script
				enabled = false;

				// The tutorial windmill stays in the instance list, so it does not trigger the
				// game-over check.
				eaten = currentResources;
				currentResources = 0;

				// play intro on magic wheat!!!!
				WizardOutAnimation.intiateSequence = true;

				// Remove Health Instance...
				UnitHealthDisplayer		healthInstance = GetComponentInChildren<UnitHealthDisplayer>();
				if (healthInstance)
					healthInstance.gameObject.SetActive(false);
			}
			else
			{
				// Rest
				eaten = currentResources;
				currentResources = 0;

				// Dead sprite
				RemoveFromList();
				spriteRenderer.sprite = deadSprite;

				// Release if shaking
				if (kingShake)
					kingShake.Release();

				// Destroy JumpAttractor
				JumpAttractor	jumpAtract = GetComponent<JumpAttractor>();
				if (jumpAtract != null)
					Destroy(jumpAtract);

				// Remove Health Instance...
				UnitHealthDisplayer		healthInstance = GetComponentInChildren<UnitHealthDisplayer>();
				if (healthInstance)
					Destroy(healthInstance.gameObject);

				// Send event...
				if (MultiplayerManager.isActive && NetworkingBGControl.localPlayer)
					NetworkingBGControl.localPlayer.IntiateEatableObjectiveRelease(orderedInstances.IndexOf(this));

				// Turnoff collider...
				GetComponent<BoxCollider2D>().enabled = false;
				enabled = false;
			}

			// invoke event
			onDeath.Invoke();
			// Listeners are cleared so death handlers fire only once.
			onDeath.RemoveAllListeners();
		}
		else 
		{
			currentResources -= amount;
			eaten = amount;
			UpdateSprite();
		}	




		// if time
		if (timeForNextWarning < Time.fixedTime)
		{
			// update time
			timeForNextWarning = Time.fixedTime + timeBetweenWarnings;

			// do and audio hit...
			GeneralCallOuts.PlayWindmillUnderAttack(transform.position.x);
			PopupPopulationAlert.DoPopup();
		}

		return (eaten);
	}

	public override bool	Eatable()
	{
		return (gameObject != null);
	}

	// Update sprites
	public void	UpdateSprite()
	{
		// Alter Image
		int index = (int)Mathf.Max((resources - currentResources) / spriteDivider, 0);
		if (index >= 0 && index < sprites.Count)
			spriteRenderer.sprite = sprites[index];
	}	

	public override Color	color()
	{
		return (new Color(170.0f / 255, 177.0f / 255, 162.0f / 255)); // grayish
	}

	// remove from lkist
	public void	OnDestroy()
	{
		RemoveFromList();
		if (orderedInstances != null)
			orderedInstances.Remove(this);
	}

	// remove from list
	public void		RemoveFromList()
	{
		if (instances != null)
			instances.Remove(this);

		// if this is the last ...
		for (int i = 0; i < instances.Count; ++i)
		{
			if (instances[i] != null && instances[i].isActiveAndEnabled)
				return;
		}

		// if no more windmills... game over
		BadgePerson.pointOfInterest = transform.position.x;
		BadgePerson.timePreVictory = 1;
		BadgePerson.timePreSlowMo = 0;

		// do bad game over if current resource == 0
		if (currentResources <= 0)
			PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.WindmillEaten);
	}

	public override float	NormalisedHealth()
	{
		return (currentResources / resources);
	}

	// Set up wind mill for preview game
	public void		KillWindmillEnable()
	{
		// kill all lose conditions
		Destroy(GetComponent<JumpAttractor>());
		Destroy(GetComponent<JumpInducer>());
		DestroyImmediate(GetComponent<AddHealthDisplayer>());
		UnitHealthDisplayer		healthInstance = GetComponentInChildren<UnitHealthDisplayer>();
		if (healthInstance)
			Destroy(healthInstance.gameObject);
		Destroy(GetComponent<Collider2D>());
		DistanceJoint2D		joint = GetComponentInChildren<DistanceJoint2D>();
		if (joint)
			Destroy(joint.gameObject);

		// Leaves a decorative windmill with no collider, jump triggers or health display.
		Destroy(this);
	}
}
