/*
 * Spawns a level's starting bunnies once, in Start. The count, the static handicap,
 * Farm.difficulityIndex and a multiplier on safeDistance come either from the difficulty set on
 * this component or, with useGameDifficulty, from DifficultyManager. BunnyManager then places that
 * many bunnies using this object's x, the scaled safe distance and the avoidance areas found under
 * this object, after which a BunnyManager coroutine is started with a 0.1 argument.
 * AddBunnyAvoidanceArea keeps a separate static list that each SpawnAvoidanceArea joins in its
 * Awake.
 */
using Game.AI;
using Game.Animal;
using Game.Difficulty;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Spawning
{
    /// <summary>
    /// causes bunnies to spawn at where the bunny has spawn points at, add an index here if you create a new spawning location
    /// </summary>
    public class RandomBunnySpawner : MonoBehaviour
    {
        /// <summary>
        /// This number can bo intracted with via the change of difficulty, resets at start of levels
        /// </summary>
        public static int handicap;

        [SerializeField]
        public bool useGameDifficulty;
        [SerializeField]
        public DifficultyLevel difficulty;
        [SerializeField]
        public float safeDistance;
        [SerializeField]
        public int numberOfRabitsEasy = 8;
        [SerializeField]
        public int numberOfRabitMedium = 11;
        [SerializeField]
        public int numberOfRabitHard = 15;
        [SerializeField]
        public int numberOfRabitUnfair = 20;

        [HideInInspector]
        public static List<BunnyAvoidanceArea> bunnyAvoidanceAreas;

        public static void AddBunnyAvoidanceArea(BunnyAvoidanceArea bunnyAvoidanceArea)
        {
            // The list is created on first use, so areas can register before any spawner exists.
            if(bunnyAvoidanceAreas == null)
            {
                bunnyAvoidanceAreas = new List<BunnyAvoidanceArea>();
            }
            bunnyAvoidanceAreas.Add(bunnyAvoidanceArea);
        }

        void Start()
        {
            int numberOfRabitToSpawn;
            float safeDistanceMultiplier; // pertains to handlers wish that all levels should spawn their bunnies at around same distance 
            float safeZoneExtraWidth;
            // Every branch of both switches sets handicap, so each level's Start overwrites the
            // value left by the last.
            if (!useGameDifficulty)
            {
                safeZoneExtraWidth = 0;
                safeDistanceMultiplier = 1;
                switch (difficulty)
                {
                    case DifficultyLevel.Easy:
                        numberOfRabitToSpawn = numberOfRabitsEasy;
                        handicap = 0;
                        Farm.difficulityIndex = 1;
                        break;
                    case DifficultyLevel.Medium:
                        numberOfRabitToSpawn = numberOfRabitMedium;
                        Farm.difficulityIndex = 2;
                        handicap = 0;
                        break;
                    case DifficultyLevel.Hard:
                        numberOfRabitToSpawn = numberOfRabitHard;
                        Farm.difficulityIndex = 3;
                        handicap = 0;
                        break;
                    case DifficultyLevel.Unfair:
                        // Only this manual Unfair setting shrinks the safe distance, safeDistance
                        // 10 becoming 3, and it is also the only manual case with handicap 1.
                        safeDistanceMultiplier = 0.3f;
                        handicap = 1;
                        numberOfRabitToSpawn = numberOfRabitUnfair;
                        Farm.difficulityIndex = 4;
                        break;
                    // The default cases don't set Farm.difficulityIndex, so it keeps whatever
                    // value it had.
                    default:
                        Debug.Log("Message for the specific difficulty not stated by the dev");
                        numberOfRabitToSpawn = numberOfRabitMedium;
                        handicap = 0;
                        break;

                }
            }
            else
            {
                switch (DifficultyManager.GetDifficulty())
                {
                    // Under game difficulty, Easy spawns the medium count and sets index 2 like
                    // Medium, differing only by handicap 1.
                    case DifficultyLevel.Easy:
                        numberOfRabitToSpawn = numberOfRabitMedium;
                        handicap = 1;
                        Farm.difficulityIndex = 2;
                        break;
                    case DifficultyLevel.Medium:
                        numberOfRabitToSpawn = numberOfRabitMedium;
                        Farm.difficulityIndex = 2;
                        handicap = 0;
                        break;
                    case DifficultyLevel.Hard:
                        numberOfRabitToSpawn = numberOfRabitHard;
                        Farm.difficulityIndex = 3;
                        handicap = 0;
                        break;
                    // Unfair here keeps the full safe distance and handicap 0, unlike the manual
                    // Unfair setting.
                    case DifficultyLevel.Unfair:
                        numberOfRabitToSpawn = numberOfRabitUnfair;
                        Farm.difficulityIndex = 4;
                        handicap = 0;
                        break;
                    default:
                        Debug.Log("Message for the specific difficulty not stated by the dev");
                        numberOfRabitToSpawn = numberOfRabitMedium;
                        handicap = 0;
                        break;
                }
                safeDistanceMultiplier = 1;
                safeZoneExtraWidth = 0;
            }


            // This local array hides the static list of the same name, so only avoidance areas on
            // this object and its children are passed to BunnyManager.
            BunnyAvoidanceArea[] bunnyAvoidanceAreas = GetComponentsInChildren<BunnyAvoidanceArea>();
            Debug.Log("fantom args: " + Farm.difficulityIndex + ", " + handicap + ", " + numberOfRabitToSpawn + ", " + safeDistance);

            BunnyManager.SpawnRandomNumberOf(numberOfRabitToSpawn, transform.position.x, safeDistance * safeDistanceMultiplier, bunnyAvoidanceAreas);
            StartCoroutine(BunnyManager.SpawnRandomNumberOfWait(0.1f, transform.position.x, safeDistance * safeDistanceMultiplier, bunnyAvoidanceAreas));
        }

        private void SetXOfTransform(Transform t, float x)
        {
            // Vector3 is a struct, so the position is copied, changed and written back; C# doesn't
            // allow assigning to a field of the value a property returns.
            Vector3 position = t.transform.position;
            position.x = x;
            t.transform.position = position;
        }
        private void SetXScaleOfTransform(Transform t, float x)
        {
            Vector3 localScale = t.transform.localScale;
            localScale.x = x;
            t.transform.localScale = localScale;
        }
        /// <summary>
        /// Draws a reference to the extents of safe distance, can be handy
        /// </summary>
        private void OnDrawGizmos()
        {
            // Iterating a Transform visits its direct children only; each gets a red horizontal
            // line reaching localScale.x to each side, and the previous gizmo colour is put back.
            foreach(Transform t in transform)
            {
                Vector3 newPos = t.position;
                Color currentCol = Gizmos.color;
                Gizmos.color = Color.red;

                Gizmos.DrawLine(newPos + Vector3.left * t.localScale.x, newPos + Vector3.right * t.localScale.x);
                Gizmos.color = currentCol;

            }
        }



    }
}
