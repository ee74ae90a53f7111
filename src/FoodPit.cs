/*
 * The pit keeps its hunger as an absolute deadline, timeToStarve, rather than as a stored count.
 * Each rabbit that enters the trigger pushes the deadline later. GetNormalizedBunnies turns the
 * time left into a fraction of a full stomach, which the health bar and the low-food callout both
 * read. If the fraction goes above 1, OnTriggerEnter2D starts the win sequence: summersaulting
 * pigmies are thrown into a pyramid and the end-screen timings are set. NomNomHealthBar starts the
 * hunger ending once the deadline passes. Awake must run before Start, and Start before any caller
 * of GetNormalizedBunnies, because Start is where the duration and the deadline are set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Animation;
using Game.Audio;
using UnityEngine;

public class FoodPit : MonoBehaviour
{
    /// <summary>
    /// Plays the feed callout and the population popup, but only while the stomach is below a fifth
    /// of full.
    /// </summary>
    public class NomNomGeneralCallout : RepeatableAudioQueue
    {
        public FoodPit foodPit;

        public NomNomGeneralCallout() { }
        /// <summary>
        /// Sets the timing fields and the pit before the base Intialize runs, so CanPlay has a pit
        /// to query.
        /// </summary>
        public void Intialize(FoodPit foodPit)
        {
            randomTimeBetweenCalls = 7f;
            timeBetweenCalls = 20f;
            this.foodPit = foodPit;
            Intialize();
        }

        public override bool CanPlay()
        {
            return foodPit.GetNormalizedBunnies() < 0.2f;
        }

        public override void PlayAudio()
        {
            GeneralCallOuts.PlayFeedTheNomNom(foodPit.transform.position.x);
            PopupPopulationAlert.DoPopup();
        }
    }

    public class NomNomEating : RepeatableAudioQueue
    {
        public FoodPit foodPit;

        public float normBunniesLastChecked;

        public NomNomEating() { }

        public void Intialize(FoodPit foodPit)
        {
            randomTimeBetweenCalls = 5f;
            timeBetweenCalls = 10f;
            this.foodPit = foodPit;
            Intialize();
        }

        /// <summary>
        /// CanPlay always returns false, so the queue never plays this sound.
        /// </summary>
        public override bool CanPlay()
        {
            return false;
        }

        public override void PlayAudio()
        {
            UnitVoiceAudio.PlayNomNomEating(foodPit.transform.position.x);
        }
    }
    
    /// <summary>
    /// Set in Awake, so if there are several pits the last one to wake is the one stored here.
    /// </summary>
    public static FoodPit instance;
    [Header("Bunnies reffers to bunnies in stomech")]
    public float startBunnies = 15.0f;
    public float bunniesToWin = 30.0f;
    public float bunniesDamagePerSecond = 1.0f;
    /// <summary>
    /// An absolute Time.time deadline, not a duration. Start sets it, rabbits extend it, and
    /// NomNomHealthBar compares it against Time.time.
    /// </summary>
    [HideInInspector]
    public float timeToStarve = 5.0f;
    /// <summary>
    /// The number of seconds that a full stomach, bunniesToWin, takes to drain at
    /// bunniesDamagePerSecond.
    /// </summary>
    [HideInInspector]
    public float timeFromFullToStarving;

    [Range(1,20)]
    public int pigmiTowerHeightOnEnd = 4;
    [Header("if 1, they will all land properly")]
    [Range(0f, 1f)]
    public float pigmiLandingSuccessRate = 0.8f;
    
    public NomNomHealthBar healthBar;

    [HideInInspector]
    public BadgePerson.EndScreenSettings endScreenSettings;

    public List<SpriteFrame> nomnomWinAnimation;
    public List<SpriteFrame> nomnomMouthWinAnimation;

    private NomNomGeneralCallout nomnomGeneralCallout;
        private NomNomEating nomnomEating;

        LoopedAnimation bodyAnim;
    public LoopedAnimation mouthAnim;

    public OneTimeAnimation nomnomWinHeart;
    public OneTimeAnimation nomnomUIWinHeart;

    private bool endAnimPlayed;

    const float towerDistanceFromNom = 8f;
    const float towerHeightDelta     = 1.0625f;
    const float pigmiesLandingDistanceDelta = 0.7f;
    const float timeBetweenPigmies = 0.05f;
    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {

        AudioManager.Intialize();

        nomnomGeneralCallout = new NomNomGeneralCallout();
            nomnomEating = new NomNomEating();
            nomnomGeneralCallout.Intialize(this);
            nomnomEating.Intialize(this);

            Transform healthBarParent = healthBar.transform.parent;
        healthBar.foodPit = this;

        // For example, 30 bunnies to win at 1 per second gives 30 seconds from full to starving.
        timeFromFullToStarving = (bunniesToWin / bunniesDamagePerSecond);

        // Starting with 15 of 30 bunnies is half of 30 seconds, so the deadline lands 15 seconds
        // after Start.
        timeToStarve = Time.time + (startBunnies / bunniesToWin) * timeFromFullToStarving;

        // Body animation comes from this GameObject and is needed by both end coroutines.
        bodyAnim = GetComponent<LoopedAnimation>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only the general callout is advanced each frame.
        nomnomGeneralCallout.Update();
    }

    /// <summary>
    /// Seconds left divided by the full duration: 1 means full, 0 means empty, and the value goes
    /// negative after the deadline or above 1 when overfed. For example, 15 of 30 seconds left
    /// gives 0.5.
    /// </summary>
    public float GetNormalizedBunnies()
    {
        return (timeToStarve - Time.time) / timeFromFullToStarving;
    }

    public void PlayEndAnimation()
    {
        // Win and hunger share this flag, so whichever ending is called first is the only one that
        // plays.
        if (endAnimPlayed)
            return;

        endAnimPlayed = true;

        StartCoroutine(NomNomTowerAnimation());
        Game.Audio.EndScreenAudio.PlayNomNomVictory();
    }
    public void PlayEndHungerAnimation()
    {
        if (endAnimPlayed)
            return;

        endAnimPlayed = true;

        StartCoroutine(NomNomHungerAnimation());
        Game.Audio.EndScreenAudio.PlayNomNomDefeat();

    }
    IEnumerator NomNomTowerAnimation()
    {
        bodyAnim.SetAnimationParts(nomnomWinAnimation);
        mouthAnim.SetAnimationParts(nomnomMouthWinAnimation);

        float yy = GroundSpriteCreator.groundYPosition;
        float xx = transform.position.x + towerDistanceFromNom;

        // Delay before the end screen scales with the pigmy count of the pyramid, n(n+1)/2; height 4
        // gives 10 times 0.05, 0.5 seconds.
        float endWaitTime = (pigmiTowerHeightOnEnd * (pigmiTowerHeightOnEnd + 1) / 2) * timeBetweenPigmies;

        // Slow motion and victory follow the last throw by 2 and 5 seconds; with height 4 that is
        // 2.5 and 5.5 seconds.
        endScreenSettings.timePreSlowMo = endWaitTime + 2f;
        endScreenSettings.timePreVictory = endWaitTime + 5f;
        endScreenSettings.Set();

        if (nomnomWinHeart)
            nomnomWinHeart.Play();

        if (nomnomUIWinHeart)
            nomnomUIWinHeart.Play();

        // Rows run from pigmiTowerHeightOnEnd down to 1, and row i holds i pigmies spaced
        // pigmiesLandingDistanceDelta apart. Height 4 gives rows of 4, 3, 2 and 1.
        for (int i = pigmiTowerHeightOnEnd; i > 0; i--)
        {
            for (int j = 0; j < i; j++)
            {
                var pickup = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSummersaultPigmiPrefab().GetComponent<SumersaultPigmi>();
                // Each pigmy spawns at a random point within one unit of the mouth.
                pickup.transform.position = mouthAnim.transform.position + (Vector3)UnityEngine.Random.insideUnitCircle;

                float target = xx + j * pigmiesLandingDistanceDelta;
                // The launch angle is 60 to 80 degrees, converted to radians. A pigmy crashes when
                // Random.value exceeds the success rate, so a rate of 0.8 crashes roughly one in
                // five and a rate of 1 crashes none.
                pickup.SetTarget(new Vector2(target, yy), UnityEngine.Random.Range(60f, 80f) * Mathf.Deg2Rad, UnityEngine.Random.value > pigmiLandingSuccessRate);

                yield return new WaitForSeconds(timeBetweenPigmies);
            }

            // Each row rises one tower step and moves right by half a spacing, so it sits over the
            // gaps of the row below.
            yy += towerHeightDelta;
            xx += pigmiesLandingDistanceDelta / 2f;
        }
    }

    /// <summary>
    /// The hunger ending spawns the same count of dead pigmies, launched within 50 degrees of
    /// straight up at 15 to 20 units per second with random spin.
    /// </summary>
    IEnumerator NomNomHungerAnimation()
    {
        bodyAnim.SetAnimationParts(nomnomWinAnimation);
        mouthAnim.SetAnimationParts(nomnomMouthWinAnimation);

        float yy = GroundSpriteCreator.groundYPosition;
        float xx = transform.position.x + towerDistanceFromNom;

        BadgePerson.pointOfInterest = transform.position.x;

        endScreenSettings.timePreSlowMo = 5f;
        endScreenSettings.timePreVictory = 5f;
        endScreenSettings.Set();
        
        for (int i = pigmiTowerHeightOnEnd; i > 0; i--)
        {
            for (int j = 0; j < i; j++)
            {
                var pickup = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetDeadPigmi().GetComponent<Rigidbody2D>();
                pickup.transform.position = mouthAnim.transform.position + (Vector3)UnityEngine.Random.insideUnitCircle;

                pickup.velocity = GameMath.AClockWiseRotate(Vector2.up, UnityEngine.Random.Range(-50f, 50f)) * UnityEngine.Random.Range(15f, 20f);
                pickup.angularVelocity = UnityEngine.Random.Range(-360f, 360f);
                // The pit sinks 0.4 per spawn; with height 4 that is 10 spawns, or 4 units lower.
                transform.SetY(transform.position.y - 0.4f);
                yield return new WaitForSeconds(timeBetweenPigmies);
            }

            yy += towerHeightDelta;
            xx += pigmiesLandingDistanceDelta / 2f;
        }
    }

    /// <summary>
    /// Each rabbit adds its ValueMulti share of a full stomach in seconds. For example, a value of
    /// 1 with 30 to win and 30 seconds full adds 1 second.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Rabbit"))
        {
            var health = coll.GetComponent<Game.AI.Health>();
            timeToStarve += (health.ValueMulti() / bunniesToWin) * timeFromFullToStarving;

            // The check is strictly above 1, so reaching exactly full does not yet win.
            if (GetNormalizedBunnies() > 1)
            {
                //they won
                PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.KilledAllBunnies);

                BadgePerson.pointOfInterest = transform.position.x;
                PlayEndAnimation();
                healthBar.UpdateHealthBarSize(1f);
                // Disabling stops Update, so the callouts stop after the win.
                enabled = false;
            }

        }
    }
}
