/*
 * Registers itself in RandomBunnySpawner's static list on Awake and reports its position and
 * avoidanceExtent as its extents.
 */
using UnityEngine;

namespace Game.Spawning
{
public class SpawnAvoidanceArea : MonoBehaviour, BunnyAvoidanceArea
{
        public float avoidanceExtent = 10;
        private void Awake()
        {
            RandomBunnySpawner.AddBunnyAvoidanceArea(this);
        }

        public float Extents() => avoidanceExtent;

        public Vector3 Position() => transform.position;
    }
}
