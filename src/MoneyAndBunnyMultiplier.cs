/*
 * On release, multiplies the player's gold by multiValue and duplicates each bunny and queen by
 * roughly the same factor, then locks itself for coolDown seconds. Update keeps the button
 * interactable only after the cooldown ends. Description shows the countdown or the multiplier.
 */
using Game.AI;
using Game.Animal;
using Game.Audio;
using UnityEngine;

public class MoneyAndBunnyMultiplier : Button
{
    float timeOfNextAllowedUsage;
    public float multiValue = 2;
    public float coolDown = 5;

    public override void Awake()
    {
        base.Awake();
        timeOfNextAllowedUsage = Time.time;
    }

    public override string Description()
    {
        string desc;
        if (Time.time < timeOfNextAllowedUsage)
        {
            // Adding 1 before truncating keeps the display above 0 during the cooldown: 4.3 s left
            // shows 5, and 0.2 s shows 1.
            desc = "CoolDown: " + (int)(timeOfNextAllowedUsage - Time.time + 1);
        }
        else
        {
            desc = multiValue + "X";
        }
        return desc;
    }

    public override void OnRelease()
    {
        base.OnRelease();
        timeOfNextAllowedUsage = Time.time + coolDown;

        PlayerScript.currentGold *= multiValue;

        // Copies per bunny are the integer part minus one, plus one more with a chance equal to
        // the fraction. A value of 2.5 yields 1 or 2 copies; a value of 1 yields none.
        int fullPasses = (int)multiValue;
        float chanceOfExtra = multiValue - fullPasses;

        ExplosionAnimation.CreateExplosion(transform.position, 10);

        // The starting index is read once, so bunnies spawned by Double during the loop do not
        // change it.
        for (int i = BunnyManager.lastLivingIndex; i >= 0; i--)
        {
            int bunsToSpawn = fullPasses + (chanceOfExtra > Random.value ? 1 : 0) - 1;
            var bun = BunnyManager.bunnies[i];
            var vel = bun.rigidBod.velocity;
            var pos = (Vector2)bun.transform.position;
            BunnyManager.spawningRace = bun.ageHandler.race;
            for (int j = 0; j < bunsToSpawn; j++)
            {
                var spawBun = BunnyManager.bunnies[i].Double();
            }
        }
        if (QueenBunnyBreeding.instances != null)
        {
            for (int i = QueenBunnyBreeding.instances.Count - 1; i >= 0; i--)
            {
                int bunsToSpawn = fullPasses + (chanceOfExtra > Random.value ? 1 : 0) - 1;
                var bun = QueenBunnyBreeding.instances[i].queenHealth;
                var vel = bun.rigidBod.velocity;
                var pos = (Vector2)bun.transform.position;

                for (int j = 0; j < bunsToSpawn; j++)
                {
                    var spawBun = bun.Double();
                }
            }
        }
    }

    public void Update()
    {
        SetIntractable(Time.time > timeOfNextAllowedUsage);
    }
}
