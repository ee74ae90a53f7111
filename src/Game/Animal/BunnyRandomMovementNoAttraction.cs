/*
 * A movement controller that makes a bunny hop left or right at random about every timeBetweenHops
 * seconds, ignoring any attraction. It runs only while MovementManager keeps it as the current
 * controller; between hops, and whenever the bunny is still moving when a hop is due, it asks the
 * manager to choose again, and it calls BunnyMassManager.JumpIntiated after each hop.
 */
using Game.AI;
using UnityEngine;
using Game.STATICS;

namespace Game.Animal
{
    /// <summary>
    /// This class handels movement, seperately, ignoring higher throughts on where to wander
    /// </summary>
    public class BunnyRandomMovementNoAttraction : AnimalMovement
    {
        [HideInInspector]
        public BunnyMassManager bunnyMassManager;

        [HideInInspector]
        public float tendendyToJumpRight = 0.5f;
        public float jumpMulti = 1;




        public float timeBetweenHops = 6f;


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
            // Before the timer runs out the manager is asked to re-pick every step; since OnEnter
            // only runs when a different controller wins, this timer isn't reset by that.
            if (timeOfNextJump < Time.fixedTime)
            {
                // A hop starts only from near rest, speed under 1.
                if (rigid.velocity.magnitude < 1)
                {
                    Vector2 hopVector = UNIT_CONSTANT_VARIABLES.hopVector;

                    // A fair coin decides the side, whatever tendendyToJumpRight holds.
                    bool jumpLeft = UnityEngine.Random.value < 0.5f;
                    if (jumpLeft)
                    {
                        hopVector.x = -hopVector.x;
                        LookTowards(true);
                    }
                    else
                    {
                        LookTowards(false);
                    }
                    // Adds a fixed 6 times both multipliers along the hop direction; with both at
                    // 1 the velocity grows by 6.
                    rigid.velocity += 
                        hopVector.normalized * 
                        (6) * 
                       BunnyRandomMovement.hopPowerMulti * 
                        jumpMulti;
                    ResetTimeOfNextJump();
                    bunnyMassManager.JumpIntiated();
                }
                else
                {
                    movementManager.FindNewSuitableController();
                }
            }
            else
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
            // timeBetweenHops 6 puts the next hop 5.5 to 6.5 s from now.
            timeOfNextJump = Time.fixedTime + timeBetweenHops + UnityEngine.Random.Range(-0.5f, 0.5f);
        }

        public override void Awake()
        {
            base.Awake();
            bunnyMassManager = GetComponent<BunnyMassManager>();
            AI.BunnyAttractionManager.Intialise();
        }


        public void OnBornStart()
        {
            ResetTimeOfNextJump();
        }

        public void LookTowards(bool left)
        {
            // flipX is set when facing right, so the unflipped sprite is the left-facing one.
            spriteRend.flipX = !left;
        }



    }
}
