/*
 * Runs a repeating timer that spawns a giant every timeBetweenGiantSpawns seconds, starting after
 * timeBeforeFirstAttack. The witch's triggered flag is raised during the last timeForWitchAttack
 * seconds of each wait. updateFunction holds the current step, and each spawn restarts the wait.
 */
using System.Collections.Generic;
using UnityEngine;
public class WitchGiantSpawning : MonoBehaviour
{
	public WitchControl witch;
	public IceCreamShopOwner shopOwner;
	public Transform spawningPoint;
	public List<GiantFountain> fountains;
	private UnityEngine.Events.UnityAction updateFunction;
	public float timeBeforeFirstAttack = 10;
	public float timeBetweenGiantSpawns = 33;
	public const float timeForWitchAttack = 5;
	[HideInInspector]
	public float timeOfNextSpawn;
	public Transform[] spawningPoints;
	private int giantsSpawned;
	void Start()
	{
		// The order matters: StartWaitingForNextSpawn sets the full interval, and the next line
		// then replaces it with the shorter first delay.
		StartWaitingForNextSpawn();
		timeOfNextSpawn = Time.time + timeBeforeFirstAttack;
	}
	void Update ()
	{
		updateFunction();
	}

	public void StartWaitingForNextSpawn()
	{
		timeOfNextSpawn = Time.time + timeBetweenGiantSpawns;
		witch.triggered = false;
		updateFunction = WaitForNextSpawn;
	}

	public void WaitForNextSpawn()
	{
		// With a spawn due at t=40, the witch turns on once fewer than 5 s remain, from just after
		// t=35.
		witch.triggered = (timeOfNextSpawn - Time.time) < timeForWitchAttack;
		if (timeOfNextSpawn < Time.time)
		{
			StartSpawningGiant();
		}
	}
	public void StartSpawningGiant()
	{
		SpawnGiant();
		StartWaitingForNextSpawn();
	}
	public void SpawnGiant()
	{
		Transform spawn = null;
		// Giant n uses spawningPoints[n] while entries last. With two entries, the third giant and
		// every later one use spawningPoint.
		if (spawningPoints.Length <= giantsSpawned)
		{
			spawn = spawningPoint;
		}
		else
		{
			spawn = spawningPoints[giantsSpawned];
		}
		GameObject giantMoment = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetGiant();
		giantMoment.transform.SetParent(fountains[0].transform.parent);
		GiantController newGiant = giantMoment.GetComponent<GiantController>();
		newGiant.instantiated = true;
		// Start is called directly here, after instantiated is set, so its setup runs before
		// StartFlyingTowardsFountainImmediate in the same frame.
		newGiant.Start();
		newGiant.StartFlyingTowardsFountainImmediate();

		GiantHealth giantHealth = newGiant.GetComponent<GiantHealth>();
		if (giantHealth)
		{
			giantHealth.boss = true;
		}

		// Each giant gets its own copy of the fountain list rather than sharing this component's
		// list.
		newGiant.giantFountains = new List<GiantFountain>(fountains);
		newGiant.transform.SetX(spawn.transform.position.x);
		// Each giant gets a distinct depth: 0.9991, then 1.0001, and so on, 0.001 apart.
		newGiant.transform.SetZ(0.9991f + (giantsSpawned * 0.001f));

		newGiant.gameObject.AddComponent<LinearAlphaOverTime>().changeOverTime = 1;
		// Starting at zero alpha with LinearAlphaOverTime makes the giant fade in.
		newGiant.spriteRend.SetAlpha(0);
		giantsSpawned++;
	}
}
