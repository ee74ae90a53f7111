/*
 * A bunny behaviour that leaps at a unit's face. Useable both tests for a target and stores it in
 * eatingTarget, using AiHelper.FindUnitNearestTo within maxAttackRange of the bunny's x. OnEnter
 * then launches a jump toward a point faceOffset above that unit, tints the sprite red and records
 * when the jump should end. ReleaseUnit restores any unit held in currentlyEating and runs on
 * destroy.
 */
using Game.AI;
using UnityEngine;

namespace Game.Animal
{
    public class FaceBomberBunny : AnimalMovement
    {

        [HideInInspector]
        public UnitMovement eatingTarget;

        [HideInInspector]
        public UnitMovement currentlyEating;

        [HideInInspector]
        public float timeOfEatingStart;

        [HideInInspector]
        public QueenHealth health;

        [HideInInspector]
        public BunnyMassManager massManager;

        public float attackJumpAngle = 40;
        public float maxAttackRange = 10;

        public float killRadius = 8;

        private static Vector2 faceOffset = new Vector2(0, 0.25f);

        public Vector2 targetFacePosition
        {
            get { return (Vector2)eatingTarget.transform.position + faceOffset; }
        }

        public Vector2 deltaToTargetFace
        {
            get { return targetFacePosition - (Vector2)transform.position; }
        }

        /// <summary>
        /// Stays far in the future until a jump sets it.
        /// </summary>
        float explodingTime = 999999;

        public void Start()
        {
            massManager = GetComponent<BunnyMassManager>();
            health = GetComponent<QueenHealth>();
        }

        public override void OnEnter()
        {
            IntiateAttackJump();
        }

        public override int Priority()
        {
            return 5;
        }

        public override void MovementFixedUpdate()
        {
            if (explodingTime < Time.time)
            {
            }
        }
        public void ReleaseUnit()
        {
            if (currentlyEating != null)
            {
                // Restores white and unfreezes the held unit. OnDestroy calls this so a destroyed
                // bunny doesn't leave that unit frozen.
                currentlyEating.spriteRend.color = Color.white;
                currentlyEating.FreezeUnit(false);
            }
        }
        public void OnDestroy()
        {
            ReleaseUnit();
        }
        public override bool Useable()
        {
            // The assignment is a side effect that matters: IntiateAttackJump only jumps if the
            // target stored here is set.
            return (eatingTarget = AiHelper.FindUnitNearestTo(transform.position.x, maxAttackRange)) != null;
        }

        public void IntiateAttackJump()
        {
            if (eatingTarget)
            {
                float jumpAngle = attackJumpAngle * Mathf.Deg2Rad;
                Vector2 deltaToFace = deltaToTargetFace;
                // The solver is given a rightward delta. A target to the left is mirrored, and the
                // x velocity it returns is mirrored back.
                bool flip = deltaToFace.x < 0;
                if (flip)
                {
                    deltaToFace.x = -deltaToFace.x;
                }
                // jumpAngle is passed by ref in radians; 40 degrees becomes about 0.698.
                Vector2 jumpDelta = GameMath.FireVectorToHitTargetAtMinAngle(ref jumpAngle, deltaToFace);
                if (flip)
                {
                    jumpDelta.x = -jumpDelta.x;
                }
                massManager.CustomWeightJumpIntiated(100000);
                rigid.velocity = jumpDelta;
                // Flight time is the horizontal distance over the horizontal speed, plus one
                // second. For example, 6 units at 3 per second gives a time 3 seconds from now.
                explodingTime = Time.time + Mathf.Abs(deltaToFace.x) / Mathf.Abs(jumpDelta.x) + 1;
                spriteRend.flipX = jumpDelta.x > 0;
                SpriteTinter.AddSprite(
                    spriteRend,
                    new Color(1, 0, 0),
                    health.originalColor, 2);
            }
        }

        public void OnDrawGizmosSelected()
        {
            Vector3 pos = transform.position;
            Gizmos.color = Color.yellow;
            // The gizmo shows the kill radius and the x span of plus or minus maxAttackRange that
            // Useable searches.
            Bound1D f = new Bound1D(pos.x - maxAttackRange, pos.x + maxAttackRange);
            Gizmos.DrawWireSphere(transform.position, killRadius);
            f.GizmosDraw(pos.y);
        }
    }
}
