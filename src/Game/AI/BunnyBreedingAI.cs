/*
 * Serializable breeding state owned by a bunny's age handler. On each fixed step of a grown bunny
 * whose cooldown has passed, whose rigidbody is not kinematic and while a game is running, it
 * scans the rabbits layer within distanceToBreed and asks grown neighbours in turn to breed. A
 * partner that is itself ready spawns a baby of its own race midway between them and gives it the
 * initiator's DNA. The initiator's cooldown restarts once a partner accepts.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.AI
{
	[Serializable]
	public class BunnyBreedingAI
	{
		[SerializeField]
		public LayerMask rabbits;
		[SerializeField]
		public float distanceToBreed = 1f;
		[SerializeField]
		public float timeForRebreed = 5f;
		[HideInInspector]
		public float timeOfLastBirth;
		[HideInInspector]
		public BunnyAgeHandler bunnyAgeHandler;
		[HideInInspector]
		public Rigidbody2D rigidBod;

		/// <summary>
		/// Setup and a successful initiation set timeOfLastBirth up to 2 s in the future, so with
		/// defaults the wait is 5 to 7 s.
		/// </summary>
		public bool canBreed => Time.fixedTime - timeOfLastBirth > timeForRebreed && ((bool)rigidBod && !rigidBod.isKinematic);

		public BunnyBreedingAI(BunnyAgeHandler bunnyAgeHandler)
		{
			Setup(bunnyAgeHandler);
		}

		public void Setup(BunnyAgeHandler bunnyAgeHandler)
		{
			this.bunnyAgeHandler = bunnyAgeHandler;
			rigidBod = bunnyAgeHandler.GetComponent<Rigidbody2D>();
			timeOfLastBirth = Time.fixedTime + Random.Range(0f, 2f);
		}

		public void FixedUpdate()
		{
			if (!canBreed || !PlayerScript.inGame)
			{
				return;
			}
			Collider2D[] nearbyRabbits = Physics2D.OverlapCircleAll(bunnyAgeHandler.transform.position, distanceToBreed, rabbits);
			for (int i = 0; i < nearbyRabbits.Length; i++)
			{
				// This bunny's own collider is skipped.
				if (nearbyRabbits[i].gameObject == bunnyAgeHandler.gameObject)
				{
					continue;
				}
				BunnyAgeHandler otherHandler = nearbyRabbits[i].transform.GetComponent<BunnyAgeHandler>();
				if ((bool)otherHandler && otherHandler.stage == BunnyStage.Grown && otherHandler.bunnyBreeding.Breed(this))
				{
					timeOfLastBirth = Time.fixedTime + Random.Range(0f, 2f);
					break;
				}
			}
		}

		public bool Breed(BunnyBreedingAI with)
		{
			if (!canBreed)
			{
				return false;
			}
			Vector3 toPartner = with.bunnyAgeHandler.transform.position - bunnyAgeHandler.transform.position;
			BunnyManager.spawningRace = bunnyAgeHandler.race;
			Health health = BunnyManager.SpawnNew(bunnyAgeHandler.transform.position + toPartner / 2f, BunnyStage.Baby);
			// A failed spawn still returns true, so the initiator resets its cooldown while this
			// partner's cooldown stays unchanged.
			if (!health)
			{
				return true;
			}
			health.rigidBod.velocity = bunnyAgeHandler.health.rigidBod.velocity;
			timeOfLastBirth = Time.fixedTime;
			if ((bool)health)
			{
				health.ageHandler.inheritanceManager.AddDNA(with.bunnyAgeHandler.inheritanceManager.dna);
			}
			return true;
		}
	}
}
