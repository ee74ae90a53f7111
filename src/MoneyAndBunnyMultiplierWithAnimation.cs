/*
 * Performs the same gold and bunny multiplication on a cooldown, plus effects. These are a coin
 * rain sized from the gold before multiplying, a voice line, and a dancer that switches to a
 * throwing animation for lengthOfRockAndRoll seconds. Each press queues a stick, which Update
 * throws once the throwing animation reaches its looping section. FlyingStickBehaviour then flies
 * the stick on an arc until the remaining show time runs out.
 */
using Game.AI;
using Game.Animal;
using Game.Animation;
using Game.Audio;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class MoneyAndBunnyMultiplierWithAnimation : ButtonWithEvent
{
    float timeOfNextAllowedUsage;
    public float multiValue = 2;
    public float coolDown = 5;
    public LoopedAnimation dancingDude;
    [HideInInspector] public LoopedPartAnimation dancingDudeThrowingAnim;
    public LoopedAnimation flyingStick;
    public float lengthOfRockAndRoll = 3;
    float timeToStopRockAndRoll;
    int sticksToThrowOnLoop;

    public override void Awake()
    {
        base.Awake();
        timeOfNextAllowedUsage = Time.time;
        dancingDudeThrowingAnim = dancingDude.GetComponent<LoopedPartAnimation>();
        flyingStick.gameObject.SetActive(false);
        transform.SetZ(1.89f);
    }

    public override string Description()
    {
        return string.Empty;
    }

    public void Update()
    {
        SetIntractable(Time.time > timeOfNextAllowedUsage);
        // Once the countdown drops below zero, the idle dance resumes and the throw animation
        // rewinds. This repeats every frame while idle.
        if (timeToStopRockAndRoll < 0)
        {
            dancingDude.enabled = true;
            dancingDudeThrowingAnim.enabled = false;
            dancingDudeThrowingAnim.timePassed = 0;
        }
        else
        {
            timeToStopRockAndRoll -= Time.deltaTime;
        }
        // All queued sticks spawn in a single frame, and only while the throw is in its loop. Each
        // lives for what remains of the show.
        if (sticksToThrowOnLoop > 0 && dancingDudeThrowingAnim.inLoopingSection)
        {
            while (sticksToThrowOnLoop > 0)
            {
                var stick = Instantiate(flyingStick.gameObject, transform);
                stick.gameObject.SetActive(true);
                stick.AddComponent<FlyingStickBehaviour>().Intialize(timeToStopRockAndRoll);
                sticksToThrowOnLoop--;
            }
        }
    }

    public override void OnRelease()
    {
        base.OnRelease();
        timeOfNextAllowedUsage = Time.time + coolDown;

        RainCreator.CreateCoinRain((int)PlayerScript.currentGold);

        PlayerScript.currentGold *= multiValue;

        int fullPasses = (int)multiValue;
        float chanceOfExtra = multiValue - fullPasses;

        ExplosionAnimation.CreateExplosion(transform.position, 10);

        dancingDude.enabled = false;
        dancingDudeThrowingAnim.enabled = true;
        timeToStopRockAndRoll = lengthOfRockAndRoll;
        sticksToThrowOnLoop++;
        UnitVoiceAudio.PlayDoublerUsed(transform.position.x);

        for (int i = BunnyManager.lastLivingIndex; i >= 0; i--)
        {
            // Same copy count as the plain multiplier: the integer part minus one, plus one with a
            // chance equal to the fraction.
            int bunsToSpawn = fullPasses + (chanceOfExtra > Random.value ? 1 : 0) - 1;
            var bun = BunnyManager.bunnies[i];
            var vel = bun.rigidBod.velocity;
            var pos = (Vector2)bun.transform.position;
            BunnyManager.spawningRace = bun.ageHandler.race;
            for (int j = 0; j < bunsToSpawn; j++)
            {
                var spawBun = bun.Double();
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

    public override void SetSprite(Sprite sprite)
    {
        //disabling cause this one doesn't use a sprite
    }

    public partial class FlyingStickBehaviour : MonoBehaviour
    {
        Vector2 acl, vel;

        /// <summary>
        /// The start velocity is minus half the acceleration times the lifetime, so the velocity
        /// reverses halfway and the stick returns near its launch point when destroyed. With
        /// gravity (0, -9.81), T = 3 and x = 2, it starts at (-3, 14.715) and peaks at 1.5 s.
        /// </summary>
        public void Intialize(float timeTillDeath)
        {
            acl = Physics2D.gravity;
            acl.x = Random.Range(-4f, 4f);
            vel = -acl * timeTillDeath / 2;
            Destroy(gameObject, timeTillDeath);
        }

        /// <summary>
        /// Velocity is stepped before position each frame, so the return to the start is only
        /// approximate.
        /// </summary>
        public void Update()
        {
            vel += Time.deltaTime * acl;
            transform.position += (Vector3)vel * Time.deltaTime;
        }
    }
}
