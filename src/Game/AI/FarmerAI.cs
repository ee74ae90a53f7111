/*
 * Farmer worker that harvests wheat for gold. Each physics step, a walking farmer polls
 * farm.GrownWheat and heads back near its house. A farming farmer walks to a point beside its
 * target wheat and eats it. The state setter recomputes targetPoint on every assignment, so
 * setting state also picks the destination. Farm turns eaten wheat into gold unless notForPlayer
 * is set, shows a coin popup about every amountOfResourcesPerDisplay, and goes back to walking
 * when the wheat yields less than asked. It then immediately looks for more. The static instances
 * list counts farmers, pruning destroyed ones.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.UI;

namespace Game.AI
{
    public class FarmerAI : MonoBehaviour
    {
        public static List<FarmerAI> instances;

        public static int numberOfFarmers
        {
            get
            {
                if (instances == null)
                    return 0;

                // Prunes destroyed entries from the back so RemoveAt does not skip any.
                for (int i = instances.Count - 1; i >= 0; i--)
                {
                    if (instances[i] == null)
                        instances.RemoveAt(i);
                }

                return instances.Count;
            }
        }

        public const float farmingDistance = 1f;

        [SerializeField]
        public Farm farm;

        [SerializeField]
        public float farmingSpeed = 4f;

        [HideInInspector]
        public WheatInstance currentWheatTarget;

        [SerializeField]
        public Transform house;

        [SerializeField]
        public float walkingSpeed;

        [SerializeField]
        public Vector3 targetPoint;

        [HideInInspector]
        FarmerState _state;
        public FarmerState state
        {
            get { return _state; }
            set
            {
                // Needs currentWheatTarget set. The farmer stands farmingDistance on its own side
                // of the wheat: wheat at x 10 and farmer at 7 gives target 9, and farmer at 12
                // gives target 11.
                if (value == FarmerState.farming)
                {
                    targetPoint = transform.position;
                    float offset = farmingDistance;

                    if (currentWheatTarget.transform.position.x > transform.position.x)
                        offset = -offset;

                    targetPoint.x = currentWheatTarget.transform.position.x + offset;

                }
                else
                {
                    targetPoint = transform.position;
                    // Each walking assignment picks a new spot within one unit of the house. y and
                    // z are kept from the current position.
                    targetPoint.x = house.position.x + Random.Range(-1f, 1f);
                }

                _state = value;
            }
        }

        public enum FarmerState { walking, farming };

        [HideInInspector]
        public Animator animator;

        [HideInInspector]
        public float totalFarmed;
        [HideInInspector]
        public float lastDisplayed;
        [SerializeField]
        public float amountOfResourcesPerDisplay = 1f;

        [HideInInspector]
        public bool notForPlayer;

        [SerializeField]
        public LayerMask groundLayer;
        GroundSpriteCreator belongingGround;

        private void Awake()
        {
            if (instances == null)
                instances = new List<FarmerAI>();

            instances.Add(this);

            animator = GetComponent<Animator>();
        }

        private void Start()
        {
            state = FarmerState.walking;

            belongingGround = GroundSpriteCreator.GetBelongingGround(transform);

            gameObject.AddComponent<SetSpriteToGround>();
        }

        private void FixedUpdate()
        {
            if (state == FarmerState.walking)
            {
                CheckForWheats();
            }
            UpdateMovement();
        }

        private void UpdateMovement()
        {
            Vector3 difference = targetPoint - transform.position;

            if (state == FarmerAI.FarmerState.farming)
            {
                // Farming starts within 0.05 on x, while walking stops within 0.1.
                if (Mathf.Abs(difference.x) < 0.05f)
                {
                    Farm();
                    animator.SetBool("Farming", true);
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, targetPoint, walkingSpeed * Time.deltaTime);
                    animator.SetBool("Farming", false);
                }

                animator.SetBool("Stand", false);

                if (currentWheatTarget)
                {
                    Vector3 scale = transform.localScale;

                    // Keeps the scale magnitude and flips its sign to face the wheat.
                    scale.x = (currentWheatTarget.transform.position.x - transform.position.x > 0) ? Mathf.Abs(scale.x) : -Mathf.Abs(scale.x);

                    transform.localScale = scale;
                }
            }
            else
            {
                animator.SetBool("Farming", false);

                if (Mathf.Abs(difference.x) < 0.1f)
                {
                    animator.SetBool("Stand", true);
                }
                else
                {
                    
                    transform.position = Vector3.MoveTowards(transform.position, targetPoint, walkingSpeed * Time.deltaTime);
                    animator.SetBool("Stand", false);
                }

                Vector3 scale = transform.localScale;

                // Faces the target's direction, and an exact zero difference turns it to face
                // left.
                scale.x = (difference.x > 0) ? Mathf.Abs(scale.x) : -Mathf.Abs(scale.x);

                transform.localScale = scale;
            }
        }

        private void CheckForWheats()
        {
            // Assigns inside the condition. A null result leaves the farmer walking with no
            // target.
            if (currentWheatTarget = farm.GrownWheat())
            {
                state = FarmerState.farming;
            }
        }

        private void Farm()
        {
            // With farmingSpeed 4 and deltaTime 0.02, each step asks the wheat for 0.08.
            float resourceGain = Time.deltaTime * farmingSpeed;

            float resourcesGained = currentWheatTarget.Eat(resourceGain);
            totalFarmed += resourcesGained;
            // A popup appears only when the excess strictly passes the threshold, then the
            // baseline moves up to the current total.
            if (totalFarmed - lastDisplayed > amountOfResourcesPerDisplay)
            {
                PopupSprite.SpawnCoinAtPoint(transform.position + Vector3.up * 2f);
                lastDisplayed = totalFarmed;
            }

            if (!notForPlayer)
                PlayerScript.GetGold(resourcesGained);

            // Getting less than asked means the wheat ran short. Setting walking resets the target
            // to the house, and CheckForWheats may switch straight back to farming a new wheat.
            if (resourcesGained < resourceGain)
            {
                state = FarmerState.walking;
                CheckForWheats();
            }
        }

        private float roundTo1DP(float num)
        {
            // Truncates toward zero, e.g. 2.37 becomes 23, then 2.3.
            num = (int)(num * 10);
            num /= 10;
            return num;
        }
    }
}
