/*
 * A chicken that lays gold-paying eggs on a timer. It stays idle until bought through a child
 * purchase button, or wakes at once when needsPurchasing is false. Update runs whichever method
 * updateFunction holds, alternating between WaitingForNextBirth and NextBirthUpdate. While
 * waiting, a bunny overlapping its sprite bounds makes it scared, which swaps the looped animation
 * and pauses the countdown. When the countdown drops below zero, the birthing animation plays
 * once, and the ChickenFarmerEgg is told to drop eggs for the same length. The static instances
 * list holds chickens that have woken up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Game.Animation;

public class ChickenFarmer : MonoBehaviour
{
    /// <summary>
    /// Awake multiplies this by timeBetweenEggBirth to get the eggs' gold, e.g. 20 s * 2.45 = 49
    /// gold per birth.
    /// </summary>
    public const float avgPerSec = 2.45f;

    public static List<ChickenFarmer> instances;
    public static int numberOfInstances
    {
        get
        {
            if (instances == null)
                return 0;

            // Walks backwards so RemoveAt does not skip entries, dropping destroyed chickens,
            // which Unity's bool conversion reports as false.
            for (int i = instances.Count - 1; i >= 0; i--)
            {
                if (!instances[i])
                    instances.RemoveAt(i);
            }
            return instances.Count;
        }
    }

    public bool needsPurchasing;

    public List<SpriteFrame> scaredAnimation;
    public List<SpriteFrame> idleAnimation;
    public List<SpriteFrame> birthingAnimation;

    public float timeBetweenEggBirth = 20f;

    public float cost = 25f;

    LoopedAnimation loopedAnim;

    OneTimeAnimation oneTimeAnim;

    PurchaseGameobjectActivation purchaseButton;

    UnityAction updateFunction;

    public ChickenFarmerEgg eggs;

    public const float timeBetweenChickenStartles = 4f;
    [HideInInspector]
    public float timeForNextStartleAllowed;

    [HideInInspector]
    public bool _scared;
    public bool scared
    {
        set
        {
            // Each true assignment made after the previous window has passed pushes the allowed
            // time 4 seconds ahead, even when the value is unchanged.
            if (value && timeForNextStartleAllowed < Time.time)
            {
                timeForNextStartleAllowed = Time.time + timeBetweenChickenStartles;
            }

            // The early return stops the looped animation from being reset every frame while the
            // state stays the same.
            if (value == _scared)
                return;
            _scared = value;

            loopedAnim.SetAnimationParts(_scared ? scaredAnimation : idleAnimation);
        }
        get
        {
            return _scared;
        }
    }

    int numberOfEggsBirthedSoFar;

    #region Important Monobehaviour Functions

    private void Awake()
    {
        if (instances == null)
            instances = new List<ChickenFarmer>();
        
        oneTimeAnim = GetComponent<OneTimeAnimation>();
        loopedAnim = GetComponent<LoopedAnimation>();

        // This is set in Awake, so the egg already has its payout before any birth can start it.
        eggs.goldPerBirth = timeBetweenEggBirth * avgPerSec;

        transform.SetZ(1.89f);
    }

    private void Start()
    {
        {
            // Bit of extra waiting animation
            var extraAnim = birthingAnimation.ToArray();
            // Appends two copies of the original frames, so a birth lasts three times as long. The
            // egg animation matches, because StartBirth passes oneTimeAnim.length to it.
            birthingAnimation.AddRange(extraAnim);
            birthingAnimation.AddRange(extraAnim);
        }

        // _scared starts false, so a lone false would hit the equality return. The true-then-false
        // pair forces the idle frames onto the looped animation.
        scared = true;
        scared = false;

        purchaseButton = GetComponentInChildren<PurchaseGameobjectActivation>();
        if(needsPurchasing)
        {
            purchaseButton.cost = cost;
            // Buying plays the purchase sound at the chicken's x, then starts the laying cycle.
            purchaseButton.onActivation.AddListener(() => { Game.Audio.LowPriorityUnitNoises.PlayChickenBought(transform.position.x); WakeUp(); });
        }
        else
        {
            purchaseButton.SetIntractable(false);
            WakeUp();
        }
    }

    public void WakeUp()
    {
        StartWaitingForNextBirth();

        // Remove before Add keeps a single entry even if WakeUp runs more than once.
        instances.Remove(this);
        instances.Add(this);
    }

    private void Update()
    {
        if (updateFunction != null)
            updateFunction();
    }

    private void OnDestroy()
    {
        instances.Remove(this);
    }

    #endregion

    public void StartWaitingForNextBirth()
    {
        updateFunction = WaitingForNextBirth;
        // Restarts the full countdown on every return to waiting, including after each birth.
        timeForNextBirthingStart = timeBetweenEggBirth;

        oneTimeAnim.enabled = false;
        loopedAnim.enabled = true;
    }

    [HideInInspector]
    public float timeForNextBirthingStart;
    public void WaitingForNextBirth()
    {
        #region Scared
        // Overkill with how we check, but no real efficiancy matters
        Bounds bounds = oneTimeAnim.spriteRend.bounds;
        // Any collider on the bunny layer inside the sprite's bounds counts as a startle.
        Collider2D unit = Physics2D.OverlapArea(bounds.min, bounds.max, LayerMasks.bunnyLayerMask);

        scared = (bool)unit;

        // Only the decrement depends on this if. The birth check below runs every frame, so being
        // scared pauses the countdown but cannot cancel a birth that is already due.
        if (!scared)
        #endregion
            timeForNextBirthingStart -= Time.deltaTime;
        if (timeForNextBirthingStart < 0f)
            StartBirth();
        
    }

    public void StartBirth()
    {
        updateFunction = NextBirthUpdate;

        oneTimeAnim.enabled = true;
        loopedAnim.enabled = false;

        oneTimeAnim.SetAnimation(birthingAnimation);
        oneTimeAnim.Play();

        eggs.StartEggAnimation(oneTimeAnim.length);
    }

    public void NextBirthUpdate()
    {
        // The birth ends when the one-shot animation stops playing. The chicken then goes back to
        // waiting.
        if (!oneTimeAnim.isPlaying)
            StartWaitingForNextBirth();
    }
}
