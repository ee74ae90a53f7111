/*
 * Spawns random copies of its child Suckable templates inside a cone above this object. The rate
 * follows spawnRateCurve over totalSpawnLength seconds. Templates are chosen by weighted chance
 * using appearanceFreqnecy, whose sum Awake totals once.
 */
using UnityEngine;
public class SuckableCreator : MonoBehaviour
{
	public AnimationCurve spawnRateCurve;
	public float minSpawningDistance = 40f;
	public float maxSpawningDistance = 100f;
	public float maxSpawningAngle = 70f;
	public float spawnsPerSecond = 15f;
	public float spawnRateCurveLength = 20f;
	public float totalSpawnLength = 20;
	private float timeOfNextSpawn;

	//A creator for all suckables
	//Has an array of suckables to randomly select from
	[HideInInspector]
	public Suckable[] suckables;
	private float frequenciesTotal;

	public float timeAlong;
	void Awake()
	{
		// Passing true also collects inactive children, so templates can stay hidden while still
		// being counted.
		suckables = GetComponentsInChildren<Suckable>(true);
		frequenciesTotal = 0;
		for (int i = 0; i < suckables.Length; i++)
		{
			frequenciesTotal += suckables[i].appearanceFreqnecy;
		}
	}

	Vector2 getSpawningPoint
	{
		get
		{
			float dist = Random.Range(minSpawningDistance, maxSpawningDistance);
			float angle = Random.Range(-maxSpawningAngle, maxSpawningAngle);
			// The distance is 40 to 100 units, and the direction is up rotated by up to 70 degrees
			// either way, so nothing spawns below.
			Vector2 dir = Vector2.up.AClockWiseRotate(angle).normalized * dist;
			return dir + (Vector2)transform.position;
		}
	}
	public Rigidbody2D GetSuckable()
	{

		float randFreq = Random.Range(0, frequenciesTotal);
		int i = 0;
		for(; i < suckables.Length; i++)
		{
			// Weighted pick: with weights 1 and 3 (total 4), a roll of 2.5 drops to 1.5 and then
			// to -1.5, so index 1 wins.
			randFreq -= suckables[i].appearanceFreqnecy;
			if(randFreq < 0)
			{
				break;
			}
		}
		// If the roll never went negative, for example when it equals the total exactly, the first
		// template is used.
		if(i >= suckables.Length)
		{
			i = 0;
		}
		Rigidbody2D suckable = Instantiate(suckables[i].gameObject).GetComponent<Rigidbody2D>();
		// Templates may be inactive, so the clone is switched on explicitly.
		suckable.gameObject.SetActive(true);
		suckable.transform.position = getSpawningPoint;
		suckable.transform.SetParent(transform);
		return suckable;
	}
	void Update()
	{
		bool got = false;
		// timeAlong runs from 0 to 1 over totalSpawnLength seconds; at the default 20, it reaches
		// 0.5 after 10 s.
		timeAlong += Time.deltaTime / totalSpawnLength;
		// At most four spawns per frame. At curve value 1 and 15 per second, the interval is about
		// 0.067 s.
		for (int i = 0; i < 4; i++)
		{
			if (timeOfNextSpawn < Time.time)
			{
				got = true;
				timeOfNextSpawn += 1 / (spawnRateCurve.Evaluate(timeAlong) * spawnsPerSecond);
				GetSuckable();
			}
		}
		if (got)
		{
			// We dont want to keep lagging behind or it will catch up
			timeOfNextSpawn = Time.time + 1 / (spawnRateCurve.Evaluate(timeAlong) * spawnsPerSecond);
		}
	}
	void CreateDebree()
	{

	}
	void OnDrawGizmosSelected()
	{
	}
}
