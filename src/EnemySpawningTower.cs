/*
 * Launches bunnies from a spawn point in batches every timeBetweenSpawns seconds of daytime. Each
 * SpawnType tracks a target count that grows with the tower's scaled timeAlong and a day-based
 * power curve. A spawn chance steered toward that target decides how many of 50 trials per batch
 * produce a creature. Batches are pooled, shuffled and launched upward, and destroying the tower
 * outside quit resizes its Expansion.
 */
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawningTower : MonoBehaviour {
	[Serializable]
	public class SpawnType {
		public enum SpawnableCreature {
			NormalBunny, QueenBunny,BigQueenBunny
			}

		public int daysToStartSpawning;
		public SpawnableCreature toSpawn;

		[Header("How much will this be affected by the power curve")]
		public float powerCurveScale;

		[HideInInspector]
		public float spawnedSoFar;
		/// <summary>
		/// Per-trial probability, carried between batches so spawning ramps rather than jumps.
		/// </summary>
		private float chancesToSpawn;

		[HideInInspector]
		public bool startedSpawning;
		[HideInInspector]
		public float startTime;
		public float avgPerSecond = 1;

		/// <summary>
		/// Any value of zero or below leaves the target uncapped.
		/// </summary>
		[Header("If 0 than there is no max")]
		public int maxSpawned = -1;

		private void Reset() {

			}

		private Rigidbody2D GetCreature() {
			spawnedSoFar += 1;

			if (toSpawn == SpawnableCreature.NormalBunny) {
				BunnyManager.SetRandomRace();
				return BunnyManager.SpawnNew(Vector2.zero, BunnyManager.GetRandomAge()).rigidBod;
				}else if(toSpawn == SpawnableCreature.QueenBunny) {
				return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetQueenBunny().GetComponent<Rigidbody2D>();
				}else if(toSpawn == SpawnableCreature.BigQueenBunny) {
				return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishBigBossQueen().GetComponent<Rigidbody2D>();
				}

			return null;
			}

		/// <summary>
		/// Moves the chance 0.07 toward spawning while behind the target and 0.07 away otherwise,
		/// clamped to 0..1; from 0 it takes 15 behind-steps to reach 1.
		/// </summary>
		private void UpdateChanceToSpawn(int shouldBeSpawnedByNow) {
			if (shouldBeSpawnedByNow > spawnedSoFar) {
				chancesToSpawn += 0.07f;
				}else {
				chancesToSpawn -= 0.07f;
				}

			chancesToSpawn = Mathf.Clamp01(chancesToSpawn);
			}

		private int GetShouldBeSpawnedByNow(EnemySpawningTower spawningTower) {
			return (int)(avgPerSecond * (spawningTower.timeAlong - startTime));
			}

		public void SpawnCreatures(EnemySpawningTower spawningTower, List<Rigidbody2D> creatures) {
			int shouldBeSpawnedByNow = GetShouldBeSpawnedByNow(spawningTower);

			// Before the start day the target is zero, so the chance keeps falling.
			if (SkirmishDayNightCycle.dayNum < daysToStartSpawning) {
				shouldBeSpawnedByNow = 0;
				}else {

				if (!startedSpawning) {
					startedSpawning = true;

					// A type active from day 0 counts from the tower's start, while later types
					// count from the moment they first activate.
					if (daysToStartSpawning == 0) {
						startTime = 0;
						}else {
						startTime = spawningTower.timeAlong;
						}

					shouldBeSpawnedByNow = GetShouldBeSpawnedByNow(spawningTower);
					}
				}

			// Scales by (1 + powerCurveMulti * powerCurveScale): a base of 20 with multi 0.5 and
			// scale 2 gives 40.
			shouldBeSpawnedByNow = (int)(shouldBeSpawnedByNow + shouldBeSpawnedByNow * spawningTower.powerCurveMulti * powerCurveScale);

			if (maxSpawned > 0 && maxSpawned < shouldBeSpawnedByNow) {
				shouldBeSpawnedByNow = maxSpawned;
				}

			UpdateChanceToSpawn(shouldBeSpawnedByNow);

			// The chance is re-evaluated after each trial, so one batch adds at most 50 creatures
			// of this type.
			for (int i = 0; i < 50; i++) {

				if (UnityEngine.Random.value < chancesToSpawn) {
					creatures.Add(GetCreature());
					}

				UpdateChanceToSpawn(shouldBeSpawnedByNow);
				}

			}
		}

	public List<SpawnType> spawnTypes;

	public AnimationCurve powerScaleCurve;

	[Header("Day time to reach 1 time in the curve ^")]
	public int daysToReachEndOfCurve = 5;

	public float powerCurveMulti {
		get {
			// daysCounter is a float, so 2.5 days with 5 days to the end evaluates the curve at
			// 0.5.
			return powerScaleCurve.Evaluate(SkirmishDayNightCycle.daysCounter / daysToReachEndOfCurve);
			}
		}

	public float timeBetweenSpawns = 3;
	public GameObject spawningPoint;

	public Expansion expansion;

	[HideInInspector]
	public float timeAlong;
	[HideInInspector]
	public float timeForNextSpawn;

	private float minLaunchSpeed = 7;
	private float maxLaunchSpeed = 15;

	void Start() {
		timeForNextSpawn = timeBetweenSpawns;
		}
	
	// Update is called once per frame
	void Update() {
		// Zeroing the countdown at night makes the first daytime frame spawn a batch at once.
		if (SkirmishDayNightCycle.isNight) {
			timeForNextSpawn = 0;
			return;
			}

		timeForNextSpawn -= Time.deltaTime;

		// timeAlong advances by the cycle's day-curve scale, so that curve paces every type's
		// target.
		timeAlong += Time.deltaTime * SkirmishDayNightCycle.dayCycleScale;
		if (timeForNextSpawn < 0) {
			SpawnNextBatch();
			}
		}

	#region SPAWN_STUFF
	void SpawnNextBatch() {
		timeForNextSpawn = timeBetweenSpawns;

		List<Rigidbody2D> toSpawn = new List<Rigidbody2D>();

		for (int i = 0; i < spawnTypes.Count; i++) {
			spawnTypes[i].SpawnCreatures(this, toSpawn);
			}

		toSpawn.Shuffle();

		for (int i = 0; i < toSpawn.Count; i++) {
			Vector2 pos = UnityEngine.Random.insideUnitSphere;
			Vector2 worldPoint = spawningPoint.transform.TransformPoint(pos);

			// The cast to Vector2 drops z, and pos.y in -1..1 is rescaled onto the 7..15 launch
			// speed along the spawn point's up.
			float speed = GameMath.Map(pos.y, -1,1, minLaunchSpeed, maxLaunchSpeed);

			toSpawn[i].transform.position = worldPoint;
			toSpawn[i].velocity = speed * spawningPoint.transform.up;
			}
		}
	#endregion

	void OnDestroy() {

		if (!BunnyManager.applicationQuitting) {
			if (expansion && expansion) {
				expansion.Resize();
				}
			}   
		}

	}
