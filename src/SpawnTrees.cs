/*
 * Spawns trees at startup. For each settings entry it instantiates numberOfTrees copies of the
 * prefab, placing each at a uniformly random point inside the min–max box that OnDrawGizmos
 * outlines in green.
 */
using UnityEngine;

public class SpawnTrees : MonoBehaviour
{
    public MyTreeSpawningSettings[] listOfTreeSettings;
    public Vector3 min, max;

    // Start is called before the first frame update
    void Start()
    {
        GarravelCreateTreesPlz();
    }

    Vector3 TalesGiveMeAPosition()
    {
        return new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
    }

    void GarravelCreateTreesPlz()
    {
        for (int i = 0; i < listOfTreeSettings.Length; i++)
        {
            for (int j = 0; j < listOfTreeSettings[i].numberOfTrees; j++)
            {
                GameObject current = Instantiate(listOfTreeSettings[i].prefab);
                current.transform.position = TalesGiveMeAPosition();
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // The centre is the midpoint and the size is the difference; for example, min (0,0,0) and
        // max (10,2,10) give centre (5,1,5) and size (10,2,10).
        Gizmos.DrawWireCube((min + max) / 2, max - min);
    }

    [System.Serializable]
    public class MyTreeSpawningSettings{
        public GameObject prefab;
        public int numberOfTrees;
    }
}
