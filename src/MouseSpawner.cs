/*
 * Spawns bunnies at the mouse at a fixed interval until a time budget runs out; the factory
 * creates the host and sets both values.
 */
using UnityEngine;








public class MouseSpawner : MonoBehaviour
{
    public static void AddMouseSpawner(float spawnTime, float timeBetweenSpawns)
    {
        MouseSpawner tempSpawner = new GameObject(string.Empty).AddComponent<MouseSpawner>();



        tempSpawner.spawnTime = spawnTime;

        tempSpawner.timeBetweenSpawns = timeBetweenSpawns;
    }



    public float spawnTime = 10;

    public float timeBetweenSpawns = .5f;



    private float timeForNextSpawn;



    void Update ()
    {
		if (Time.time > timeForNextSpawn)
        {
            spawnTime -= timeBetweenSpawns;

            timeForNextSpawn = Time.time + timeBetweenSpawns;



            BunnyManager.SetRandomRace();

            Game.AI.Health bunny = BunnyManager.SpawnNew(UnitControl.mousePos, BunnyManager.GetRandomAge());
            if (bunny) bunny.rigidBod.velocity = Random.insideUnitCircle * 2;



            // With spawnTime 10 and interval 0.5, the budget drops below zero on the 21st spawn;
            // the first spawn comes immediately because timeForNextSpawn starts at 0.
            if (spawnTime < 0)
                Destroy(gameObject);
        }
	}
}
