/*
 * Steers a soldier toward rabbits near its flag each physics step by writing the point to move to
 * into the sibling SoldierAI's targetPoint. FixedUpdate keeps one target while it stays close
 * enough to the flag on x, swaps it for a clearly nearer candidate found by FindNextTarget, and
 * otherwise sends the soldier back to the flag. FindNextTarget scans stacked horizontal rays out
 * from the flag's x. Awake must find a FlagManager on the same object.
 */
using UnityEngine;

namespace Game.AI
{
    [RequireComponent(typeof(SoldierAI))]
    public class SoldierHunt : MonoBehaviour
    {
        [SerializeField] private float huntDistance = 4;
        [SerializeField] private float maxFollow = 1;

        [SerializeField] private int numberOfCasts = 10;
        [SerializeField] private float topCastPoint = 5;
        /// <summary>
        /// A candidate replaces the current target only if it is closer to the flag by more than
        /// this margin.
        /// </summary>
        [SerializeField] private float distanceToSwitch = 1;
        
        
        [HideInInspector] private Health targetRabit;
        [HideInInspector] public SoldierAI soldierAI;
        
        
        private float botPosition;
        [HideInInspector] public FlagManager flagManager;

        public virtual void Awake()
        {
            soldierAI = GetComponent<SoldierAI>();
            flagManager = GetComponent<FlagManager>();
        }

        void Start()
        {
            // Lowest ray origin is the bottom of the sprite's world bounds plus a small lift, read
            // once, so later vertical moves don't shift the scan.
            botPosition = GetComponent<SpriteRenderer>().bounds.min.y+0.14f;
        }

        void FixedUpdate()
        {
            if (targetRabit && targetRabit.isActiveAndEnabled)
            {
                // Example: huntDistance 4 and maxFollow 1 keep a target while it is under 5 units
                // from the flag on x, though new targets are only found within 4.
                if (Mathf.Abs(targetRabit.transform.position.x - flagManager.flag.transform.position.x) < (huntDistance+maxFollow)) //if the rabbit wont go out of bounds of the get to kill range then continue trying to kill them
                {
                    var foundRabbit = FindNextTarget();
                    float closestPoint = flagManager.flag.transform.position.x;
                    if (foundRabbit)
                    {
                        // Example: current target 3 from the flag, candidate 1.5, distanceToSwitch
                        // 1: 3 - 1 = 2 > 1.5, so the candidate becomes the target.
                        if (Mathf.Abs(targetRabit.transform.position.x - closestPoint) - distanceToSwitch >
                            Mathf.Abs(foundRabbit.transform.position.x - closestPoint))
                        {
                            targetRabit = foundRabbit.transform.GetComponent<Health>();
                        }    
                    }

                    
                    //Could abstract the first if else all into there own scripts to make it easier to change based on personality
                    if (soldierAI.animator.GetCurrentAnimatorStateInfo(0).IsName("Attacking"))
                    {
                        // targetPoint is left unchanged while the attack state plays.
                        return;
                    }
                    
                    //If inside attack range
                    //Plus so that weapon would be closer
                    Vector3 rabbitPos = targetRabit.transform.position;
                    float currentPosition = transform.position.x;
                    float distance = rabbitPos.x - currentPosition;
                    // Example: swordOffset.x 0.5 and range 1 give an attack range of 1.5 and a
                    // standoff of 1; a soldier at x 10 and a rabbit at x 5 are 5 apart, so the
                    // target becomes x 6, on the soldier's side.
                    float attackOffset = Mathf.Abs(soldierAI.swordOffset.x)+soldierAI.range/2;
                    if (Mathf.Abs(distance) < (Mathf.Abs(soldierAI.swordOffset.x)+soldierAI.range))
                    {
                        //So that the soldier stays still unless they need to flip
                        if (soldierAI.spriteRend.flipX == distance > 0)
                        {
                            Vector3 newTarget = transform.position;
                            // Inside range the only move issued is this 0.001 nudge; when flipX
                            // doesn't match the rabbit's side, targetPoint keeps its old value.
                            newTarget.x += soldierAI.spriteRend.flipX ? 0.001f : -0.001f;
                            soldierAI.targetPoint = newTarget;
                        }
                    }
                    else
                    {
                        rabbitPos.x += (currentPosition > rabbitPos.x ? attackOffset : -attackOffset);
                        soldierAI.targetPoint = rabbitPos;
                    }
                    
                    return;
                }
            }

            // A rabbit found here only becomes the target; steering toward it starts on the next
            // step.
            var rabit = FindNextTarget();
            
            if (rabit)
            {
                targetRabit = rabit.transform.GetComponent<Health>();
            }
            else
            {
                soldierAI.targetPoint= flagManager.flag.transform.position;
                targetRabit = null;
            }
        }

        /// <summary>
        /// Returns the hit nearest its own ray origin, or an empty hit when no ray hits; with
        /// numberOfCasts 0 no ray is cast.
        /// </summary>
        RaycastHit2D FindNextTarget()
        {
             Vector2 startPoint = new Vector2(flagManager.flag.transform.position.x, botPosition);
             
             
             float topC = topCastPoint;
             float botC = botPosition;
             
             // Example: botPosition 0, topCastPoint 5 and 10 casts give a spacing of 0.5, so rays
             // start at y 0 to 4.5 and none at topCastPoint itself.
             float inteval = (topC - botC) / ((float) numberOfCasts);
             RaycastHit2D bestSoFar = new RaycastHit2D();
             
             for (int i = 0; i < numberOfCasts; i++)
             {
                 var test = Physics2D.Raycast(startPoint + Vector2.up*inteval*i,
                     Vector2.left, huntDistance, 
                     256);
                 
                 
                 // An empty bestSoFar takes any result, so the first real hit replaces it; after
                 // that only a strictly shorter hit does.
                 if (!bestSoFar || (test && test.distance < bestSoFar.distance))
                 {
                     bestSoFar = test;
                 }
             }
             
             for (int i = 0; i < numberOfCasts; i++)
             {
                 var test = Physics2D.Raycast(startPoint + Vector2.up*inteval*i,
                     Vector2.right, huntDistance, 
                     256);
                 
                 if (!bestSoFar || (test && test.distance < bestSoFar.distance))
                 {
                     bestSoFar = test;
                 }
             }
             
             return bestSoFar;
        }
    }
}
