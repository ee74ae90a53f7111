/*
 * After a countdown, a soldier walks to a point on the far side of the gate and hides its child
 * objects. Once it crosses the gate's x position, it is moved to a depth just past the gate and
 * its flag sprites fade out. FixedUpdate drives the whole sequence from the shared Gate position.
 * The soldier's own AI component is disabled, and this component calls its MoveToTarget instead.
 */
using Game.Castle;
using UnityEngine;

namespace Game.AI
{
    public class SoldierReturnToCastle : MonoBehaviour
    {
        [HideInInspector] public SoldierAI soldier;
        /// <summary>
        /// Delay in seconds before walking starts, counted down each fixed step.
        /// </summary>
        [SerializeField] public float timeToReturn = 1;
        [HideInInspector] public Vector3 targetPoint;
        [HideInInspector] public bool walkingRight;
        [HideInInspector] public bool startedWalking;
        [HideInInspector] public bool behindCastle;

        void Awake()
        {
            soldier = GetComponent<SoldierAI>();
        }

        void Start()
        {
            GetComponent<SoldierHunt>().enabled = false;
        }

        void StartMovement()
        {
            soldier.enabled = false;
            targetPoint = Gate.GatePosition;
            // walkingRight is true when the soldier starts right of the gate, so it walks left
            // toward it.
            walkingRight = transform.position.x > targetPoint.x;
            // The target is offset past the gate; for example, with the soldier at x=10 and the
            // gate at 0, the target x becomes -3.119.
            targetPoint.x += (walkingRight ? -3.119f : 3.119f);
            soldier.targetPoint = targetPoint;
        }

        void FixedUpdate()
        {
            if (timeToReturn > 0) timeToReturn -= Time.deltaTime;
            else
            {
                if (!startedWalking)
                {
                    // The flag is set first so the target is computed only once.
                    startedWalking = true;
                    StartMovement();
                }

                soldier.MoveToTarget();

                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(false);
                }

                if (!behindCastle)
                {
                    // Keeps the gate open for another short interval each step until the soldier
                    // passes it.
                    Gate.OpenFor(.2f);
                    if (walkingRight)
                    {
                        if (transform.position.x < Gate.GatePosition.x)
                        {
                            transform.position = new Vector3(transform.position.x, transform.position.y,
                                Gate.GatePosition.z += 0.001f);
                            behindCastle = true;
                        }
                    }
                    else
                    {
                        if (transform.position.x > Gate.GatePosition.x)
                        {
                            transform.position = new Vector3(transform.position.x, transform.position.y,
                                Gate.GatePosition.z += 0.001f);
                            behindCastle = true;
                        }
                    }
                }
                else
                {
                    foreach (SpriteRenderer spriteRenderer in ((SoldierAITutorial)soldier).flagSprites)
                    {
                        Color color = spriteRenderer.color;
                        // Alpha drops by deltaTime per step, so a fully opaque flag fades out in
                        // about one second.
                        color.a = Mathf.MoveTowards(color.a, 0, Time.deltaTime);
                        spriteRenderer.color = color;
                    }
                }
            }
            
        }
    }
}
