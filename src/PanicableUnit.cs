/*
 * Drives an ambient unit as a small state machine: FixedUpdate calls whatever method
 * updateFunction holds, and each Start method swaps that delegate and configures the sibling
 * SpriteAnimation and UnitMovement. Calm units alternate between walking to random points and
 * standing a few seconds, chaining through actionOnReach and DoNextAction. StartPanicking switches
 * once to panic running, which reverses when blocked or drops the unit into an unbridged pit,
 * after which it is destroyed. updateFunction is null until DoNextAction runs, which Start does.
 */
using Game.Animation;
using Game.AI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public partial class PanicableUnit : MonoBehaviour
{
    [HideInInspector] public UnityAction updateFunction;
    [HideInInspector] public SpriteAnimation spriteAnim;
    [HideInInspector] public UnitMovement unitMovement;

    public AnimationPart walkingAnimation;
    public AnimationPart runningAnimation;

    public Bound1D walkingArea;
    [HideInInspector] public Transform walkingAreaParent;

    public float walkingSpeed = 2;
    public float runningSpeed = 5;
    
    /// <summary>
    /// x at the end of the previous physics step, used to detect that panic running is blocked.
    /// </summary>
    public float previousXPos;

    public float walkingTarget;
    /// <summary>
    /// Run by UpdateWalking once the unit is within 0.1 of walkingTarget, on every step it stays
    /// there.
    /// </summary>
    public UnityAction actionOnReach;

    [HideInInspector] public bool panicked;

    [HideInInspector] public bool panickingToRight;
    [HideInInspector] public Vector2 vel;

    public virtual void Awake()
    {
        walkingAreaParent = transform.parent;
        spriteAnim = GetComponent<SpriteAnimation>();
        unitMovement = GetComponent<UnitMovement>();

    }

    public virtual void Start()
    {
        DoNextAction();
    }

    public virtual void DoNextAction()
    {
        // 80% chance to walk, 20% to stand.
        if (Random.value > 0.2f)
        {
            StartRandomWalking();
        }
        else
        {
            StandForTime();
        }
    }
    
    
    public virtual void Interrupt()
    {
        // First step of every switch; callers re-enable what they need and overrides also stop
        // their own animations.
        spriteAnim.enabled = false;
    }

    public virtual void FixedUpdate()
    {
        updateFunction();
        // Recorded after the update so the next step can measure how far this one moved.
        previousXPos = transform.position.x;
    }

    public Bound1D WorldWalkingBound()
    {
        if (walkingAreaParent == null)
        {
            //Incase for some reason without there being an active code listening to there walking area being changed the area was changed, or they were spawned in without one
            //which could happen when spawning in the distance of animals start. 
            walkingAreaParent = transform.parent;
        }
        
        return walkingArea.FromLocalSpace(walkingAreaParent);
    }
    
    public void SetRandomWalkingTarget()
    {
        float currentPos = transform.position.x;
        Bound1D worldWalkingBound = WorldWalkingBound();
        
        // Example: bound 0 to 10, unit at 2: min becomes 5, so the target lands between 5 and 10,
        // in the half opposite the unit; from exactly the center it is the left half.
        if (currentPos < worldWalkingBound.center)
        {
            worldWalkingBound.min = worldWalkingBound.center; //move the bounds r
        }
        else //pos >= center
        {
            worldWalkingBound.max = worldWalkingBound.center;
        }
        
        walkingTarget = worldWalkingBound.RandomPoint();
    }

    public void StartRandomWalking()
    {
        actionOnReach = DoNextAction;
        SetRandomWalkingTarget();

        StartWalking();
    }

    public void StartRunning()
    {
        Interrupt();
        updateFunction = UpdateWalking;

        spriteAnim.enabled = true;
        
        spriteAnim.walking = runningAnimation;
        
        unitMovement.speed = runningSpeed;
    }

    public void StartWalking()
    {
        Interrupt();
        updateFunction = UpdateWalking;
        
        spriteAnim.enabled = true;
        
        spriteAnim.walking = walkingAnimation;
        
        unitMovement.speed = walkingSpeed;
    }

    public void UpdateWalking()
    {
        unitMovement.targetXPosition = walkingTarget;
        unitMovement.MoveTowardsTarget();
        
        if ( Mathf.Abs(transform.position.x  - walkingTarget) < 0.1f && actionOnReach != null)
        {
            actionOnReach();
        }
    }

    public virtual void StartPanicking()
    {
        // Panic starts only once; later calls do nothing.
        if (panicked)
        {
            return;
        }
        
        panicked = true;
        Panicked();
    }

    public virtual void Panicked()
    {
        StartPanickRunning();
    }
    
    public void StartPanickRunning()
    {
        Interrupt();
        
        spriteAnim.enabled = true;
        
        spriteAnim.walking = runningAnimation;
        
        unitMovement.speed = runningSpeed;
        //Random selection
        panickingToRight = (Random.value > 0.5f);

        updateFunction = UpdatePanicking;
        
        transform.SetZ(-0.3f);
    }

    public void UpdatePanicking()
    {
        float currentXPos = transform.position.x;
        // Moving under 0.01 in a step counts as blocked: the unit drops into a pit one unit ahead
        // if the pit has no bridge on its near side, otherwise it turns around.
        if (Mathf.Abs(currentXPos - previousXPos) < 0.01f)
        {
            Pit pit = null;
            if (panickingToRight)
            {
                pit = Pit.GetPitAtX(currentXPos + 1);
                if (pit && pit.hasLeftBridge == false)
                {
                    // Starts falling with full running speed in its direction as horizontal
                    // velocity.
                    vel = new Vector2(runningSpeed, 0);
                    StartDroppingInPit();
                    return;
                }
            }
            else
            {
                pit = Pit.GetPitAtX(currentXPos - 1);
                if (pit && pit.hasRightBridge == false)
                {
                    vel = new Vector2(-runningSpeed, 0);
                    StartDroppingInPit();
                    return;
                }
            }
            
            panickingToRight = !panickingToRight;
        }
        
        if (panickingToRight)
        {
            //Manually call movement
            unitMovement.MoveRight();
            
            
        }
        else
        {
            //Manually do movement
            unitMovement.MoveLeft();
        }
    }

    public void StartDroppingInPit()
    {
        Interrupt();
        unitMovement.enabled = false;

        updateFunction = DroppingInPitUpdate;

        transform.SetZ(1.701f); //Move in_front
        // The unit is destroyed 5 seconds after it starts falling.
        Destroy(gameObject,5);
    }

    public void DroppingInPitUpdate()
    {
        // Gravity is added to the velocity before the move; the z angle falls by 30 degrees per
        // second when moving right and rises when moving left.
        vel += Physics2D.gravity * Time.deltaTime;
        transform.position += (Vector3)vel * Time.deltaTime;
        
        transform.SetZRot(transform.eulerAngles.z+(-30 * Time.deltaTime*Mathf.Sign(vel.x)));
    }

    public void StandForTime()
    {
        Interrupt();
        
        spriteAnim.enabled = true;
        updateFunction = UpdateStandForTime;
        
        // Stands for 2 to 5 seconds.
        timeToStopStanding = Random.Range(2f, 5f);
    }

    public void UpdateStandForTime()
    {
        unitMovement.targetXPosition = transform.position.x; //we want to stay in place;

        // The check comes before the decrement, so the next action starts on the first step after
        // the timer goes negative.
        if (timeToStopStanding < 0)
        {
            DoNextAction();
        }

        timeToStopStanding -= Time.deltaTime;
    }


    private float timeToStopStanding;


    public virtual void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        WorldWalkingBound().GizmosDraw(-2);
    }
}
