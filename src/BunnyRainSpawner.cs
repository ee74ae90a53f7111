/*
 * Drops bunnies of a random race and age at a random x within spawnAreaWidth of this object, one
 * every timeBetweenSpawns seconds, each with a small random push.
 */
using Game.AI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BunnyRainSpawner : MonoBehaviour
{

    float timeForNextSpawn;

    public float spawnAreaWidth = 6;
    public float timeBetweenSpawns = 0.3f;

    private void Awake()
    {
        BunnyManager.Intialise();
    }
    // Update is called once per frame
    void Update()
    {
        if (timeForNextSpawn < Time.time)
        {
            // timeForNextSpawn starts at 0, so the first spawn happens on the first frame; at most
            // one bunny spawns per frame however small the interval.
            timeForNextSpawn = Time.time + timeBetweenSpawns;

            BunnyManager.SetRandomRace();
            Health bunny = BunnyManager.SpawnNew((Vector2)transform.position + 
                new Vector2(Random.Range(-spawnAreaWidth, spawnAreaWidth),0), BunnyManager.GetRandomAge());
            // insideUnitCircle times 2 gives a speed of up to 2 in any direction; a null result
            // from SpawnNew is skipped.
            if (bunny) bunny.rigidBod.velocity = Random.insideUnitCircle * 2;


        }
    }

    private void OnDrawGizmosSelected()
    {
        Vector3 position = transform.position;
        Vector3 rightPos = position + Vector3.left * spawnAreaWidth;
        Vector3 leftPos = position + Vector3.right * spawnAreaWidth;
        // The line spans the whole spawn range, spawnAreaWidth to each side.
        Gizmos.DrawLine(rightPos, leftPos);

    }
}
