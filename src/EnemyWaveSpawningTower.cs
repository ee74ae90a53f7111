/*
 * Spawns scripted daily waves from a launch point. Each new cycle day takes the next DayWave, and
 * the last one repeats. A wave splits the day into spawnsPerDay evenly spaced trigger points. As
 * the clamped normalized time passes each point, every SpawnType tops its spawned count up to its
 * share of a randomized daily total. Bodies are launched as in the timed tower, and destroying
 * this tower resizes its Expansion.
 */
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyWaveSpawningTower : MonoBehaviour {
	[Serializable]
	public class DayWave {
		public List<SpawnType> toSpawn;

		[HideInInspector]
		public List<float> normPointsToSpawn;
		[HideInInspector]
		public float normTimeBetweenSpawns;

		public void Reset(int numberOfSpawnsPerDay) {
			for (int i = 0; i < toSpawn.Count; i++) {
				toSpawn[i].ResetSpawnValues();
				}

			normPointsToSpawn = new List<float>();

			// Six spawns per day gives points 0, 1/6 ... 5/6 and a step of 1/6.
			for (int i = 0; i < numberOfSpawnsPerDay; i++) {
				normPointsToSpawn.Add((float)i / (float)numberOfSpawnsPerDay);
				}

			normTimeBetweenSpawns = 1f / numberOfSpawnsPerDay;
			}

		public void SpawnCreatures(float normalizedTime, List<Rigidbody2D> creatures) {

			// Walks backwards so RemoveAt doesn't shift unvisited points; each passed point fires
			// once and is then gone.
			for (int i = normPointsToSpawn.Count-1; i >= 0; i--) {
				if (normPointsToSpawn[i] < normalizedTime) {
					normPointsToSpawn.RemoveAt(i);
					for (int j = 0; j < toSpawn.Count; j++) {
						// Asks for one step ahead, so the point at 0 fires just after day start
						// and already releases about a sixth of each total.
						toSpawn[j].SpawnCreatures(normalizedTime + normTimeBetweenSpawns, creatures);
						}
					}
				}

			}
		}

	[Serializable]
	public class SpawnType {
		public enum SpawnableCreature {
			NormalBunny, QueenBunny, BigQueenBunny
			}

		public SpawnableCreature type;

		[Header("spawn ^ (+-) v")]
		public int randomNumberToSpawn;

		[HideInInspector]
		public int spawnedSoFar;

		[HideInInspector]
		public int actualToSpawn;

		public int numbertoSpawn = 5;

		private Rigidbody2D GetCreature() {
			

			if(type == SpawnableCreature.NormalBunny) {
				BunnyManager.SetRandomRace();
				return BunnyManager.SpawnNew(Vector2.zero, BunnyManager.GetRandomAge()).rigidBod;
				} else if (type == SpawnableCreature.QueenBunny) {
				return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetQueenBunny().GetComponent<Rigidbody2D>();
				} else if (type == SpawnableCreature.BigQueenBunny) {
				return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishBigBossQueen().GetComponent<Rigidbody2D>();
				}

			return null;
			}

		public void ResetSpawnValues() {
			spawnedSoFar = 0;
			// Integer Random.Range excludes its max, so 5 with a spread of 2 gives 3 to 6.
			actualToSpawn = numbertoSpawn + UnityEngine.Random.Range(-randomNumberToSpawn, randomNumberToSpawn);
			Debug.Log(randomNumberToSpawn);
			}

		public void SpawnCreatures(float normalizedTime, List<Rigidbody2D> creatures) {
			// Truncation means the full total is reached only as the passed time approaches 1.
			int shouldBeSpawnedByNow = (int)(normalizedTime * actualToSpawn);

			while (spawnedSoFar < shouldBeSpawnedByNow) {
				Rigidbody2D r = GetCreature();
				creatures.Add(r);
				spawnedSoFar += 1;
				}

			Debug.Log("spSoFar: " + spawnedSoFar);
			}
		}
	public List<DayWave> dailyWaves;

	[Range(1,30)]
	public int spawnsPerDay = 6;
	[HideInInspector]
	public int currentDay;

	[HideInInspector]
	public DayWave currentDayWave;

	public GameObject spawningPoint;
	public Expansion expansion;

	private float minLaunchSpeed = 7;
	private float maxLaunchSpeed = 15;

	// Use this for initialization
	void Start () {
		currentDay = 0;
		}
	
	// Update is called once per frame
	void Update () {
		float rand = UnityEngine.Random.value;
		// Night clamps to 1, since the cycle runs 0..1 for day and 1..2 for night.
		float normTime = Mathf.Clamp01((SkirmishDayNightCycle.normTime));

		SpawnNextBatch(normTime);

		// The day switch runs after this frame's spawn, so a new wave applies from the next frame.
		if (currentDay < SkirmishDayNightCycle.dayNum) {
			StartNextDay();
			}
		}

	#region START_NEXT_DAY
	void StartNextDay() {
		currentDay = SkirmishDayNightCycle.dayNum;
		Debug.Log("!!");

		currentDayWave = dailyWaves[0];

		// Removing all but the last wave leaves that one to repeat on every later day.
		if(dailyWaves.Count > 1) {
			dailyWaves.RemoveAt(0);
			}

		currentDayWave.Reset( spawnsPerDay);

		}
	#endregion

	void OnDestroy() {

		if (!BunnyManager.applicationQuitting) {
			if (expansion && expansion) {
				expansion.Resize();
				}
			}
		}


	#region SPAWN_STUFF
	void SpawnNextBatch(float normTime) {
		List<Rigidbody2D> toSpawn = new List<Rigidbody2D>();

		currentDayWave.SpawnCreatures(normTime, toSpawn);


		for (int i = 0; i < toSpawn.Count; i++) {
			Vector2 pos = UnityEngine.Random.insideUnitSphere;
			Vector2 worldPoint = spawningPoint.transform.TransformPoint(pos);

			float speed = GameMath.Map(pos.y, -1, 1, minLaunchSpeed, maxLaunchSpeed);

			toSpawn[i].transform.position = worldPoint;
			toSpawn[i].velocity = speed * spawningPoint.transform.up;
			}
		}
	#endregion
	}
