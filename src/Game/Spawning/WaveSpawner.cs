using Game.AI;
using Game.Animal;
using Game.STATICS;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Spawning {
/// <summary>
/// Spawns creatures from a queue of waves and adds each wave's payout to the player's gold when the
/// next wave starts.
/// </summary>
public class WaveSpawner : MonoBehaviour {

    public static GameObject bunnyPrefab;

    [SerializeField]
    public List<Wave> waves;

    [HideInInspector]
    public Wave currentlySpawning;

    [HideInInspector]
    public float waveStartTime;

    [HideInInspector]
    public float waveEndTime;

    [HideInInspector]
    public int numberOfBunniesSpawnedThisWave;

    void Start() {
        StartWave(waves[0]);
        waves.RemoveAt(0);
    }

    private void FixedUpdate() {
        if (waveEndTime <= Time.fixedTime) {
            if (waves.Count == 0) {
                enabled = false;
            }
            else {
                StartWave(waves[0]);
                waves.RemoveAt(0);
            }
        }
        else {
            // Mathf.Lerp clamps its fraction, so the target count rises linearly from 0 and stops
            // at numberOfBunnies once spawnOverTime has passed. For example, 10 bunnies over 5 s
            // gives 4 bunnies at 2 s.
            int currentlySpawnBunnies = (int)(Mathf.Lerp(0, currentlySpawning.numberOfBunnies, (Time.fixedTime - waveStartTime) / currentlySpawning.spawnOverTime));
            // Catches up with any spawns missed by a late step, so several can appear in one
            // FixedUpdate.
            while (currentlySpawnBunnies > numberOfBunniesSpawnedThisWave) {

                GameObject newSheep = GetBunny(currentlySpawning.dna);

                float min = CameraScript.instance.minXPosition;
                float max = CameraScript.instance.maxXPosition;

                Vector3 setPos = newSheep.transform.position;
                setPos.y = -3.9223762f;
                // Each spawn lands one unit past a random edge of the camera range, so it starts
                // just off screen.
                setPos.x = UnityEngine.Random.value > 0.5f ? max + 1 : min - 1;
                newSheep.transform.position = setPos;

                numberOfBunniesSpawnedThisWave++;
            }
        }
    }

    public void StartWave(Wave wave) {
        // Pays out the wave that is ending. On the first call currentlySpawning is still the
        // default struct, so this adds 0.
        PlayerScript.currentGold += currentlySpawning.beatWaveBounce;
        currentlySpawning = wave;
        waveStartTime = Time.fixedTime;
        waveEndTime = wave.timeTillNextWave + waveStartTime;
        numberOfBunniesSpawnedThisWave = 0;
    }

    public static GameObject GetBunny(int dna = 1) {

        GameObject newSheep = BunnyManager.SpawnNew(Vector2.zero, BunnyStage.Grown).gameObject;
        newSheep.GetComponent<InheritnesManager>().dna = dna;
        newSheep.GetComponent<InheritnesManager>().IntializeDNA();

        return newSheep;
    }

    [Serializable]
    public struct Wave {
        public int numberOfBunnies; //To be spawned
        public float spawnOverTime;
        public float beatWaveBounce;
        public float timeTillNextWave; //How long since the wave started to the next one starts

        public int dna {
            get {
                int mask = 0;
                // Sets bits 1 and 0, so every wave uses dna 3.
                mask |= 1 << 1;
                mask |= 1 << 0;

                return mask;
            }
        }
    }
}
}
