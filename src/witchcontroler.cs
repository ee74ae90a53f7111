/*
 * Coroutine timeline that spawns numberOfGiantsToSpawn giants from the Resources helper. Before
 * each giant, the witch's triggered flag is raised for witchTimeBeforeSpawn seconds. Enabling the
 * component starts the loop. Each giant is parented under objectWithFountain, placed at
 * localSpawnGiant's x, given the shared fountain list, and passed the boss settings through
 * ProtocolBoss. Inspector ranges keep secondsBetweenGiants and timeBeforeStart between 10 and 120.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class witchcontroler : MonoBehaviour
{
	[Range(10f, 120f)]
	[Header("Adjust time to spawn")]
	public float secondsBetweenGiants;
	[Range(10f, 120f)] 
	public float timeBeforeStart;

	public int numberOfGiantsToSpawn = 2;
	public float witchTimeBeforeSpawn = 5f;

	public float alertTimeBeforeSpawn = 3f;
	public float alertTimeVel = 0.1f;
	[Header("Inform general Things to spawn")]
	public GameObject localSpawnGiant;
	public GameObject prefabGiant;
	public GameObject objectWithFountain;
	
	[Header("Inform witch Things to spawn")]
	public GameObject witch;
	public GameObject localPowerWitch;
	[HideInInspector]
	public float witchTimeWalinkg;
	
	[Header("Inform alert Things to spawn, and how much time before giant appear alert will online")]
	public GameObject alert;
	
	[Header("Health and other things to the new giant spawn")]
	[Range(0,10000)]
	public float newHealth = 10000f;
	
	public float newSpeed = 2;
	public float newDamageToFountainPerAttack = 100f;
	public float newWalkingTimeBetweenAttacks = 6f;
	public float newFountainTimeBetweenAttacks = 1f;

	[Header("If want to adjust things in giant prefab click Want to Use")]
	public bool wantToUse;
	public List<GiantFountain> giantFountains;
	[HideInInspector]
	public GameObject giantmoment;
	private void OnEnable()
	{
		StartCoroutine(SpawnLoop());
	}
	private IEnumerator SpawnLoop()
	{
		yield return new WaitForSeconds(0.1f);
		// With timeBeforeStart 30 and witchTimeBeforeSpawn 5, this waits 25 s, so the witch turns
		// on at about 25.1 s and the first giant arrives at about 30.1 s.
		yield return new WaitForSeconds(timeBeforeStart - witchTimeBeforeSpawn);
		// Defaults give 5 - 3 = 2 s of witch walking. The next two waits then total 2 + 3 = 5 s,
		// matching witchTimeBeforeSpawn.
		witchTimeWalinkg = witchTimeBeforeSpawn - alertTimeBeforeSpawn;
		witch.GetComponent<WitchControl>().triggered = true;
		yield return new WaitForSeconds(witchTimeWalinkg);
		yield return new WaitForSeconds(alertTimeBeforeSpawn);
		witch.GetComponent<WitchControl>().triggered = false;
		while (numberOfGiantsToSpawn > 0)
		{
			giantmoment = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetGiant();

			GiantController giantController = giantmoment.GetComponent<GiantController>();
			giantController.instantiated = true;
			giantmoment.transform.parent = objectWithFountain.transform;
			// Every giant receives the same list instance, not a copy.
			giantController.giantFountains = giantFountains;
			giantController.Start();
			giantController.StartFlyingTowardsFountainImmediate();
			giantController.transform.SetX(localSpawnGiant.transform.position.x);
			// A fixed 100 is written first. ProtocolBoss below receives
			// newDamageToFountainPerAttack together with the wantToUse flag.
			giantController.damageToFountainPerAttack = 100;

			giantmoment.GetComponent<GiantHealth>().ProtocolBoss(newHealth, wantToUse);
			giantmoment.GetComponent<GiantController>().ProtocolBoss(newSpeed, newDamageToFountainPerAttack, newWalkingTimeBetweenAttacks, newFountainTimeBetweenAttacks, wantToUse);
			numberOfGiantsToSpawn--;
			// No wait follows the last giant, so the coroutine ends right after spawning it.
			if (numberOfGiantsToSpawn > 0)
			{
				// The witch phase is carved out of the gap, so giants spawn secondsBetweenGiants
				// apart: at the default 5 s of witch time and a 40 s gap, the wait is 35 s.
				yield return new WaitForSeconds(secondsBetweenGiants - witchTimeBeforeSpawn);
				witch.GetComponent<WitchControl>().triggered = true;
				yield return new WaitForSeconds(witchTimeWalinkg);
				yield return new WaitForSeconds(alertTimeBeforeSpawn);
				witch.GetComponent<WitchControl>().triggered = false;
			}
		}
	}
}
