/*
 * Each instance registers in a shared static list on Start and leaves it on destroy.
 * WarnIfOverSpikes tests a spawn x against every registered area's bound, built from its x and
 * world x scale, and plays a spike warning callout at each matching area.
 */
using UnityEngine;


using System.Collections.Generic;
using Game;
using Game.Audio;



public class WarningOnSpawnOverSpikes : MonoBehaviour
{
	public static List<WarningOnSpawnOverSpikes> instances;

    public Bound1D warningAreaBound
    {
        get { return Bound1D.PosWidth(transform.position.x, transform.lossyScale.x); }
    }



    public static void WarnIfOverSpikes(float spawnPos)
    {
        if (instances == null)
            return;

        // Walks backwards so destroyed entries can be removed in place.
        for (int i = instances.Count - 1; i >= 0; i--)
        {
            if (instances[i] == null)
                instances.RemoveAt(i);
            else if (instances[i].warningAreaBound.Intersects(spawnPos))
                GeneralCallOuts.PlaySpawningOverSpikes(instances[i].transform.position.x);
        }
    }



    void Start()
    {
        if (instances == null)
            instances = new List<WarningOnSpawnOverSpikes>();

        instances.Add(this);
    }



    void OnDestroy()
    {
        instances.Remove(this);
    }



    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        warningAreaBound.GizmosDraw(3 * 2);
    }
}
