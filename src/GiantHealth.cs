/*
 * Tracks a giant's health as an eatable object and keeps a static registry of live giants. Eat
 * subtracts the amount, drops a candy whenever more than healthBetweenCandyDrops has been lost
 * since the last drop, and requests an attack from the GiantController. When health falls below
 * zero it plays the death animation, spawns five candies, plays the melt and death sounds and
 * destroys the object immediately. OnDestroy removes the giant from the registry and may set up
 * the end screen once none remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiantHealth : EatableObject
{

    [Range(0, maxHealth)]
    public float health =maxHealth;
    private float currentHealth;
    public const float maxHealth = 10000;
    public const float healthBetweenCandyDrops = 500;

    /// <summary>
    /// Awake adds each giant and OnDestroy removes it. MeltAllGiants iterates backwards because
    /// each lethal Eat destroys the giant, which removes it from this list mid-loop.
    /// </summary>
    public static List<GiantHealth> instances;
    public static void MeltAllGiants()
    {
        if (instances == null)
            return;
        for (int i = instances.Count - 1; i >= 0; i--)
        {
            if(instances[i] != null)
                instances[i].Eat(999999);
        }
    }
    private void Awake()
    {
        if (instances == null)
            instances = new List<GiantHealth>();
        instances.Add(this);
    }
    private void Start()
    {
        // The starting health (from the inspector, or from ProtocolBoss if that ran earlier)
        // becomes both current health and the candy-drop baseline.
        currentHealth = healthSinceLastCandy = health;
        giantController = GetComponent<GiantController>();
    }
    private void OnDestroy()
    {
        if (instances != null)
            instances.Remove(this);
        // Runs only when no registered giant remains, this giant is not a boss, and the
        // PlayerScript call with KilledAllBunnies returns true.
        if (instances.Count == 0 && !boss && PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.KilledAllBunnies))
        {
            var settings = new BadgePerson.EndScreenSettings();
            settings.timePreSlowMo = 4;
            settings.timePreVictory = 5;
            BadgePerson.pointOfInterest = this.transform.position.x;
            settings.Set();
        }
    }
    public override Color color()
    {
        return new Color(183 / 255.0f, 224 / 255.0f, 230 / 255.0f, 1);
    }

    GiantController giantController;
    float avgHealthLoss;
    [HideInInspector]
    public bool boss = false;

    /// <summary>
    /// Health lost so far, measured against the starting health.
    /// </summary>
    public override float DamagedSineStart()
    {
        return health - currentHealth;
    }

    float healthSinceLastCandy;

    /// <summary>
    /// Launches a random sweet from 6 units above the giant at speed 10, in a direction up to 80
    /// degrees either side of straight up, with a random spin. It shrinks away after 5 seconds of
    /// scaled time.
    /// </summary>
    public void CreateCandy()
    {
        GameObject sweet = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetRandomGiantSweet();
        CallAfterTime d = sweet.AddComponent<CallAfterTime>();
        d.afterTime.AddListener(() => ShrinkAndDestroy.ShrinkObj(sweet));
        d.time = 5;
        d.unscaledTime = false;

        sweet.transform.position = transform.position + Vector3.up * 6;
        sweet.transform.SetZ(0);
        Rigidbody2D rb = sweet.GetComponent<Rigidbody2D>();
        rb.velocity = GameMath.AClockWiseRotate(Vector2.up, Random.Range(-80f, 80f)) * 10;
        rb.angularVelocity = Random.Range(-100f, 100f); ;
    }

    public override float Eat(float amount)
    {
        currentHealth -= amount;
        if (currentHealth < 0)
        {
            //melt
            giantController.AddDeathAnimation();
            for (int i = 0; i < 5; i++)
            {
                CreateCandy();
            }
            Game.Audio.OtherSFX.PlayGiantMelts(this.transform.position.x);
            Game.Audio.OtherSFX.PlayGiantDeath(this.transform.position.x);
            DestroyImmediate(gameObject);
        }
        else
        {
            // With a baseline of 10000, eating down to 9450 is a loss of 550, which exceeds 500.
            // One candy drops and the baseline moves to 9450. A single large bite still drops only
            // one candy.
            if (healthSinceLastCandy - currentHealth > healthBetweenCandyDrops)
            {
                healthSinceLastCandy = currentHealth;
                CreateCandy();
            }
            //request an attack!
            giantController.attackRequested = true;
        }
        // The full requested amount is returned, however much health was actually left.
        return amount;
    }
    public override bool Eatable() { return true; }
    /// <summary>
    /// Divides by maxHealth rather than the starting health, so a giant that started at 5000 reads
    /// 0.5 while unhurt.
    /// </summary>
    public override float NormalisedHealth() { return currentHealth / maxHealth; }

    /// <summary>
    /// Health is replaced only when protocolBoss is true, but boss is always set, which stops
    /// OnDestroy from triggering the end screen.
    /// </summary>
    public void ProtocolBoss(float newHealth, bool protocolBoss)
    {
        if (protocolBoss)
            health = newHealth;
        boss = true;
    }
}
