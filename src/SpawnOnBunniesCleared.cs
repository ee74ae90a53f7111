/*
 * Checked every frame: whenever the bunny count is zero, spawns numOfBunniesSpawned bunnies, each
 * with a random race and age, at random points within randomRadius of this object.
 */
using UnityEngine;

public class SpawnOnBunniesCleared : MonoBehaviour
{
    public int numOfBunniesSpawned = 30;
    public float randomRadius = 7;

    void Update()
    {
        {
            if (BunnyManager.numberOfBunnies == 0)
            {
                for (int i = 0; i < numOfBunniesSpawned; i++)
                {
                    BunnyManager.SetRandomRace();
                    BunnyManager.SpawnNew((Vector2)transform.position + Random.insideUnitCircle * Random.Range(.1f, randomRadius), BunnyManager.GetRandomAge());
                }
            }
        }
    }
}
