/*
 * A priority-1 controller that is always useable and hops the bunny left or right, steered by
 * BunnyAttractionManager. Each physics step it re-reads the hop interval and the left-hop
 * probability for the bunny's x. When a hop is due and the body is nearly still, it adds hop
 * velocity and starts the mass manager's jump decay. In every other case it yields to the movement
 * manager.
 */
using UnityEngine;
using Game.AI;

namespace Game.Animal{
public class BunnyRandomMovement : AnimalMovement
{
    [HideInInspector]
    public BunnyMassManager bunnyMassManager;
    [HideInInspector]
    public float timeBetweenHops = 3f; 
    [HideInInspector]
    public float tendendyToJumpRight = 0.5f;

    public static float hopPowerMulti = 1f;

    public override void OnEnter()
    {
        ResetTimeOfNextJump();
    }

    public override int Priority()
    {
        return 1;
    }

    public override void MovementFixedUpdate()
    {
        
        ResetJumpModifier();

        ResetTendencyToJumpRight();

        if(timeOfNextJump < Time.fixedTime)
        {
            // A moving bunny does not hop. Because timeOfNextJump is not reset, it hops on the
            // first step after slowing below 1.
            if(rigid.velocity.magnitude < 1f)
            {

                Vector2 vec = STATICS.UNIT_CONSTANT_VARIABLES.hopVector;

                // Random.value below tendendyToJumpRight mirrors the vector, so that field acts as
                // the chance of a left hop.
                bool left = Random.value < tendendyToJumpRight;
                if(left)
                {
                    vec.x = -vec.x;
                    LookTowards(true);
                } else
                {
                    LookTowards(false);
                }              
                
                // Added straight to velocity, so the change is independent of mass. For example,
                // with hopPowerMulti 1 and a roll of +0.5, the speed gain is 6.5.
                rigid.velocity += (Vector2)vec.normalized* (6f + Random.Range(-1.5f,1.5f))*hopPowerMulti;
                ResetTimeOfNextJump();

                // The mass is raised only after the velocity change.
                bunnyMassManager.JumpIntiated();
            }
            else
            {
                movementManager.FindNewSuitableController();
            }

            
        } else
        {
            movementManager.FindNewSuitableController();
        }
    }


    public override bool Useable()
    {
        return true;
    }


    public void ResetTimeOfNextJump()
    {
        timeOfNextJump = Time.fixedTime + timeBetweenHops + Random.Range(-0.5f,0.5f);
    }

    public override void Awake()
    {
        base.Awake();
        bunnyMassManager = GetComponent<BunnyMassManager>();

        BunnyAttractionManager.Intialise();
    }

    public void OnBornAwake()
    {
        ResetTimeOfNextJump();
        // Keeps the first hop after birth at least 0.1 s away. For example, with timeBetweenHops
        // 0.5 and jitter -0.45, the 0.05 s gap is pushed out to 0.3 s.
        if(timeOfNextJump < Time.fixedTime + 0.1f)
        {
            timeOfNextJump = Time.fixedTime+0.3f;
        }
    }

    public void LookTowards(bool left)
    {
       spriteRend.flipX = !left;        
    }

    public void ResetTendencyToJumpRight()
    {
        tendendyToJumpRight = BunnyAttractionManager.GetAttractionToRight(transform.localPosition.x);
    }

    public void ResetJumpModifier()
    {
        timeBetweenHops = 3f + BunnyAttractionManager.GetJumpModifier(transform.localPosition.x);
    }
}
}
