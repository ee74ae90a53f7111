/*
 * Pre-builds 100 spawner copies scattered in a ring around this object, each with a BunnySpawn
 * added, then activates them one per timeBetweenSpawns.
 */
using Game.Animation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShamanBunnySpawning : MonoBehaviour {
    public Bound1D range;
    public OneTimeAnimation spawner;
    public float timeBetweenSpawns = 0.1f;
    public float timeForNextSpawn;
    public GameObject[] spawnThingies;
    int next;
	// Use this for initialization
	void Awake () {
	    // Replaces any inspector-set array with 100 fresh slots.
	    spawnThingies = new GameObject[100];
	    for (int i = 0; i < spawnThingies.Length; i++)
	    {
	        // A random direction with a distance picked from range, so copies land between the two
	        // gizmo circles.
	        Vector3 pos = transform.position + (Vector3) Random.insideUnitCircle.normalized * range.RandomPoint();
	        pos.z = -5;
	        GameObject newGO = Instantiate(spawner.gameObject, pos, Quaternion.identity);
	        newGO.AddComponent<BunnySpawn>();
	        spawnThingies[i] = newGO;
	    }
	}
	
	// Update is called once per frame
	void Update () {
	    // At most one activation per frame, so 0.1 seconds spreads 100 spawns over at least 10
	    // seconds.
	    if (Time.time > timeForNextSpawn && next < spawnThingies.Length)
	    {
	        timeForNextSpawn = Time.time + timeBetweenSpawns;
	        spawnThingies[next].SetActive(true);
	        next++;
	    }
	}

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, range.min);
        Gizmos.DrawWireSphere(transform.position, range.max);
    }
}
