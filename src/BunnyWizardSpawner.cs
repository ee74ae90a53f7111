/*
 * Launches bunnies from this object's position in waves, taking the wave settings from a list in
 * turn, and after each wave splits the last launched bunny into several grown bunnies. The
 * coroutine started in OnEnable drives the loop. It shares currentlyLaunched with Split, which
 * consumes and clears it. After a wave is used, its split count grows by bunniesIncreasePerRound,
 * so each later pass through the list spawns more. When the object is selected in the editor, it
 * draws each setting's predicted arc.
 */
using System.Collections;
using System.Collections.Generic;
using Game.AI;
using UnityEngine;

public class BunnyWizardSpawner : MonoBehaviour
{
    [System.Serializable]
    public class WizardSpawnSetting
    {
        public int numberOfSplits;
        public float launchSpeed;
        public float launchAngle;
        public float timeBetweenSpawns;
        public int repitions;
    }
    [System.Serializable]
    public class WizardSpawningSettings
    {
        public List<WizardSpawnSetting> wizardSpawnSettings;
        public int bunniesIncreasePerRound;
    }

    public WizardSpawningSettings spawnSettings;
    [HideInInspector] public int currentIndex;

    public BunnyStage firedStage;

    [HideInInspector] public Health currentlyLaunched;

    public float timeForSplit = 2f;
    public float splitSpeed = 7f;

    /// <summary>
    /// Gets the launch direction by rotating the right vector through GameMath.AClockWiseRotate.
    /// Callers multiply it by launchSpeed to get a velocity.
    /// </summary>
    public Vector2 launchVector(float angle)
    {
        return GameMath.AClockWiseRotate(Vector2.right, angle);
    }

    void OnEnable()
    {
        StartCoroutine(SpawnLaunch());
    }

    IEnumerator SpawnLaunch()
        {
            // Loops for as long as the list has entries, so the coroutine ends at once when the
            // list is empty.
            while (spawnSettings.wizardSpawnSettings.Count != 0)
            {
                WizardSpawnSetting setting = spawnSettings.wizardSpawnSettings[currentIndex];

                // Uses <=, so each wave launches repitions + 1 bunnies, each after its own wait.
                // For example, repitions 2 gives three launches.
                for (int i = 0; i <= setting.repitions; i++)
                {
                    yield return new WaitForSeconds(setting.timeBetweenSpawns);

                    BunnyManager.SetRandomRace();
                    // Each launch overwrites currentlyLaunched, so only the last bunny of a wave
                    // is split.
                    currentlyLaunched = BunnyManager.SpawnNew(transform.position, firedStage);
                    currentlyLaunched.rigidBod.velocity = launchVector(setting.launchAngle) * setting.launchSpeed;

                    var randomBunny = currentlyLaunched.GetComponent<Game.Animal.BunnyRandomMovement>();
                    // Pushes the bunny's next random jump 4 later, leaving its early flight to the
                    // launch velocity.
                    randomBunny.timeOfNextJump += 4;
                }

                yield return new WaitForSeconds(timeForSplit);

                Split(spawnSettings.wizardSpawnSettings[currentIndex].numberOfSplits);
                // Changes the serialized setting itself, so the growth carries over to later
                // passes through the list and to later re-enables.
                spawnSettings.wizardSpawnSettings[currentIndex].numberOfSplits += spawnSettings.bunniesIncreasePerRound;

                if (++currentIndex >= spawnSettings.wizardSpawnSettings.Count)
                    currentIndex = 0;
            }
        }

        /// <summary>
        /// Bails out and clears the reference when the launched bunny has been destroyed or
        /// disabled, so no split spawns from a dead bunny.
        /// </summary>
        void Split(int numberOfSplits)
        {
            if (!currentlyLaunched || !currentlyLaunched.isActiveAndEnabled)
            {
                currentlyLaunched = null;
                return;
            }

            Vector2 velocity = currentlyLaunched.rigidBod.velocity;

            for (int i = 0; i < numberOfSplits; i++)
            {
                // Scatters each child within a quarter unit of the parent. SpawnNew can return
                // nothing, which the next line checks.
                Health splitObj = BunnyManager.SpawnNew(currentlyLaunched.transform.position + (Vector3)Random.insideUnitCircle / 4f, BunnyStage.Grown);
                // Each child keeps the parent's velocity scaled by 0.8 to 1.2, plus a random push
                // of up to splitSpeed.
                if (splitObj) splitObj.rigidBod.velocity = velocity * Random.Range(.8f, 1.2f) + Random.insideUnitCircle * splitSpeed;
            }
            // Kills the parent only after the loop, because every child reads the parent's
            // position and velocity first.
            BunnyManager.KillIndex(currentlyLaunched.bunnyIndex);

            currentlyLaunched = null;
        }
        void OnDrawGizmosSelected()
        {

            Gizmos.color = Color.white;
            for (int i = 0; i < spawnSettings.wizardSpawnSettings.Count; i++)
            {
                Vector2 startVector = transform.position;
                Vector2 launchVelocity = launchVector(spawnSettings.wizardSpawnSettings[i].launchAngle) * spawnSettings.wizardSpawnSettings[i].launchSpeed;
                Vector2 gravity = Physics2D.gravity;

                // Steps the arc 160 times at the fixed physics timestep, updating velocity before
                // position. With a step of 0.02 this previews 3.2 seconds. Only Physics2D.gravity
                // is applied.
                for (int j = 0; j < 160; j++)
                {
                    Gizmos.DrawLine(startVector, startVector + launchVelocity * Time.fixedDeltaTime);

                    launchVelocity += gravity * Time.fixedDeltaTime;
                    startVector += launchVelocity * Time.fixedDeltaTime;
                }
            }
        }
    }
