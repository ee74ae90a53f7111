/*
 * Creates one unit from a prefab at this object's x on the ground line, keeping the prefab's z,
 * and destroys that unit along with this object unless the application is quitting.
 */
using UnityEngine;

/// <summary>
/// Spawn a unit on the pos of this object.
/// </summary>
public class SpawnUnitOnSpawn : MonoBehaviour {
    public GameObject unitToSpawn;
    Game.AI.UnitMovement spawnedUnit;
    void Start()
    {
        GameObject clone =  Instantiate(unitToSpawn);

        Vector3 newPos = transform.position;
        newPos.z = unitToSpawn.transform.position.z;
        newPos.y = GroundSpriteCreator.groundYPosition;
        clone.transform.position = newPos;
        spawnedUnit = clone.GetComponent<Game.AI.UnitMovement>();
    }

    private void OnDestroy()
    {
        if (!BunnyManager.applicationQuitting && spawnedUnit != null)
        {
            Destroy(spawnedUnit.gameObject);
        }
    }
}
