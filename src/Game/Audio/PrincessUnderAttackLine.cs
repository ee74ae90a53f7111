/*
 * Plays an under-attack voice line when this object's EatableCarrotPerson loses more than 0.05
 * health, at most once every 5 seconds, because the minimum and maximum cooldown are equal.
 */
using UnityEngine;
using Game.AI;
using System;

namespace Game.Audio
{
    public class PrincessUnderAttackLine : MonoBehaviour
    {
        const float minCoolDown = 5;
        const float maxCoolDown = 5;
        const float damageForLine = 0.05f;
        float timeTillLineAllowed;

        EscortUnit escortUnit;
        EatableCarrotPerson eatableCarrotPerson;
        // Use this for initialization
        void Start()
        {
            AudioManager.Intialize();
            timeTillLineAllowed = Time.time + UnityEngine.Random.Range(0, maxCoolDown);
            escortUnit = GetComponent<EscortUnit>();
            eatableCarrotPerson = GetComponent<EatableCarrotPerson>();
            lastQueenHealth = eatableCarrotPerson.currentHealth;
        }

        float lastQueenHealth;

        // Update is called once per frame
        void Update()
        {
            if (Time.time > timeTillLineAllowed)
            {
                // Damage accumulates across frames once the cooldown is over: a baseline of 1.0
                // and a health of 0.94 give a drop of 0.06 and play the line, while 0.97 keeps
                // waiting.
                if (lastQueenHealth - eatableCarrotPerson.currentHealth > damageForLine)
                {
                    timeTillLineAllowed = Time.time + UnityEngine.Random.Range(minCoolDown, maxCoolDown);
                    lastQueenHealth = eatableCarrotPerson.currentHealth;
                    UnitVoiceAudio.PlayPrincessUnderAttack(transform.position.x);
                }
            }
            else
            {
                // During the cooldown the baseline follows health, so hits taken then never count.
                lastQueenHealth = eatableCarrotPerson.currentHealth;
            }
        }
    }
}
