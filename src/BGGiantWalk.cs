/*
 * Moves a sprite sideways in timed stomps that follow the timePassed of the LoopedAnimation on the
 * same object. Update runs whatever updateFunction holds. CheckForTiming waits for timePassed to
 * cross inAnimationTimeToStart, then StartMove swaps in Move. Move eases local x by
 * distancePerStomp and hands control back to CheckForTiming.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Game.STATICS;
using Game.Animation;

public class BGGiantWalk : MonoBehaviour
{
    [HideInInspector]
    public LoopedAnimation loopedAnim;

    [HideInInspector]
    public UnityEngine.Events.UnityAction updateFunction;

    public AnimationCurve moveAnimation;

    public float inAnimationTimeToStart;
    public float stompDuration;

    [HeaderAttribute("make negative to change move direction")]
    public float distancePerStomp = 2;

    [HideInInspector]
    public SpriteRenderer spriteRend;

    void Awake()
    {
        loopedAnim = GetComponent<LoopedAnimation>();
    }

    void Start()
    {
        StartCheckForTiming();
        spriteRend = GetComponent<SpriteRenderer>();
        // A negative distance moves left, so the sprite is mirrored to match.
        spriteRend.flipX = distancePerStomp < 0;
    }

    void Update()
    {
        updateFunction.Invoke();
    }


    /// <summary>
    /// Set once timePassed is seen below the start time, so a stomp fires only on an upward
    /// crossing and not on every later frame.
    /// </summary>
    bool allowedToPlay;

    public void StartCheckForTiming()
    {
        updateFunction = CheckForTiming;
        allowedToPlay = false;
    }
    void CheckForTiming()
    {
        if (loopedAnim.timePassed < inAnimationTimeToStart)
        {
            allowedToPlay = true;
        }

        if (allowedToPlay && inAnimationTimeToStart < loopedAnim.timePassed)
        {
            StartMove();
        }
    }
    float timeSinceMoveStarted;

    float stompStartLocalX, stompEndLocalX;

    void StartMove()
    {
        updateFunction = Move;
        timeSinceMoveStarted = 0;
        stompStartLocalX = this.transform.localPosition.x;
        stompEndLocalX = stompStartLocalX + distancePerStomp;
    }

    void Move()
    {
        timeSinceMoveStarted += Time.deltaTime;

        // Example: start x 5, distancePerStomp 2, stompDuration 0.5; after 0.25 s the curve is
        // read at 0.5 and x lerps between 5 and 7 by that value.
        transform.SetLocalX(Mathf.Lerp(stompStartLocalX, stompEndLocalX, moveAnimation.Evaluate(Mathf.Clamp01(timeSinceMoveStarted / stompDuration))));
        if (timeSinceMoveStarted > stompDuration)
            StartCheckForTiming();
    }
}
