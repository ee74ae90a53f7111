/*
 * On Awake, fills the camera's allowed x range with base objects. Every priority entry is queued
 * up to its count, while secondary entries are queued only while their width still fits. The queue
 * is then drawn in random order and placed left to right, with random gaps taken from the leftover
 * width.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game.Spawning
{
    public class BaseSpawning : MonoBehaviour
    {
        public List<SpawnObject> priorityObjects;
        public List<SpawnObject> secondaryObjects;
        public int seed = 5;

        private void Awake()
        {
            // Seeding first makes the picks and gaps repeat for the same seed.
            Random.InitState(seed);

            float maxXPosAllowed = CameraScript.instance.maxXPosition;
            float minXPosAllowed = CameraScript.instance.minXPosition;
            float levelWidth = maxXPosAllowed - minXPosAllowed;
            List<BaseObject> bonusObjs = new List<BaseObject>();

            foreach (var item in priorityObjects)
            {
                for (int i = 0; i < item.maxToSpawn; i++)
                {
                    bonusObjs.Add(item.baseObjectToSpawn);
                    levelWidth -= item.baseObjectToSpawn.areaWidth;
                }
            }

            foreach (var item in secondaryObjects)
            {
                for (int i = 0; i < item.maxToSpawn; i++)
                {
                    if (item.baseObjectToSpawn.areaWidth > levelWidth)
                    {
                        // The break stops only this entry's copies; the next secondary entry is
                        // still tried with the remaining width.
                        break;
                    }

                    bonusObjs.Add(item.baseObjectToSpawn);
                    levelWidth -= item.baseObjectToSpawn.areaWidth;
                }
            }

            // Each gap is drawn from 0 to the leftover width divided by the object count, so the
            // gaps total at most the leftover. For example, 20 spare units and 4 objects give gaps
            // of up to 5.
            var rndRange = levelWidth / bonusObjs.Count;
            float currentXPos = minXPosAllowed;

            while (bonusObjs.Count != 0)
            {
                currentXPos += Random.Range(0, rndRange);
                int rnd = Random.Range(0, bonusObjs.Count);

                var tempObj = bonusObjs[rnd];
                float halfArea = tempObj.areaWidth / 2;

                bonusObjs.RemoveAt(rnd);

                // Adding half the width before and after spawning centres each object in its own
                // slot and moves the cursor to the slot's right edge.
                currentXPos += halfArea;

                tempObj.SpawnBaseObject(currentXPos);

                currentXPos += halfArea;
            }
        }
    }
}
