/*
 * Tracks a bunny's life stage from Baby through Teen to Grown. Each fixed step it promotes the
 * bunny once its age passes the matching threshold, adds health for that stage and rebuilds a
 * stage-specific sprite controller for its race. Only grown bunnies run the breeding logic each
 * step. For a newborn, OnBornAwake hands this handler to the breeding state, and OnBornStart
 * grants the health of any stages already passed and restarts the age clock.
 */
using UnityEngine;

namespace Game.AI
{
	public class BunnyAgeHandler : MonoBehaviour
	{
		public const int numberOfRaces = 7;
		[HideInInspector]
		public SpriteController spriteController;
		[HideInInspector]
		public float timeOfBirth;
		[HideInInspector]
		public Health health;
		[SerializeField]
		public BunnyStage stage;
		[SerializeField]
		public bool randomStage;
		[SerializeField]
		public BunnyBreedingAI bunnyBreeding;
		[HideInInspector]
		public Animal.InheritnesManager inheritanceManager;
		[SerializeField]
		public float teenAge = 10f;
		[SerializeField]
		public float GrownAge = 20f;
		[SerializeField]
		public float teenHPGain = 10f;
		[SerializeField]
		public float grownHPGain = 15f;
		[SerializeField]
		public bool randomRace = true;
		[SerializeField]
		public bool startAsABaby = true;
		[SerializeField]
		public Race race = Race.White;

		public float age => Time.time - timeOfBirth;

		public void Awake()
		{
			health = GetComponent<Health>();
			inheritanceManager = GetComponent<Animal.InheritnesManager>();
			if (randomStage)
			{
				stage = BunnyManager.GetRandomAge();
			}
		}

		public void Start()
		{
			SetSpriteController();
		}

		public void OnBornAwake()
		{
			bunnyBreeding.Setup(this);
		}

		public void OnBornStart()
		{
			if (stage == BunnyStage.Grown)
			{
				health.AddHealth(teenHPGain);
				// A bunny born Grown gets both gains, 10 + 15 = 25 extra health with defaults,
				// matching what a Baby collects by growing up.
				health.AddHealth(grownHPGain);
			}
			else if (stage == BunnyStage.Teen)
			{
				health.AddHealth(teenHPGain);
			}
			timeOfBirth = Time.fixedTime;
			SetSpriteController();
		}

		private void FixedUpdate()
		{
			if (stage == BunnyStage.Baby)
			{
				// At most one promotion happens per fixed step. With defaults, Baby becomes Teen
				// at age 10 s and Teen becomes Grown at age 20 s, counted from birth and not from
				// becoming Teen.
				if (age > teenAge)
				{
					stage = BunnyStage.Teen;
					SetSpriteController();
					health.AddHealth(teenHPGain);
				}
			}
			else if (stage == BunnyStage.Teen)
			{
				if (age > GrownAge)
				{
					stage = BunnyStage.Grown;
					SetSpriteController();
					health.AddHealth(grownHPGain);
				}
			}
			else
			{
				bunnyBreeding.FixedUpdate();
			}
			// This relies on spriteController already being set, which Start does before the first
			// FixedUpdate.
			spriteController.UpdateSprite();
		}

		public void SetSpriteController()
		{
			if (stage == BunnyStage.Baby)
			{
				spriteController = new BabySpriteController(GetComponent<Animal.MovementManager>(), race);
			}
			else if (stage == BunnyStage.Teen)
			{
				spriteController = new TeenSpriteController(GetComponent<Animal.MovementManager>(), race);
			}
			else
			{
				spriteController = new GrownSpriteController(GetComponent<Animal.MovementManager>(), race);
			}
		}
	}
}
