/*
 * Spawns and steers a flock of crows or bats that perch on BirdStandingArea segments. SetPos
 * samples the perches around an x into currentScan and gives each bird a random point from it. The
 * flock moves to a random level x when a timer runs out or when kills shrink it to a threshold.
 * The static MakeSound lets any caller scatter birds whose targets lie near a noise.
 */
using Game.STATICS;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.AI
{
    public class BirdSchool : MonoBehaviour
    {
        /// <summary>
        /// Registry of live schools used by MakeSound; entries are added in Awake, and destroyed
        /// ones are pruned in MakeSound.
        /// </summary>
        public static List<BirdSchool> instances;
        public const float crowZPos = 0.74f;

        [HideInInspector]
        public List<Bird> birds;

        public float spawnRadius = 3;
        public int spawnAmount = 8;
        public float sittingRadius = 30;
        public float crowRatioForRelocation = 0.75f;
        public float timeForMurderRelocation = 60;
        public float chanceForMoveOnAnimEnd = 0.05f;

        [HideInInspector]
        public int nextMigrationPopulation;
        [HideInInspector]
        public float timeForNextRelocation;

        public AreaScan currentScan;
        public Bird.BirdType birdType;

        public static void MakeSound(Vector2 point, float soundRadius)
        {
            if (instances == null)
            {
                return;
            }
            // Iterates backwards so that RemoveAt on a destroyed school doesn't skip the next
            // entry.
            for (int i = instances.Count - 1; i >= 0; i--)
            {
                if (instances[i] != null)
                {
                    if (instances[i].currentScan == null)
                    {
                        continue;
                    }
                    Bound1D scanBound = instances[i].currentScan.scanArea;
                    // The scan window is widened by soundRadius before testing the noise's x.
                    scanBound.width += soundRadius;

                    if (scanBound.Intersects(point.x))
                    {
                        foreach (Bird bird in instances[i].birds)
                        {
                            // Only birds whose current target is within soundRadius of the noise
                            // get a new random target, drawn from the same scan.
                            if (Vector2.Distance(bird.targetPos, point) < soundRadius)
                            {
                                bird.targetPos = instances[i].currentScan.randomPoint;
                            }
                        }
                    }
                }
                else
                {
                    instances.RemoveAt(i);
                }
            }
        }

        public GameObject GetBirdInstance()
        {
            if (birdType == Bird.BirdType.Crow)
            {
                return RESOURCE_PREFAB_CONSTANT_PATHS.GetCrow();
            }
            return RESOURCE_PREFAB_CONSTANT_PATHS.GetBat();
        }

        private void Awake()
        {
            if (instances == null)
            {
                instances = new List<BirdSchool>();
            }
            instances.Add(this);

            transform.SetZ(crowZPos);

            for (int i = 0; i < spawnAmount; i++)
            {
                Bird bird = GetBirdInstance().GetComponent<Bird>();
                bird.transform.SetParent(transform);
                bird.transform.localPosition = Random.insideUnitCircle * spawnRadius;
                birds.Add(bird);
            }
            // Relocation threshold: with 8 birds and a ratio of 0.75, the flock moves once it
            // drops to 6.
            nextMigrationPopulation = (int)(spawnAmount * crowRatioForRelocation);
        }

        private void Start()
        {
            // The first timed relocation comes timeForMurderRelocation seconds after Start, on the
            // fixed-time clock that FixedUpdate compares against.
            timeForNextRelocation = timeForMurderRelocation + Time.fixedTime;
        }

        private void OnEnable()
        {
            StartCoroutine(LateStart());
        }

        IEnumerator LateStart()
        {
            // Waits two frames so perches loaded with the scene have registered in their Awake
            // before the first SetPos scans them.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            SetPos(transform.position.x);
        }

        private void Update()
        {
            // The C key moves the flock to the mouse's world x.
            if (Input.GetKeyDown(KeyCode.C))
            {
                Vector2 randomPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                SetPos(randomPos.x);
            }
        }

        private void FixedUpdate()
        {
            if (timeForNextRelocation < Time.fixedTime)
            {
                RandomSittingArea();
                timeForNextRelocation = Time.fixedTime + timeForMurderRelocation;
            }


        }

        public void SetPos(float pos)
        {
            // Replaces currentScan. If no perch overlaps, randomPoint yields Vector2.zero for
            // every bird.
            currentScan = BirdStandingArea.targetPoints(pos, sittingRadius);
            foreach (Bird bird in birds)
            {
                bird.targetPos = currentScan.randomPoint;
            }
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, spawnRadius);
        }

        public void KillBird(Bird bird)
        {
            Destroy(bird.gameObject);
            birds.Remove(bird);
            // RandomSittingArea resets the threshold to the same value, so each further kill at or
            // below it relocates the flock again.
            if (birds.Count <= nextMigrationPopulation)
            {
                RandomSittingArea();
            }
        }

        public void RandomSittingArea()
        {
            Bound1D cameraBound = CameraScript.levelBound;
            // Shrinking the level bound on both sides keeps the chosen x at least sittingRadius
            // from the level edges.
            cameraBound.min += sittingRadius;
            cameraBound.max -= sittingRadius;

            SetPos(cameraBound.RandomPoint());

            nextMigrationPopulation = (int)(spawnAmount * crowRatioForRelocation);
            // A relocation caused by a kill also restarts the timer, so a timed move doesn't
            // follow right after it.
            timeForNextRelocation = Time.fixedTime + timeForMurderRelocation;
        }
    }
}
