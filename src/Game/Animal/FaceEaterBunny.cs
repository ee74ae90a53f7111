using Game.AI;
using Game.Animal;
using UnityEngine;

namespace Game.Animal
{
    public class FaceEaterBunny : AnimalMovement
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

        public float attackJumpAngle = 40f;
        public float maxAttackRange = 10f;
        public float minTimeBetweenAttacksAllowed = 5f;
        public float timeToKillUnit = 8f;
        public int numberOfBabiesOnKill = 1;

        private float timeOfNextAttackAllowed;    

        public Vector2 targetFacePosition { get { return (Vector2)eatingTarget.transform.position + faceOffset; } }
        public Vector2 deltaToTargetFace { get { return targetFacePosition - (Vector2)transform.position; } }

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

        static Vector2 faceOffset = new Vector2(0,0.25f);

        public override void MovementFixedUpdate()
        {
            if (!eatingTarget)
            {
                eatingTarget = AiHelper.FindUnitNearestTo(transform.position.x, maxAttackRange);
                if (!eatingTarget)
                {
                    rigid.bodyType = RigidbodyType2D.Dynamic;
                    movementManager.FindNewSuitableController();
                    ReleaseUnit();
                    return;
                }
            }
            else if (currentlyEating)
            {
                transform.position = currentlyEating.transform.position + (Vector3)faceOffset;
                currentlyEating.spriteRend.color = Color.Lerp(Color.white, Color.black, GameMath.Map(Time.time - timeOfEatingStart, 0, timeToKillUnit, 0, 1));
                if (Time.time - timeOfEatingStart > timeToKillUnit)
                {
                    Destroy(currentlyEating.gameObject);
                    for (int i = 0; i < numberOfBabiesOnKill; i++)
                    {
                        Instantiate(gameObject, transform.position, Quaternion.identity);
                    }
                    rigid.bodyType = RigidbodyType2D.Dynamic;
                }
            }
            else
            {
                Collider2D col = Physics2D.OverlapPoint(transform.position, LayerMasks.faceEaterAttackable);

                if (col)
                {
                    UnitMovement enemMovement = col.GetComponent<UnitMovement>();

                    if (enemMovement)
                    {
                        currentlyEating = enemMovement;
                        currentlyEating.FreezeUnit(true);
                        currentlyEating.spriteRend.color = Color.black;
                        rigid.bodyType = RigidbodyType2D.Kinematic;
                        timeOfEatingStart = Time.time;
                    }
                }
                else if (timeOfNextAttackAllowed < Time.time)
                {
                    IntiateAttackJump();
                }
            }
        }

        public void ReleaseUnit()
        {
            if (currentlyEating != null)
            {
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
            return eatingTarget = AiHelper.FindUnitNearestTo(transform.position.x, maxAttackRange);
        }

        public void IntiateAttackJump()
        {
            if (eatingTarget && timeOfNextAttackAllowed < Time.time)
            {

                float angle = attackJumpAngle * Mathf.Deg2Rad;

                Vector2 delta = deltaToTargetFace;

                bool mirrorX = (delta.x < 0);

                if (mirrorX)
                {
                    delta.x = -delta.x;
                }

                Vector2 launchVector = GameMath.FireVectorToHitTargetAtMinAngle(ref angle, delta);

                if (mirrorX)
                {
                    launchVector.x = -launchVector.x;
                }

                massManager.CustomWeightJumpIntiated(100000f);

                rigid.velocity = launchVector;

                timeOfNextAttackAllowed = Time.time + (Mathf.Abs(delta.x) / Mathf.Abs(launchVector.x)) + 1;

                spriteRend.flipX = launchVector.x > 0;

                SpriteTinter.AddSprite(spriteRend, new Color(1,0,0), health.originalColor, 2);
            }
        }
#if UNITY_EDITOR

        public void OnDrawGizmosSelected()
        {
            Vector3 pos = transform.position;

            Gizmos.color = Color.yellow;

            new Bound1D(pos.x - maxAttackRange, pos.x + maxAttackRange).GizmosDraw(pos.y);
        }
#endif
    }
}
