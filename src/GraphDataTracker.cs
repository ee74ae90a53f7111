/*
 * Records a snapshot of game time, gold, population and building counts into a static list about
 * once per second. Pressing C copies the snapshots to the clipboard as tab-separated text.
 * Intialize creates the single instance on demand on a new empty GameObject. Its Start clears the
 * list and prepares SkirmishBuilding's building lists, which the snapshots then read.
 */
using Game.Audio;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GraphDataTracker : MonoBehaviour {
	public static GraphDataTracker instance;

	public class TimeStamp {

		public float time;

		public float gold;

		public int population;

		public int archeryTowers;
		public int springs;
		public int hayPiles;
		public int soldierHouses;
		public int archerHouses;
		}

	public static float timeBetweenRecordings = 1;
	public static List<TimeStamp> timeStamps;

	private float timeForNextRecording;

	public static void Intialize() {
		if (!instance) {
			instance = new GameObject(string.Empty).AddComponent<GraphDataTracker>();
			}
		}

	void Start () {
		timeForNextRecording = timeBetweenRecordings;
		timeStamps = new List<TimeStamp>();

		SkirmishBuilding.IntializeBuildingLists();
		}
	
	// Update is called once per frame
	void Update () {

		// The first snapshot comes on the frame after the countdown drops below zero, about one
		// interval in.
		if (timeForNextRecording < 0) {
			timeForNextRecording = timeBetweenRecordings;

			TimeStamp val = new TimeStamp();

			val.time = PlayerScript.gameTime;
			val.gold = PlayerScript.currentGold;
			val.population = BunnyManager.numberOfBunniesOfAllTypes;
			val.archeryTowers = SkirmishBuilding.archeryTower.Count;
			val.springs = SkirmishBuilding.spring.Count;
			val.hayPiles = SkirmishBuilding.haypile.Count;
			val.soldierHouses = SkirmishBuilding.soldierHouse.Count;
			val.archerHouses = SkirmishBuilding.archeryHouse.Count;

			timeStamps.Add(val);
			}

		timeForNextRecording -= Time.deltaTime;
		
		if(Input.GetKeyDown(KeyCode.C)) {
			GameMath.CopyToClipboard(GetDataAsString());
			}
		}

	public string GetDataAsString() {
		string data = string.Empty;

		Debug.Log(SkirmishBuilding.archeryTower.Count);

		for (int i = 0; i < timeStamps.Count; i++) {
			// Columns run time, population, gold, then towers, hay piles, springs, soldier houses
			// and archer houses, not in field order.
			data += timeStamps[i].time;
			data += '\t';
			data += timeStamps[i].population;
			data += '\t';
			data += timeStamps[i].gold;
			data += '\t';
			data += timeStamps[i].archeryTowers;
			data += '\t';
			data += timeStamps[i].hayPiles;
			data += '\t';
			data += timeStamps[i].springs;
			data += '\t';
			data += timeStamps[i].soldierHouses;
			data += '\t';
			data += timeStamps[i].archerHouses;
			data += '\n';
			}

		return data;
		}
	}
