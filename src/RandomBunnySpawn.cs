using UnityEngine;

/// <summary>
/// Spawns a batch of bunnies around this object's x on request, keeping safeDistance clear of it
/// and out of the BunnyAvoidanceAreas under it.
/// </summary>
public class RandomBunnySpawn : MonoBehaviour
{
    public int numberOfBunnies = 10;
    public float safeDistance = 10;

    public void SpawnBunnies()
    {
        BunnyAvoidanceArea[] bunnyAvoidanceAreas = GetComponentsInChildren<BunnyAvoidanceArea>();
        BunnyManager.SpawnRandomNumberOf(numberOfBunnies, transform.position.x, safeDistance, bunnyAvoidanceAreas);
    }
}
