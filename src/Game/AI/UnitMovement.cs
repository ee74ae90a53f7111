using Game.Animation;
using UnityEngine;

namespace Game.AI
{
    /// <summary>
    /// Walks a unit along x: toward its flag, toward targetXPosition, or one step left or right.
    /// A step covers speed * speedMulti per second and stops at the nearest collider on blockMask.
    /// The signed speed is handed to the SpriteAnimation so it plays walking or standing frames.
    /// </summary>
    public class UnitMovement : MonoBehaviour
    {
        /// <summary>
        /// Shared by every unit; the cheat menu switches it between 1 and a faster value.
        /// </summary>
        public static float speedMulti = 1;

        /// <summary>
        /// Closer than this to the target counts as arrived.
        /// </summary>
        public const float arriveDistance = 0.01f;
        /// <summary>
        /// How far to each side blockers are looked for.
        /// </summary>
        public const float sideScanDistance = 100;

        public float speed = 2;
        /// <summary>
        /// When set, the unit is put on its ground at Start. Units spawned at the castle turn it off.
        /// </summary>
        public bool autoGround = true;
        /// <summary>
        /// Layers 21, 26 and 31 by default; VariableShipGate drops 31 while the unit is inside.
        /// </summary>
        public int blockMask = LayerMasks.defaultUnitBlockLayer;

        [HideInInspector]
        public float targetXPosition;
        [HideInInspector]
        public bool walking;
        /// <summary>
        /// Set by whoever pushes the unit (AiHelper.ForceUnitsOutOF); the unit's own next walk
        /// toward a target is skipped so the push is not undone.
        /// </summary>
        [HideInInspector]
        public bool forcedMovement;
        [HideInInspector]
        public SpriteRenderer spriteRend;
        [HideInInspector]
        public BoxCollider2D box;
        [HideInInspector]
        public FlagManager flagManager;
        [HideInInspector]
        public SpriteAnimation spriteAnimation;
        [HideInInspector]
        public GroundSpriteCreator belongingGround;

        bool frozen;
        bool movedSinceLastCheck;

        public Vector3 targetPosition
        {
            get { return new Vector3(targetXPosition, transform.position.y, transform.position.z); }
            set { targetXPosition = value.x; }
        }

        void Awake()
        {
            spriteRend = GetComponent<SpriteRenderer>();
            box = GetComponent<BoxCollider2D>();
            flagManager = GetComponent<FlagManager>();
            spriteAnimation = GetComponent<SpriteAnimation>();
            targetXPosition = transform.position.x;
        }

        void Start()
        {
            belongingGround = GroundSpriteCreator.GetBelongingGround(transform);
            if (autoGround)
            {
                SetSpriteToGround.CallOnSprite(spriteRend, 0);
            }
        }

        void FixedUpdate()
        {
            // A physics step in which nobody moved the unit leaves it standing.
            if (!movedSinceLastCheck)
            {
                Stand();
            }
            movedSinceLastCheck = false;
        }

        public void MoveTowardsFlag()
        {
            targetXPosition = flagManager.flag.transform.position.x;
            MoveTowardsTarget();
        }

        public void MoveTowardsTarget()
        {
            if (forcedMovement)
            {
                forcedMovement = false;
                return;
            }

            float delta = targetXPosition - transform.position.x;
            if (Mathf.Abs(delta) <= arriveDistance)
            {
                Stand();
                return;
            }

            float step = StepLength();
            // Stops exactly on the target instead of overshooting it.
            Walk(Mathf.Clamp(delta, -step, step));
        }

        public void MoveLeft()
        {
            Walk(-StepLength());
        }

        public void MoveRight()
        {
            Walk(StepLength());
        }

        /// <summary>
        /// Faces the sprite right (true) or left, the same way SpriteAnimation faces a walking unit:
        /// walking.flip marks sprites drawn facing the other way.
        /// </summary>
        public void Look(bool right)
        {
            bool drawnFlipped = spriteAnimation && spriteAnimation.walking.flip;
            spriteRend.flipX = !right ^ drawnFlipped;
        }

        /// <summary>
        /// A frozen unit (e.g. held by a face eater) takes no steps until released.
        /// </summary>
        public void FreezeUnit(bool freeze)
        {
            frozen = freeze;
            if (frozen)
            {
                Stand();
            }
        }

        /// <summary>
        /// x of the nearest blocker face on each side, or -/+ infinity when nothing on blockMask is
        /// within sideScanDistance. Blockers the unit already overlaps are ignored so it can walk
        /// out of them.
        /// </summary>
        public void ClosestSides(out float leftMostSide, out float rightMostSide)
        {
            Vector2 origin = box ? (Vector2)box.bounds.center : (Vector2)transform.position;
            leftMostSide = -Mathf.Infinity;
            rightMostSide = Mathf.Infinity;

            RaycastHit2D[] hits = Physics2D.RaycastAll(origin, Vector2.right, sideScanDistance, blockMask);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].distance > 0 && hits[i].collider.gameObject != gameObject)
                    rightMostSide = Mathf.Min(rightMostSide, hits[i].point.x);
            }

            hits = Physics2D.RaycastAll(origin, Vector2.left, sideScanDistance, blockMask);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].distance > 0 && hits[i].collider.gameObject != gameObject)
                    leftMostSide = Mathf.Max(leftMostSide, hits[i].point.x);
            }
        }

        float StepLength()
        {
            return speed * speedMulti * Time.deltaTime;
        }

        void Walk(float deltaX)
        {
            movedSinceLastCheck = true;
            if (frozen)
            {
                Stand();
                return;
            }

            // The unit's edge on the moving side may reach a blocker's face but not pass it.
            float leftMostSide, rightMostSide;
            ClosestSides(out leftMostSide, out rightMostSide);
            float halfWidth = box ? box.bounds.extents.x : 0;
            float x = transform.position.x;
            if (deltaX > 0)
            {
                deltaX = Mathf.Min(deltaX, Mathf.Max(0, rightMostSide - (x + halfWidth)));
            }
            else
            {
                deltaX = Mathf.Max(deltaX, Mathf.Min(0, leftMostSide - (x - halfWidth)));
            }

            if (deltaX == 0)
            {
                Stand();
                return;
            }

            Vector3 pos = transform.position;
            pos.x += deltaX;
            transform.position = pos;

            walking = true;
            Look(deltaX > 0);
            if (spriteAnimation)
            {
                spriteAnimation.currentSpeed = Mathf.Sign(deltaX) * speed * speedMulti;
            }
        }

        void Stand()
        {
            walking = false;
            if (spriteAnimation)
            {
                spriteAnimation.currentSpeed = 0;
            }
        }
    }
}
