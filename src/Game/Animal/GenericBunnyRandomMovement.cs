/*
 * A movement controller that hops a bunny toward where BunnyAttractionManager pulls it. Every
 * fixed step it refreshes the hop interval and side bias from the bunny's x position, then, if the
 * bunny is nearly still and its timer has run out, adds a hop of random strength. While the bunny
 * is still moving it hands control back to MovementManager to choose a controller.
 */
using Game.AI;
using UnityEngine;
using Game.STATICS;

namespace Game.Animal
{
    /// <summary>
    /// This class handels movement, seperately, ignoring higher throughts on where to wander
    /// </summary>
    public class GenericBunnyRandomMovement : AnimalMovement
    {
        [HideInInspector]
        public BunnyMassManager bunnyMassManager;
        
        [HideInInspector]
        public float timeBetweenHops = 3;

        public float previousVerticlVel;

        [HideInInspector]
        public float tendendyToJumpRight = 0.5f;
        public float jumpPowerMulti = 1;

        public float avgTimeBetweenHops = 3;


        public override void OnEnter()
        {
            ResetTimeOfNextJump();
            

        }
        public override int Priority()
        {
            return 1;
        }

        /// <summary>
        /// Should be called each FixedUpdate(). Will handel the hop mechanics.
        /// </summary>
        public override void MovementFixedUpdate()
        {
         

            // Refreshed every step, so timeBetweenHops becomes avgTimeBetweenHops plus the
            // position's jump modifier before any hop uses it; its own starting value only counts
            // for the timer set in Awake.
            ResetJumpModifier();
            ResetTendencyToJumpRight();

     

            if (rigid.velocity.magnitude < 1)
            {
                if (timeOfNextJump < Time.fixedTime)
                { 
                    Vector2 hopVector = UNIT_CONSTANT_VARIABLES.hopVector;

                    // With probability tendendyToJumpRight the hop's x is negated and the sprite
                    // faces left; otherwise the hop vector is used as it is and LookTowards(false)
                    // is called.
                    bool jumpLeft = UnityEngine.Random.value < tendendyToJumpRight;
                    if (jumpLeft)
                    {
                       
                        hopVector.x = -hopVector.x;
                        LookTowards(true);
                    }
                    else
                    {
                        LookTowards(false);
                    }
                    // Strength is 6 plus or minus 1.5, so with both multipliers at 1 the added
                    // speed lies between 4.5 and 7.5.
                    rigid.velocity +=
                         hopVector.normalized *
                         (6 + UnityEngine.Random.Range(-1.5f,1.5f)) *

                        BunnyRandomMovement.hopPowerMulti *
                         jumpPowerMulti;
                    ResetTimeOfNextJump();
                    bunnyMassManager.JumpIntiated();
                }
            }
            else
            {
                // Waiting for the timer while at rest does not trigger a re-pick here; only moving
                // does.
                movementManager.FindNewSuitableController();
            }
           
        }

        public override bool Useable()
        {
            return true;
        }
        public void ResetTimeOfNextJump()
        {
            // timeBetweenHops 3 puts the next hop 2.5 to 3.5 s ahead.
            timeOfNextJump = Time.fixedTime + (timeBetweenHops + UnityEngine.Random.Range(-0.5f, 0.5f));
        }

        public override void Awake()
        {
            base.Awake();
            bunnyMassManager = GetComponent<BunnyMassManager>();
            AI.BunnyAttractionManager.Intialise();

            ResetTimeOfNextJump();
        }

        public void LookTowards(bool left)
        {
            spriteRend.flipX = !left;
        }

        public void ResetTendencyToJumpRight()
        {
            tendendyToJumpRight = AI.BunnyAttractionManager.GetAttractionToRight(transform.position.x);
        }
        public void ResetJumpModifier()
        {
            timeBetweenHops = avgTimeBetweenHops + BunnyAttractionManager.GetJumpModifier(transform.position.x) ;
        }

        public static float hopPowerMulti = 1;

    }
}
