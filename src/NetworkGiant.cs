/*
 * Drives a networked giant as a small state machine. Each Start method swaps updateFunction, which
 * FixedUpdate calls every physics step, between walking toward the fountain, stomping, floating
 * attacks, flying up and dropping down. InheritValues must run before Start, since it copies the
 * animations, attack curve, speed and fountain x from a GiantController. NetworkGiantTracker
 * listens to a GiantController's attack start and forwards the giant's index and x to the local
 * networking player as a stomp.
 */
using UnityEngine;

using UnityEngine.Events;


using System.Collections.Generic;

using Game.Animation;



/// <summary>
/// Needs trackingGiant and giantIndex assigned before its Start runs, since Start subscribes to
/// that giant's attack event.
/// </summary>
public class NetworkGiantTracker : MonoBehaviour
{
    private bool attacking;



    [HideInInspector]
    public GiantController trackingGiant;



    [HideInInspector]
    public int giantIndex;



    void Start()
    {
        trackingGiant.onAttackStart.AddListener(GiantAttackIntiated);
    }



    public void GiantAttackIntiated()
    {
        // Sends the giant's world x at the moment the attack starts.
        NetworkingBGControl.localPlayer.IntiateNetworkStomp(giantIndex, trackingGiant.transform.position.x);
    }
}







public class NetworkGiant : MonoBehaviour
{
    [HideInInspector]
    public float speed;



    [HideInInspector]
    public float _nextStompingXPos;
    public float nextStompingXPos
    {
        get
        {
            return _nextStompingXPos;
        }
        set
        {
            _nextStompingXPos = value;
        }
    }


	/// <summary>
	/// The current state's per-step routine; FixedUpdate calls it without a null check, so a Start
	/// method must have set it first.
	/// </summary>
	public UnityAction updateFunction;



    [HideInInspector]
    public LoopedAnimation loopedAnim;
    [HideInInspector]
    public OneTimeAnimation oneTimeAnim;





    [HideInInspector]
    public List<SpriteFrame> walkingAnimation;
    [HideInInspector]
    public List<SpriteFrame> stompingAnimation;
    [HideInInspector]
    public List<SpriteFrame> deathAnimation;
    [HideInInspector]
    public List<SpriteFrame> floatingDeathAnimation;
    [HideInInspector]
    public List<SpriteFrame> floatingAnimation;
    [HideInInspector]
    public List<SpriteFrame> stopFloatingAnimation;





    [HideInInspector]
    public AnimationCurve attackAnimCurve;



	[HideInInspector]
	public float attackLength;



	[HideInInspector]
	public float attackYDist;



    [HideInInspector]
    public SpriteRenderer spriteRend;




    /// <summary>
    /// Fountain x in local background space, set only by InheritValues; movement works on
    /// localPosition to match.
    /// </summary>
    float targetXPos;

    float timeAlongAttackAnim;

    float startYPos;

    bool floating;

    /// <summary>
    /// Latched by AttackDone; the stomp update checks it so that the landing step doesn't repeat
    /// while it stays set.
    /// </summary>
    bool attackDone;




    [HideInInspector]
    public float floatYPos;



    GiantSurroundCandy giantSurroundCandy;



    /// <summary>
    /// Floating attack tracking: previousYPos keeps the highest curve value so far, and dropping
    /// latches once the curve falls below it.
    /// </summary>
    bool floatingAttackDropping;
    float previousYPos;



    const float floatingMoveSpeed = 4;




	public void Awake()
	{
        
	}



    public void Start()
    {
        
		giantSurroundCandy = GetComponent<GiantSurroundCandy> ();
		spriteRend = GetComponent<SpriteRenderer>();



		// Both animators are added at runtime; the one-time animator is kept after it ends because
		// every state reuses it.
		loopedAnim = gameObject.AddComponent<LoopedAnimation>();
		oneTimeAnim = gameObject.AddComponent<OneTimeAnimation>();
		oneTimeAnim.destroyOnEnd = false;



        giantSurroundCandy.enabled = true;
        startYPos = 0;

        StartWalkingTowardsFountain();
        transform.SetLocalY(startYPos);
    }



    public void InheritValues(GiantController giantController)
    {
        walkingAnimation = giantController.walkingAnimation;

        stompingAnimation = giantController.stompingAnimation;

        deathAnimation = giantController.deathAnimation;

        floatingDeathAnimation = giantController.floatingDeathAnimation;

        floatingAnimation = giantController.floatingAnimation;

        stopFloatingAnimation = giantController.stopFloatingAnimation;



        attackAnimCurve = giantController.attackAnimCurve;



        attackLength = giantController.attackLength;



        attackYDist = giantController.attackYDist;
        floatYPos = giantController.floatYPos;



        speed = giantController.speed;



		targetXPos = BGPlayerVisualizer.ToLocalBGSpace( giantController.giantFountain.transform.position ).x;
    }



    void FixedUpdate()
    {
        updateFunction();
    }



    public void StartAttackUpdate()
    {
        timeAlongAttackAnim = 0;



        if (floating)
            StartFloatingAttack();
        else
            StartStompingAttack();
    }
    public void StartStompingAttack()
    {
        loopedAnim.enabled = false;



        oneTimeAnim.SetAnimation(stompingAnimation);
        // Stretched to attackLength so the frames and timeAlongAttackAnim finish together.
        oneTimeAnim.SetAnimationLength(attackLength);

        oneTimeAnim.Play();



        updateFunction = StompingAttackUpdate;
    }
    void StompingAttackUpdate()
    {
        // Normalized progress: with attackLength 2 and a 0.02 s step it grows by 0.01, passing 1
        // after about 100 steps.
        timeAlongAttackAnim += Time.deltaTime / attackLength;



        float timeAlong = timeAlongAttackAnim;
        Vector3 getPos = transform.localPosition;
        float nextYPos = attackAnimCurve.Evaluate(timeAlong);



        // Landing happens once the one-time animation reaches frame 26, snapping the giant back to
        // ground height.
        if (oneTimeAnim.currentFrame >= 26 && !attackDone)
        {
            AttackDone();

            transform.SetLocalY(startYPos);
        }



        if (timeAlong > 1)
            StartWalkingTowardsFountain();
    }
	void StartFloatingAttack()
	{
        updateFunction = FloatingAttackUpdate;



        previousYPos = 0;
        floatingAttackDropping = false;
    }
    void FloatingAttackUpdate()
    {
        timeAlongAttackAnim += Time.deltaTime / attackLength;



        float timeAlong = timeAlongAttackAnim;
        Vector3 getPos = transform.localPosition;
        float nextYPos = attackAnimCurve.Evaluate(timeAlong);



        // The candy bottom follows the curve scaled by attackYDist: a curve value of 0.5 with
        // attackYDist 4 puts it at 2.
        giantSurroundCandy.SetBottom(nextYPos * attackYDist);



        //get  lower down
        if (nextYPos < previousYPos)
        {
            floatingAttackDropping = true;

            giantSurroundCandy.rotate = false;
        }
        else
        {
            previousYPos = nextYPos;
        }





        // Random shake of up to 2 units per second, added to the current position each step.
        transform.localPosition += (Vector3) Random.insideUnitCircle * 2 * Time.deltaTime;



        if (floatingAttackDropping)
        {            
            for (int i = 0; i < giantSurroundCandy.candyTrails.Length; i++)
                giantSurroundCandy.candyTrails[i].enabled = true;
        }



        if (timeAlong > .9f)
            AttackDone();



        // Cleanup order: trails off, candy rotation back on, candy reset, then back to walking,
        // which also hides the candy.
        if (timeAlong > 1)
        {
            for (int i = 0; i < giantSurroundCandy.candyTrails.Length; i++)
                giantSurroundCandy.candyTrails[i].enabled = false;



            giantSurroundCandy.rotate = true;



            giantSurroundCandy.Reset();



			StartWalkingTowardsFountain();
        }
    }	



    void AttackDone()
    {
        if (attackDone)
            return;



        attackDone = true;
    }



    void StartMoveTowardsFountain()
    {
        StartWalkingTowardsFountain();
    }
    void MoveTowardsFountain()
    {
		Vector3 currentPos = transform.localPosition;



		spriteRend.flipX = targetXPos < currentPos.x;



		// MoveTowards never passes the target: speed 3 with a 0.02 s step moves 0.06 units and
		// stops exactly at targetXPos.
		transform.SetLocalX (Mathf.MoveTowards (transform.localPosition.x, targetXPos, speed * Time.deltaTime));
    }    



    /// <summary>
    /// Entering the walk state clears floating so the next attack is a stomp, hides the candy, and
    /// loops the walk frames at 0.65 speed.
    /// </summary>
    void StartWalkingTowardsFountain()
    {
        floating = false;



		giantSurroundCandy.hide = true;



        oneTimeAnim.Disable();
        loopedAnim.enabled = true;
        loopedAnim.SetAnimationParts(walkingAnimation);
        loopedAnim.speedMulti = .65f;



        updateFunction = WalkTowardsFountain;
    }
    void WalkTowardsFountain()
    {
		MoveTowardsFountain ();
	}	



    public void StartFlyingTowardsFountain()
    {
        floating = true;



        updateFunction = FlyTowardsFountain;



        loopedAnim.enabled = false;



        oneTimeAnim.SetAnimation(floatingAnimation);
        oneTimeAnim.speedMulti = 1;

        oneTimeAnim.Play();



        giantSurroundCandy.hide = false;
    }
    /// <summary>
    /// Same as StartFlyingTowardsFountain but skips the lift-off: the animation jumps to its end,
    /// the candy is fully visible and y snaps to floatYPos.
    /// </summary>
    public void StartFlyingTowardsFountainImmediate()
    {
        floating = true;



        updateFunction = FlyTowardsFountain;



        loopedAnim.enabled = false;



        oneTimeAnim.SetAnimation(floatingAnimation);
        oneTimeAnim.speedMulti = 1;
        oneTimeAnim.Play();
        oneTimeAnim.SetNormalizedTime(1);



        giantSurroundCandy.hide = false;
        giantSurroundCandy.normalizedVisibility = 1;



        transform.SetLocalY(floatYPos);
    }
    public void FlyTowardsFountain()
    {
        MoveTowardsFountain();
        
        // Rises toward floatYPos at 4 units per second only after frame 15 of the floating
        // animation.
        if (oneTimeAnim.currentFrame > 15)
            transform.SetLocalY(Mathf.MoveTowards(transform.localPosition.y, floatYPos, Time.deltaTime * floatingMoveSpeed));
    }
    public void StartDroppingAnimation()
    {
        updateFunction = DroppingAnimation;



        loopedAnim.enabled = false;



        oneTimeAnim.SetAnimation(stopFloatingAnimation);
        oneTimeAnim.speedMulti = 1;

        oneTimeAnim.Play();
    }
    public void DroppingAnimation()
    {
        // When the landing animation stops playing the giant walks again; y still moves on this
        // step, at 6 units per second toward ground.
        if (!oneTimeAnim.isPlaying)
            StartWalkingTowardsFountain();



        transform.SetLocalY(Mathf.MoveTowards(transform.localPosition.y, startYPos, Time.deltaTime * floatingMoveSpeed * 1.5f));
    }
}
