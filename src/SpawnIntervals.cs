/*
 * Clones toSpawn at this position at start and then every timeForSpawn seconds, skipping ticks
 * while toSpawn is unset.
 */
using UnityEngine;
using System.Collections;

public class SpawnIntervals : MonoBehaviour 
{
	[SerializeField] public GameObject toSpawn;
	[SerializeField] public float timeForSpawn = 1;

	void Start () 
	{
		StartCoroutine(SpawnObject());
	}

	IEnumerator SpawnObject()
	{
		while(true)
		{
			if(toSpawn != null)
			{
				Instantiate(toSpawn, transform.position, Quaternion.identity);
			}
			yield return new WaitForSeconds(timeForSpawn);
		}
	}
}
