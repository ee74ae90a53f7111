/*
 * Walks a cow toward its mother's target point and slows it while a collider on the bunny layer
 * overlaps its sadness area. A static list registers every cow, and numberOfCows prunes destroyed
 * ones. Each FixedUpdate checks the overlap and plays a transition animation when the overlap
 * starts or ends. It records the last happy time, throttles the sad sound, and moves happiness
 * between 0 and 1, which scales movement speed. Start needs motherCow assigned, and its Awake sets
 * targetPoint first. PrepareToFeast disables the cow when it arrives.
 */
using Game.Animation;
using System.Collections.Generic;
using UnityEngine;

namespace Game.AI
{
    public class CowControlScript : MonoBehaviour
    {
        public CowControlScript()
        {

        }

        /// <summary>
        /// Shared by all cows, created by the first Awake.
        /// </summary>
        public static List<CowControlScript> instances;

        public static int numberOfCows
        {
            get
            {
                if (instances == null)
                {
                    return 0;
                }

                // Runs backward so RemoveAt doesn't skip entries; destroyed Unity objects compare
                // equal to null.
                for (int i = instances.Count - 1; i >= 0; i--)
                {
                    if (instances[i] == null)
                    {
                        instances.RemoveAt(i);
                    }
                }


                return instances.Count;
            }
        }

        public const float cowZPos = .005f;

        public Rect worldSadArea
        {
            get
            {
                // Size goes through TransformVector, so the cow's scale applies and a negative
                // scale gives a negative size.
                return new Rect(transform.TransformPoint(localSadnessArea.position), transform.TransformVector(localSadnessArea.size));
            }
        }

        public Rect localSadnessArea = new Rect(0, 0, 5, 5);

        /// <summary>
        /// Static, so the last cow whose Start runs sets it.
        /// </summary>
        public static float lastCowTotalDistance;

        public MotherCowScript motherCow;

        public float maxCowSpeed;

        //~cows begin/end being happy~
        [HideInInspector]
        public float currentCowHappines;

        [HideInInspector]
        public Rigidbody2D rigidBod;

        [HideInInspector]
        public SpriteRenderer spriteRend;

        [HideInInspector]
        public float lastHappyTime;

        [HideInInspector]
        public UnitMovement unitMovement;

        [HideInInspector]
        public float originalSpeed;

        private bool movingRight;

        [HideInInspector]
        public SpriteAnimation spriteAnim;

        [HideInInspector]
        public AnimationPart sadToHappy, happyToSad, frozenPart, feadingPart;

        /// <summary>
        /// Time.time before which no new sad sound may play.
        /// </summary>
        private float timeForNextSadnessSoundAllowed;

        [HideInInspector]
        public Collider2D previousColl;

        /// <summary>
        /// Becomes the 0 end of NormalizedPos.
        /// </summary>
        [HideInInspector]
        public float startingXPos;


        public bool hideSign;

        // Use this for initialization
        void Awake()
        {
            if (instances == null)
            {
                instances = new List<CowControlScript>();
            }

            instances.Add(this);

            transform.SetZ(cowZPos);
        }

        void Start()
        {
            startingXPos = transform.position.x;

            rigidBod = GetComponent<Rigidbody2D>();
            spriteRend = GetComponent<SpriteRenderer>();
            unitMovement = GetComponent<UnitMovement>();

            spriteAnim = GetComponent<SpriteAnimation>();

            happyToSad = spriteAnim.GetID("happytosad");
            sadToHappy = spriteAnim.GetID("sadtohappy");
            frozenPart = spriteAnim.GetID("frozen");
            feadingPart = spriteAnim.GetID("feading");


            originalSpeed = unitMovement.speed;

            // Target is the mother's target x with y 0.
            unitMovement.targetPosition = new Vector3(motherCow.targetPoint, 0);

            lastCowTotalDistance = DistanceToTarget();


            movingRight = motherCow.transform.position.x > transform.position.x;

            spriteRend.flipX = movingRight;


            if (!hideSign)
            {
                CowSign.TrackCow(this);
            }
        }

        private void OnDestroy()
        {
            if (instances != null)
            {
                instances.Remove(this);
            }
        }

        public float DistanceToTarget()
        {
            return Mathf.Abs(motherCow.targetPoint - transform.position.x);
        }

        public float NormalizedPos()
        {
            float totalDist = Mathf.Abs(startingXPos - motherCow.targetPoint);
            float curDist = Mathf.Abs(motherCow.targetPoint - transform.position.x);

            // Start 0, target 20, cow at 15: 1 - 5/20 = 0.75.
            return 1 - (curDist / totalDist);
        }

        public bool Alive()
        {
            // Unity's bool conversion makes this false once the cow is destroyed.
            return this;
        }

        void FixedUpdate()
        {
            Rect worldRect = worldSadArea;

            Collider2D sadColl = Physics2D.OverlapArea(worldRect.min, worldRect.max, LayerMasks.bunnyLayerMask);

            // True only when overlap state differs from the previous step, so each transition
            // animation plays once per change.
            if ((previousColl == null) != (sadColl == null))
            {
                //change color of cow due to being near cloud

                if (sadColl == null)
                {
                    //end sadness
                    spriteAnim.PlayAnimationPart(sadToHappy);
                }
                else
                {
                    spriteAnim.PlayAnimationPart(happyToSad);
                    //start being sad
                }
            }

            if (sadColl == null)
            {
                lastHappyTime = Time.fixedTime;
            }
            else
            {
                //play sad audio if has been sad
                if (Time.time > timeForNextSadnessSoundAllowed
                    && Time.fixedTime - lastHappyTime > 1.5f)
                {
                    //play cow sadness sound.
                    timeForNextSadnessSoundAllowed = Time.time + 8;
                    Game.Audio.UnitVoiceAudio.PlayCowSad(transform.position.x);
                }
            }

            // Happiness starts at 0 and moves one unit per second, so a new cow starts still and
            // reaches full speed after 1 s; at 0 it stops.
            currentCowHappines += sadColl ? -Time.deltaTime : Time.deltaTime;

            currentCowHappines = Mathf.Clamp01(currentCowHappines);


            unitMovement.speed = originalSpeed * currentCowHappines;

            unitMovement.MoveTowardsTarget();

            previousColl = sadColl;
        }

        public void PlayFrozenAnim()
        {
            spriteAnim.PlayAnimationPart(frozenPart);
        }

        public void PrepareToFeast()
        {
            //play death eating idle

            spriteAnim.PlayAnimationPart(feadingPart);


            //unsubscribe from system because cow won

            enabled = false;


            // Disabling stops FixedUpdate, so the cow no longer moves or reacts to sadness.
            AiHelper.AddExplosion(transform.position, 40f, 30f);
        }

        private void OnDrawGizmosSelected()
        {
            Rect r = worldSadArea;

            Gizmos.color = Color.yellow;

            Gizmos.DrawWireCube(r.center, r.size);
        }

        public Sprite ClockPicture()
        {
            return STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCowClockSprite();
        }

        public float PositionFromDistance(float distanceToTarget)
        {
            // Turns a distance back into an x on the cow's approach side: target 20, distance 5,
            // moving right gives 15.
            return motherCow.targetPoint + (movingRight ? -distanceToTarget : distanceToTarget);
        }
    }
}
