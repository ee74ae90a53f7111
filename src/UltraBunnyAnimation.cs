/*
 * Drives an ultra bunny's frame animation and movement as a small state machine run from
 * FixedUpdate. updateFunction holds the current per-step behaviour. Animate sets the frame list,
 * duration and an optional callback that AnimationUpdate invokes once the animation reaches its
 * end. The cycle starts with repeated idle frames; MakeDecision then picks either an attack or a
 * hop toward walkingTarget. A hop moves the object under gravity until it reaches ground height,
 * then either idles or decides again. A separate wizard object, unparented at Start, is eased each
 * step toward the position and rotation of the current frame.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class UltraBunnyAnimation : MonoBehaviour {
    public float avgTimeBetweenHops = 4;
    public float timeForJumpPreperation = 1;
    public float attackingAnimationLength = 4;
    public List<UltraBunnyFrame> idleFrames;
    [HideInInspector]
    public List<UltraBunnyFrame> startIdleFrames;
    public List<UltraBunnyFrame> attackingAnimation;
    public List<UltraBunnyFrame> prepairForHop;
    public List<UltraBunnyFrame> jumpingAnimation;
    public float idlebeforeStart = 2;
    public Vector2 hopVelocity;
    Vector2 vel;
    public GameObject wizard;
    [HideInInspector]
    public UnityEngine.Events.UnityAction  updateFunction;
    UltraBunnyController controller;
    public void Awake()
    {
        controller = GetComponent<UltraBunnyController>();
        
    }
    public float walkingTarget;
    public void Start()
    {
        updateFunction = StartIdle;
        startIdleFrames = new List<UltraBunnyFrame>();
        // The idle frames are played three times over idlebeforeStart seconds. With 4 frames and 2
        // seconds, each of the 12 entries shows for about 0.17 seconds.
        for (int i = 0; i < 3; i++)
        {
            startIdleFrames.AddRange(idleFrames);
        }
        // Once unparented, the wizard no longer follows the bunny's transform, so WizardUpdate's
        // easing is the only thing that moves it.
        wizard.transform.SetParent(null);
    }
    [HideInInspector]
    public bool requestingAttack = false;
    public void FixedUpdate()
    {
        // AnimationUpdate runs last, so a finishing callback that swaps updateFunction takes
        // effect on the next step.
        updateFunction();
        WizardUpdate();
        AnimationUpdate();
    }

    public void WizardUpdate()
    {
        Vector2 posWizard = wizard.transform.position;
        float rotWizard = wizard.transform.eulerAngles.z;
        
        // Frame positions are local and converted to world space. At a 0.02 step the factor is
        // 0.12, so the wizard covers 12% of the remaining gap each step. Rotation is mirrored when
        // flipped.
        posWizard = Vector2.Lerp(posWizard, transform.TransformPoint(currentFrame.wizardPos), Time.deltaTime * 6);
        rotWizard = Mathf.LerpAngle(rotWizard, transform.eulerAngles.z + (flipped ? -currentFrame.wizardRot : currentFrame.wizardRot), Time.deltaTime * 6);
        wizard.transform.SetLocalXY( posWizard);
        wizard.transform.SetLocalZRot(rotWizard);
    }

    public void StartIdle()
    {

        Animate(startIdleFrames, idlebeforeStart, MakeDecision);
        // Swapping to the empty Idle keeps this setup from rerunning, since otherwise the
        // animation would restart every step.
        updateFunction = Idle;
    }



    public void Idle()
    {

    }

    //this is not idle...
    public void MakeDecision()
    {
        if (requestingAttack)
        {
            StartAttacking();
        }
        else
        {
            StartPreparingForHop();
        }
    }

    public void StartPreparingForHop()
    {

        float dist = walkingTarget - transform.position.x;

        vel = hopVelocity;
        // Only the magnitude of hopVelocity.x is kept, pointed toward walkingTarget. A target to
        // the left gives a negative x, while a distance of exactly 0 gives Mathf.Sign 1, which
        // means a rightward hop.
        vel.x = Mathf.Abs(vel.x) * Mathf.Sign(dist);
        SetFlip(vel.x > 0);

        updateFunction = PrepairForHop;
        Animate(prepairForHop, timeForJumpPreperation, StartAHop);
    }

    public void PrepairForHop()
    {
        
    }

    public void StartAHop()
    {
        //Do a hop
        updateFunction = UpdateHop;
        
        //we assume the ultraBunny sits at -4.42ish as its lowest point....
        
        Animate(jumpingAnimation, GameMath.TimeToReachY(-0.5f, hopVelocity.y));
    }

    public void UpdateHop()
    {
        
        Vector3 nPos = transform.position;
        
        // Position advances with the current velocity before gravity is added, so each step uses
        // the previous step's velocity.
        nPos += (Vector3)vel * Time.deltaTime;
        // On landing, height is clamped to the ground. A pending attack request decides
        // immediately; otherwise the bunny idles for avgTimeBetweenHops before deciding again.
        if (nPos.y < GroundSpriteCreator.groundYPosition)
        {
            nPos.y = GroundSpriteCreator.groundYPosition;
            if (requestingAttack)
            {
                MakeDecision();
            }
            else
            {
                Animate(idleFrames, avgTimeBetweenHops, MakeDecision);
                updateFunction = Idle;
            }
            transform.position = nPos;
            return;
        }
        vel += Time.deltaTime * Physics2D.gravity;
        transform.position = nPos;
    }

    [HideInInspector]
    public List<UltraBunnyFrame> currentAnimation;
    [HideInInspector]
    public float timeAlongAnimation;
    [HideInInspector]
    public float animationLength;
    [HideInInspector]
    public UnityEngine.Events.UnityAction onAnimationFinished;
    [HideInInspector]
    public bool loop = false;

    public void Animate(List<UltraBunnyFrame> frames, float animationLength, UnityEngine.Events.UnityAction onAnimationFinished = null)
    {
        this.animationLength = animationLength;
        currentAnimation = frames;
        timeAlongAnimation = 0;
        this.onAnimationFinished = onAnimationFinished;
        this.loop = false;
    }

    public void AnimationUpdate()
    {
        if (currentAnimation == null)
            return;

        timeAlongAnimation+=Time.deltaTime;
        // With 4 frames over 2 seconds, at 1.3 seconds normalised is 0.65, giving index 2. At the
        // end normalised is 1, and index 4 is clamped to 3.
        float normalised = Mathf.Clamp01(GameMath.Map(timeAlongAnimation, 0, animationLength, 0, 1));

        int state = (int)(normalised * currentAnimation.Count);

        if(state >= currentAnimation.Count)
        {
            state = currentAnimation.Count - 1;
        }

        SetUltraBunnyFrame(currentAnimation[state]);

        // Once a non-looping animation reaches its end, the callback fires on every step until
        // something calls Animate again. Animations started without a callback simply hold their
        // last frame.
        if(normalised >= 0.99999f)
        {
            if (loop)
            {
                timeAlongAnimation = 0;
            }
            else if(onAnimationFinished != null)
            {
                onAnimationFinished();   
            }
        }
    }

    [System.Serializable]
    public partial class UltraBunnyFrame
    {
        public Sprite ultraBunnySprite;
        public float wizardRot;
        public Vector3 wizardPos;
    }

    [System.Serializable]
    public class UltraBunnyAngleFrame : UltraBunnyFrame
    {
        public float angle;
    }
    [HideInInspector]
    public UltraBunnyFrame currentFrame;
    public void SetUltraBunnyFrame(UltraBunnyFrame frame)
    {
        currentFrame = frame;
        controller.spriteRend.sprite  = frame.ultraBunnySprite;
    }
    private void OnDestroy()
    {
        // The unparented wizard is not destroyed along with this object, so it is destroyed here
        // unless BunnyManager reports the application is quitting.
        if(!BunnyManager.applicationQuitting)
            Destroy(wizard.gameObject);
    }

    bool attackStarted;
    public void StartAttacking()
    {
        // This animation has no finishing callback. AttackingUpdate calls StartAttackMode once at
        // 80% of its length, and AttackEnd restarts the decision cycle.
        Animate(attackingAnimation, attackingAnimationLength);
        updateFunction = AttackingUpdate;
        attackStarted = false;
        
        // Faces right when walkingTarget lies to the right, matching the rule used for hops.
        SetFlip(transform.position.x < walkingTarget);
    }

    public void AttackingUpdate()
    {
        if(!attackStarted && timeAlongAnimation / animationLength > .8f)
        {
            attackStarted = true;
            controller.StartAttackMode();
        }
    }

    public void AttackEnd()
    {
        
        MakeDecision();
    }

    bool flipped;
    public void SetFlip(bool flipped)
    {
        this.flipped = flipped;
        wizard.transform.SetXFlip(flipped);
        controller.transform.SetXFlip(flipped);
    }
}
