using UnityEngine;
using Game.AI;
using Game.Audio;

/*
 * An object that represents the carrot person which stores very common methods
*/
public class EatableCarrotPerson : EatableObject
{
	// deaith animation enum
	public enum	DeathAnimation
	{
		queenAnimation,
		carrotAnimation
	}

	public static EatableCarrotPerson	queen;

	// Editor set variables
	[SerializeField]
	public float	maxHealth;
	[SerializeField]
	public float	intiallyDamaged;
	[SerializeField]
	public DeathAnimation	deathAnimation = DeathAnimation.carrotAnimation;
	[SerializeField]
	public bool		respawning = false;

	// Private variables
	public float	currentHealth;
	Vector3	startLocalPos;
	public bool		noDeathAudio;
	[HideInInspector]
	public SpriteBlinker	spriteBlinker;
	[HideInInspector]
	public Transform		startParent;
	[HideInInspector]
	public FlagManager		flagManager;
	[HideInInspector]
	public EscortUnit		escortUnit;
	[HideInInspector]
	public float			spawnTime;
	[HideInInspector]
	public CarrotUpgrader	carrotUpgrader;

	/*-----Overriden-----*/
	public override float	DamagedSineStart()
	{
		// Measures damage taken beyond the initial damage, so a fresh unit starts at 0.
		return maxHealth - intiallyDamaged - currentHealth;
	}

	/*-----MAIN METHODS-----*/
	// Used for initiation
	public void		Awake()
	{
		// start variables
		currentHealth = maxHealth - intiallyDamaged;
		spawnTime = Time.time;
		flagManager = GetComponent<FlagManager>();
		escortUnit = GetComponent<EscortUnit>();

		// register the queen on instantiation
		if (deathAnimation == DeathAnimation.queenAnimation)
			queen = this;
	}

	// get SpriteBlinker
	void	Start ()
	{
		spriteBlinker = GetComponentInChildren<SpriteBlinker>();
		carrotUpgrader = GetComponent<CarrotUpgrader>();
		startLocalPos = transform.localPosition;
		startParent = transform.parent;
	}

	/*-----OTHER METHODS-----*/
	// left mouse overridden method
	public override float	Eat(float amount)
	{
		// Take damagazed
		if (currentHealth < amount)
			currentHealth = 0;
		else
			currentHealth -= amount;

		// check if dead
		if (currentHealth <= 0)
		{
			GameObject		corpse = null;

			// if carrot
			if (deathAnimation == DeathAnimation.carrotAnimation)
			{
				// instiate object..
				corpse = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCarrotCorpse();

				// replace sprites on manager
				GroundDropAnimation	manager = corpse.GetComponent<GroundDropAnimation>();
				// Bounded by both arrays so mismatched sprite and part counts never index out of
				// range.
				for (int i = 0; i < carrotUpgrader.deathSprites.Length && i < manager.animationParts.Count; ++i)
					manager.animationParts[i].sprite = carrotUpgrader.deathSprites[i];

				// play sound if not disabled
				if (noDeathAudio == false)
					UnitVoiceAudio.PlayCarrotDeath(transform.position.x);
			}
			// if queen
			else
			{
				// instiate object
				corpse = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetQueenCorpse();

				// play death sound
				UnitVoiceAudio.PlayPrincessDeath(transform.position.x);
			}
			
			// get z pos and unit pos
			corpse.transform.SetZ(Random.Range(0.8f, 0.81f));

			// set position...
			corpse.transform.SetX(transform.position.x);

			// if this is a respawning carrot.. re-run everything
			if (respawning)
			{
				// set back to start position
				transform.SetParent(startParent);
				transform.SetLocalXY(startLocalPos);

				// restore health
				currentHealth = maxHealth + 1;

				// set flag...
				flagManager.flag.transform.SetX(transform.position.x);
				UnitControl.ReleaseIfSelected(flagManager.flag);
				// Resetting spawnTime gives one second in which Eatable returns false.
				spawnTime = Time.time;
				ElevatorPlatform	elevator = GetComponentInParent<ElevatorPlatform>();
				if (elevator)
					elevator.TryFreeUnit(flagManager.unitMovement);
			}
			// normaly destroy it
			else
			{
				// The sprite is hidden right away while the object is destroyed through the game
				// helper.
				AiHelper.GameDestroy(gameObject);
				if (spriteBlinker)
					spriteBlinker.SetSpriteRendEnabled(false);
			}

			// fix filpX!
			corpse.GetComponent<SpriteRenderer>().flipX = GetComponent<SpriteRenderer>().flipX;
		}
		// if not
		else if (spriteBlinker)
		{
			// blink for half second
			spriteBlinker.blinkFor(0.5f);
		}

		return (currentHealth);
	}

	// Destory function
	public void		Kill()
	{
		// 5000 serves as damage large enough to kill in one call.
		Eat(5000);
	}

	// destroy but make the corpse appear in front of world builder
	public void		KillAndBringCorseToFront()
	{
		// Eat already spawns a corpse; this adds a second carrot corpse at the unit's own z,
		// regardless of death animation.
		Eat(5000);
		GameObject		corpse = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCarrotCorpse();
		corpse.transform.SetX(transform.position.x);

		// replace sprites on manager
		GroundDropAnimation	manager = corpse.GetComponent<GroundDropAnimation>();
		for (int i = 0; i < carrotUpgrader.deathSprites.Length && i < manager.animationParts.Count; ++i)
			manager.animationParts[i].sprite = carrotUpgrader.deathSprites[i];
		
		// get z pos and unit pos
		corpse.transform.SetZ(transform.position.z);
	}

	// true if this script is "alive"
	public override bool	Eatable()
	{
		// Units cannot be eaten in the first second after spawning or respawning.
		return (currentHealth > 0 && Time.time - spawnTime > 1f && this);
	}

	// override color
	public override Color	color()
	{
		return (deathAnimation == DeathAnimation.carrotAnimation ? new Color(0.83137256f, 0.34901962f, 0.14901961f) : new Color(0.9254902f, 0.24705882f, 0.24705882f));
	}

	// add health
	public void			AddHealth(float amount)
	{
		// Max and current rise together, so the missing amount stays the same.
		maxHealth += amount;
		currentHealth += amount;
	}
	public override float	NormalisedHealth()
	{
		return (currentHealth / maxHealth);
	}
}
