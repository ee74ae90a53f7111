/*
 * Controls an archer unit tied to its flag. Every 0.2 seconds UpdateTarget takes the nearest hit
 * from AiHelper.FindBunnyNearX inside both the archer's reach and a window around the flag. Each
 * physics step FixedUpdate then walks the archer to keep that target between minDistance and
 * archerRange, or calls IntiateAttack, which starts the shoot animation and stores loadedTarget.
 * Fire launches the volley at loadedTarget: AttackPoint enforces the timeBetweenAttacks cooldown
 * and spreads the arrows, and Attack spawns each arrow with a ballistic velocity. The static
 * instances list registers every archer.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.AI;
using Game.Audio;
using Game.STATICS;
using Game.Animation;

namespace Game.AI{
    public partial class ArcherAttackScript : MonoBehaviour{
        
        public static List<ArcherAttackScript> instances;

        /// <summary>
        /// Destroyed archers stay in instances until this getter runs. Unity's null check catches
        /// them, and walking backwards lets RemoveAt work without skipping entries.
        /// </summary>
        public static int numberOfArchers{
            get{
                if(instances == null){
                    return 0;
                }

                for(int i = instances.Count - 1; i >= 0; i--){
                    if(instances[i] == null){
                        instances.RemoveAt(i);
                    }
                }

                return instances.Count;
            }
        }

        UnitMovement archerMovement;
        public float timeBetweenAttacks = 1.5f;

        public float detectionDistance = 15;
        public float archerRange = 25;
        public float spread = 0.5f;
        public Vector3 bowOffset;

        public float minDistance = 2;

        public int numberOfArrows = 1;
        public float arrowDamage = 2;

        public Collider2D overrideTarget;
        float timeOfLastAttack;

        SpriteRenderer spriteRend;

        public GameObject arrow;

        private Vector2 offsetedBowPos{
            get{
                return transform.TransformPoint(bowOffset);
            }
        }

        public bool fireInStraightLine;

        [HideInInspector]
        public Collider2D currentTarget;
        public bool staticArcher;

        [HideInInspector]
        public SpriteAnimation spriteAnimation;
        [HideInInspector]
        public AnimationPart shootPart,recoilPart;

        [HideInInspector]
        public Transform loadedTarget;

        [HideInInspector]
        public float lastArrowSpeed;
        [HideInInspector]
        public float maxArrowSpeed;

        [HideInInspector]
        public GroundSpriteCreator belongingGround;

        public void UseUpgrade(ArcherUpgrade archerUpgrade){
            // The purchase goes through only when the cost is strictly below current gold;
            // otherwise nothing changes.
            if(archerUpgrade.cost < PlayerScript.currentGold){
                numberOfArrows += archerUpgrade.extraNumberOfArrows;
                spread += archerUpgrade.arrowSpread;
                PlayerScript.currentGold -= archerUpgrade.cost;
            }
        }

        void Awake()
        {
            if(instances == null){
                instances = new List<ArcherAttackScript>();
            }

            instances.Add(this);

            archerMovement = GetComponent<UnitMovement>();
            spriteRend = GetComponent<SpriteRenderer>();
            spriteAnimation = GetComponent<Game.Animation.SpriteAnimation>();

            shootPart = spriteAnimation.GetID("Shoot");
            recoilPart = spriteAnimation.GetID("Recoil");

            // maxArrowSpeed is the magnitude GameMath returns for a 45-degree shot at the vector
            // (archerRange, groundYPosition), taken before archerRange is widened below.
            float checkAngle = Mathf.Deg2Rad * 45f;
            Vector2 checkVect = new Vector2(archerRange, GroundSpriteCreator.groundYPosition);

            maxArrowSpeed = GameMath.FireVectorToHitTargetAtMinAngle(ref checkAngle, checkVect).magnitude;

            
            // Starting the cooldown at the current fixed time makes the first volley wait a full
            // timeBetweenAttacks.
            timeOfLastAttack = Time.fixedTime; 

            // From here on archerRange includes detectionDistance, so inspector values of 25 and
            // 15 act as 40.
            archerRange += detectionDistance;
        }

        void Start(){
            belongingGround = GroundSpriteCreator.GetBelongingGround(transform);
        }

        void OnEnable()
        {
            
        }

        /// <summary>
        /// The scan is the overlap of a window around the archer with one around the flag. It
        /// sweeps from the scan centre at the archer's height, then at ground level if that misses;
        /// when both miss, the previous currentTarget is kept.
        /// </summary>
        public void UpdateTarget(){
            float flagX = archerMovement.flagManager.flag.transform.position.x;
            Bound1D detectionCheck = Bound1D.PosWidth(flagX, detectionDistance);

            Bound1D detectionScan = Bound1D.PosWidth(transform.position.x,archerRange).Intersection(detectionCheck);
            RaycastHit2D arrowHit = AiHelper.FindBunnyNearX(new Vector2(detectionScan.center, transform.position.y), detectionScan.width, false);

            if(!arrowHit){
                arrowHit = AiHelper.FindBunnyNearX(new Vector2(detectionScan.center, GroundSpriteCreator.groundYPosition), detectionScan.width, false);
            }

            if(arrowHit){
                currentTarget = arrowHit.collider;
            }
        }

        float timeForNextTargetUpdate;

        /// <summary>
        /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the countdown refreshes
        /// the target about every 0.2 seconds.
        /// </summary>
        public void FixedUpdate()
        {
            if(timeForNextTargetUpdate <= 0)
            {
                timeForNextTargetUpdate = 0.2f;
                UpdateTarget();
            }

            timeForNextTargetUpdate -= Time.deltaTime;

            // While an animation part plays, the archer neither moves nor starts another attack.
            if(spriteAnimation.busy){
                return;
            }

            float flagX = archerMovement.flagManager.flag.transform.position.x;

            if(overrideTarget){
                currentTarget = overrideTarget;
            }

            if(currentTarget && currentTarget.isActiveAndEnabled)
            {
                Vector3 myPos = transform.position;
                Vector3 tPos = currentTarget.transform.position;

                // deltaX follows the wrap-aware shortest path, so its sign tells which side the
                // target is on even across a looping level's edge.
                float deltaX =  AiHelper.FastestDeltaToPoint(myPos.x, tPos.x);

                // Mobile archers drop a target that strays more than detectionDistance from the
                // flag, measured by plain x difference.
                if(!staticArcher && Mathf.Abs(tPos.x - flagX) > detectionDistance)
                {
                    currentTarget = null; // if not static ammo and targt is out of range
                    return;
                }

                float leftMostSide,rightMostSide;
                archerMovement.ClosestSides(out leftMostSide, out rightMostSide);                

                // One for if they are to the right of archer
                if(deltaX > 0)
                {
                    // Static archers attack at any distance on either side. Mobile ones walk right
                    // when tPos.x minus leftMostSide is below minDistance or deltaX exceeds
                    // archerRange, back off left when deltaX is under minDistance, and attack
                    // otherwise. With minDistance 2 and archerRange 40, deltaX 50 walks right, and
                    // deltaX 10 attacks if the target is also clear of the left side.
                    if(staticArcher){ // if we are static we can shoot stuff that is behind us
                        IntiateAttack(currentTarget.transform);
                        return;
                    }

                    if((tPos.x - leftMostSide < minDistance) || (deltaX > archerRange))
                    {
                        archerMovement.MoveRight();
                        return;
                    }

                    if(deltaX < minDistance)
                    {
                        archerMovement.MoveLeft();
                        return;
                    }

                    IntiateAttack(currentTarget.transform);
                    return;
                }

                // The other for if they are to the left of the archer
                if(staticArcher)
                {
                    IntiateAttack(currentTarget.transform);
                    return;
                }

                // Mirrors the rightward case for targets at or left of the archer, using
                // rightMostSide and -deltaX.
                if(((rightMostSide - tPos.x) < minDistance || ((-deltaX) > archerRange)))
                {
                    archerMovement.MoveLeft();
                    return;
                }

                if((-deltaX) < minDistance)
                {
                    archerMovement.MoveRight();
                    return;
                }

                IntiateAttack(currentTarget.transform);
                return;
            }
            else
            {
                archerMovement.MoveTowardsFlag();
            }
        }

        /// <summary>
        /// Calling UpdateTarget right after loading lets the next decision use a fresh target,
        /// while this shot stays aimed at loadedTarget.
        /// </summary>
        public void IntiateAttack(Transform point)
        {
            spriteAnimation.PlayAnimationPart(shootPart);
            spriteRend.flipX = point.position.x < transform.position.x;
            loadedTarget = point;
            UpdateTarget();

        }

        /// <summary>
        /// Nothing fires if the loaded target's object was deactivated in the meantime. Both
        /// animation speeds become 1 / timeBetweenAttacks, so an interval of 1.5 seconds plays them
        /// at about 0.67.
        /// </summary>
        public void Fire(){
            if(loadedTarget.gameObject.activeSelf){
                UnitSFXAudio.PlayArcherFireRelease(transform.position.x);
                AttackPoint(loadedTarget.position);
                recoilPart.speed = 1/timeBetweenAttacks;
                shootPart.speed = 1/timeBetweenAttacks;
                spriteAnimation.PlayAnimationPart(recoilPart);
            }
        }

        /// <summary>
        /// Spaces numberOfArrows aim points spread apart, centred on the jittered point: halfWhole
        /// is spread * (n - 1), and half of it is taken off. For 3 arrows at spread 0.5 the points
        /// are -0.5, 0 and +0.5. For 2 they start at -0.25 and +0.25, and the random half-step
        /// shift puts one arrow on the point, giving 0 and 0.5 or -0.5 and 0. Calls inside the
        /// cooldown return before any arrow is made.
        /// </summary>
        private void AttackPoint(Vector3 point)
        {
            point.x += Random.Range(-0.1f,0.1f);
            if(timeOfLastAttack + timeBetweenAttacks > Time.fixedTime)
            {
                return;
            }

            timeOfLastAttack = Time.fixedTime;

            float halfWhole = spread * numberOfArrows  - spread;
            Vector2 first = point + Vector3.left * halfWhole/2;

            if(numberOfArrows % 2 == 0)
            {
                first.x += ((Random.value > 0.5f)? spread: -spread)/2;
            }

            Vector2 shootIterator = Vector2.right * spread;
            
            for(int i = 0; i < numberOfArrows; i ++)
            {
                Attack(first);
                first += shootIterator;
            }
        }

        private void Attack(Vector3 attackTarget)
        {
            Vector2 attackMagnitude = bowOffset;
            Vector3 myPos = this.transform.position;

            if(myPos.x > attackTarget.x){
                attackMagnitude.x = -attackMagnitude.x;
                spriteRend.flipX = true;
            }else{
                spriteRend.flipX = false;
            }

            myPos = offsetedBowPos;

            // With overrideTarget set, every arrow aims at its position, so the spread offsets
            // from AttackPoint have no effect.
            if(overrideTarget){
                attackTarget = overrideTarget.transform.position;
            }

            GameObject clone = Instantiate(arrow, myPos, Quaternion.identity);    
            clone.transform.SetParent(belongingGround.transform);
            
            Rigidbody2D arrowRigid = clone.GetComponent<Rigidbody2D>();

            clone.GetComponent<Arrow>().damage = arrowDamage;

            Vector2 vectorToTarget = attackTarget - myPos;

            if(fireInStraightLine)
            {
                arrowRigid.velocity = vectorToTarget.normalized * maxArrowSpeed;
                return;
            }

            // Mirroring the target to positive x means the solver handles only one direction; the
            // x sign is restored afterwards. gravity is negative under Unity's default downward
            // gravity.
            bool flipped = vectorToTarget.x < 0;

            if(flipped)
            {
                vectorToTarget.x = -vectorToTarget.x;
            }

            float gravity = Physics2D.gravity.y * arrowRigid.gravityScale;

            float xPoint = 2 * (-vectorToTarget.x)/gravity; // a solution that does not use min angle that optimal fire vect uses
            xPoint = Mathf.Sqrt(xPoint);

            float ang = (Mathf.PI/4);

            Vector2 vect = GameMath.FireVectorToHitTargetAtMinAngle(ref ang, vectorToTarget, gravity); // Fires towards target at a min angle of 45 degrees

            lastArrowSpeed = vect.magnitude;

            if(flipped)
            {
                vect.x = -vect.x;
            }

            // A NaN speed or one above maxArrowSpeed is replaced by maxArrowSpeed along vect's
            // normalized direction, and lastArrowSpeed records the speed actually used.
            if(float.IsNaN(lastArrowSpeed) || lastArrowSpeed > maxArrowSpeed)
            {
                vect = vect.normalized * maxArrowSpeed; // if our speed is too fast lets use our max speed instead
                lastArrowSpeed = maxArrowSpeed;
            }

            arrowRigid.velocity = vect;
        }

        /// <summary>
        /// Red marks detectionDistance on each side of the archer, and green marks the band from
        /// minDistance to archerRange on both sides, 2 units higher. In play mode, white draws the
        /// live detection scan.
        /// </summary>
        void OnDrawGizmosSelected()
        {

            // Bow Offset Check
            Gizmos.DrawWireSphere(offsetedBowPos,0.4f);

            Gizmos.color = Color.red;
            Vector3 myPos = transform.position;
            Vector3 dist = Vector3.right * detectionDistance;
            Vector3 yOffset = Vector3.up * 1;

            Gizmos.DrawLine(myPos + dist, myPos - dist);
            Gizmos.DrawLine(myPos + dist + yOffset, myPos + dist - yOffset);
            Gizmos.DrawLine(myPos - dist + yOffset, myPos - dist - yOffset);

            Vector3 archerOffset = Vector3.right * archerRange;
            Vector3 archerYOffset = Vector3.up * 2;

            dist = Vector3.right * minDistance;

            Gizmos.color = Color.green;

            Gizmos.DrawLine(myPos - dist + archerYOffset, myPos - archerOffset + archerYOffset);
            Gizmos.DrawLine(myPos - dist + yOffset + archerYOffset, myPos - dist - yOffset + archerYOffset);
            Gizmos.DrawLine(myPos - archerOffset + yOffset + archerYOffset, myPos - archerOffset - yOffset + archerYOffset);

            Gizmos.DrawLine(myPos + dist + archerYOffset, myPos + archerOffset + archerYOffset);
            Gizmos.DrawLine(myPos + dist + yOffset + archerYOffset, myPos + dist - yOffset + archerYOffset);
            Gizmos.DrawLine(myPos + archerOffset + yOffset + archerYOffset, myPos + archerOffset - yOffset + archerYOffset);

            if(Application.isPlaying)
            {
                Bound1D detectionCheck = Bound1D.PosWidth(archerMovement.flagManager.flag.transform.position.x, detectionDistance);
                Bound1D detectionScan = Bound1D.PosWidth(transform.position.x,archerRange).Intersection(detectionCheck);
                
                Gizmos.color = Color.white;
                detectionScan.GizmosDraw();
            }
        }

        void OnDrawGizmos()
        {
            if(currentTarget != null){
                Gizmos.DrawWireSphere(currentTarget.transform.position,4);
            }
        }

        /// <summary>
        /// Upgrade data for this script's own UseUpgrade, separate from
        /// ArcherUpgrader.ArcherUpgrade.
        /// </summary>
        [System.Serializable]
        public struct ArcherUpgrade{

            public int extraNumberOfArrows;
            public float arrowSpread;
            public float cost;
        }
    }
}
