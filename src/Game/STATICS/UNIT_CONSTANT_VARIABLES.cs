/*
 * Compile-time tuning values for bunny units: eating, attacking, scanning, hopping, mass and hero
 * regeneration, read elsewhere as constants or static fields.
 */
using UnityEngine;

namespace Game.STATICS
{
    public static class UNIT_CONSTANT_VARIABLES
    {
        public const float moneyOnDeath = 1;


        /// <summary>
        /// Evaluates to 9.5 per second (1000 × 0.95 × 0.01).
        /// </summary>
        public const float ResourceEatingPerSecond = 1000 * .95f * .01F;
        public const float distanceToEat = 0.3f;
        public const float timeBetweenFoodSearches = 0.1f;
        public const int WheatLayerMask = 4096;


        public const float damgePerAttack = 1;
        public const float attackPhaseLength = 1f;
        public const float timeBetweenAttacks = 1.5F;
        public const float timeBetweenAttackSearches = 0.5F;
        /// <summary>
        /// Legal even though attackPushPower is declared below, since it is a const; the (1.5, 0.5)
        /// direction normalised and scaled to length 7 gives about (6.64, 2.21).
        /// </summary>
        public static readonly Vector2 attackVector = new Vector2(1.5f, 0.5f).normalized * attackPushPower;
        public const float distanceToStopChase = 9f;
        public const float attackPushPower = 7f;

        public static Vector2 scanOffset = new Vector2(1.1f * DISTANCE_CONSTANT_VARIABLES.AverageUntiHeight / 2, 0);
        public const float scaneDistance = 4f;
        public const int attackableLayers = LayerMasks.soldierMask;


        public const float timeBetweenHops = 3;
        public const float timeForMovementRelease = 0.5f;
        public const float randomTimeBetweenHops = 0.5f;
        public static readonly Vector2 hopVector = new Vector2(1, 2);
        public const float hopPower = 6f;
        public const float hopPowerRandomness = 1.5f;

        public const float bouncyBunnyMass = .7f;

        /// <summary>
        /// Integer division happens before the float conversion, so the value is 9999999.
        /// </summary>
        public const float Infinty = 999999999 / 100;

        public const float heroRegenPerSecond = 0.2f;
    }
}
