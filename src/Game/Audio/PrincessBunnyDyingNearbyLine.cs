/*
 * Plays a princess voice line when a bunny found near this object dies. After a random start delay
 * of up to 40 seconds, it searches for a bunny near its x position about every 3 seconds and keeps
 * that bunny's Health. Once the tracked bunny is no longer alive, it plays the line and waits a
 * new cooldown of 10 to 40 seconds.
 */
using UnityEngine;
using Game.AI;
using System;
using Game.Audio;

namespace Game.Audio
{
    public class PrincessBunnyDyingNearbyLine : MonoBehaviour
    {
        const float minCoolDown = 10;
        const float maxCoolDown = 40;
        const float timeBetweenSearches = 3;
        float timeTillLineAllowed;
        float timeTillNextSearch;
        Health trackedBunny;
        // Use this for initialization
        void Start()
        {
            AudioManager.Intialize();
            timeTillLineAllowed = Time.time + UnityEngine.Random.Range(0, maxCoolDown);
        }

        void ResetTimeBetweenSearches()
        {
            // Jitters each wait to between 2.9 and 3.1 seconds.
            timeTillNextSearch = Time.time + UnityEngine.Random.Range(timeBetweenSearches- 0.1f, timeBetweenSearches+0.1f);
        }

        // Update is called once per frame
        void Update()
        {
            if (Time.time > timeTillLineAllowed)
            {
                if (Time.time > timeTillNextSearch)
                {
                    ResetTimeBetweenSearches();
                    RaycastHit2D hit = AiHelper.FindBunnyNearX(transform.position, 5, true);

                    if (hit)
                    {
                        if (hit.collider)
                        {
                            trackedBunny = hit.collider.GetComponent<Health>();
                            // Leaves the alive check for the next frame.
                            return;
                        }
                    }
                    // A search that finds nothing clears the previously tracked bunny.
                    trackedBunny = null;
                }
                if (trackedBunny)
                {
                    if (!trackedBunny.isAlive)
                    {
                        UnitVoiceAudio.PlayPrincessKillingBunnyNearby(transform.position.x);
                        trackedBunny = null;
                        timeTillLineAllowed = Time.time + UnityEngine.Random.Range(minCoolDown, maxCoolDown);
                    }
                }
            }
        }
    }
}
