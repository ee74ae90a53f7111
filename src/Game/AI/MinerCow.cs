/*
 * Drives one gold-hauling cow that walks along the x axis between a gold mine and a gold depot,
 * each chosen by position. Each physics step checks a rectangle around the cow for anything on the
 * bunny layer. A bunny there drains a 0–1 happiness value that scales walking speed, and entering
 * or leaving the area plays a sad or happy transition animation; a sad sound follows after a
 * delay. Once within one unit of its target x, the cow either pulls gold from the mine until it is
 * full or the mine is empty, or hands its load to the depot, and then retargets. A static list
 * tracks all live cows.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Animation;
using Game.Audio;

namespace Game.AI
{
    public class MinerCow : MonoBehaviour
    {
        /// <summary>
        /// Shared registry of cows. Awake adds to it, OnDestroy removes from it, and numberOfCows
        /// also prunes entries Unity reports as destroyed.
        /// </summary>
        public static List<MinerCow> instances;
        public float maxCowSpeed;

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

        [HideInInspector]
        public SpriteAnimation spriteAnim;

        [HideInInspector]
        public AnimationPart sadToHappy;
        [HideInInspector]
        public AnimationPart happyToSad;
        [HideInInspector]
        public AnimationPart frozenPart;
        [HideInInspector]
        public AnimationPart feadingPart;

        /// <summary>
        /// Offset and size in the cow's local space. worldSadArea maps it to world space each step
        /// for the bunny overlap test and for the gizmo.
        /// </summary>
        public Rect localSadnessArea = new Rect(0, 0, 5, 5);

        [HideInInspector]
        public Collider2D previousColl;

        [HideInInspector]
        public float startingXPos;

        [HideInInspector]
        public GoldMine goldMineTarget;

        [HideInInspector]
        public GoldDepot goldDepotTarget;

        /// <summary>
        /// Static, so the balance value written in any cow's Start applies to every cow.
        /// </summary>
        public static float maxGoldPerTrip = 25;

        [HideInInspector]
        public float carryingGold;

        [HideInInspector]
        public float targetXPos;

        [HideInInspector]
        public float timeForNextMineSearch;

        /// <summary>
        /// Seconds a full load takes at the normal mining rate; overwritten from balance data in
        /// Start when that data exists.
        /// </summary>
        [HideInInspector]
        public float timeToMine = 5;

        /// <summary>
        /// Walks the list backwards so RemoveAt does not skip entries, drops destroyed cows and
        /// then counts the rest. Returns 0 before any cow has woken.
        /// </summary>
        public static int numberOfCows
        {
            get
            {
                if (instances == null)
                    return 0;
                for (int i = instances.Count - 1; i >= 0; i--)
                {
                    if (instances[i] == null)
                        instances.RemoveAt(i);
                }
                return instances.Count;
            }
        }

        public bool hideSign;

        public Rect worldSadArea
        {
            get
            {
                return new Rect(transform.
                        TransformPoint(localSadnessArea.position), 
                        transform.TransformVector(localSadnessArea.size));
            }
        }

        /// <summary>
        /// True while the load is under 4 gold. UpdateTarget therefore keeps searching for mines
        /// while the cow carries a light load and for depots while it carries a heavier one.
        /// </summary>
        public bool seekingMine
        {
            get
            {
                return carryingGold < 4;
            }
        }

        private bool movingRight;

        public float capacityLeft
        {
            get
            {
                return maxGoldPerTrip - carryingGold;
            }
        }

        public const float cowZPos = 0.005f;
        private void Awake()
        {
            if (instances == null)
                instances = new List<MinerCow>();
            instances.Add(this);
            transform.SetZ(cowZPos);
        }

        // Use this for initialization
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
            // spriteRend must be fetched before this call, because GoToNearestMine sets flipX.
            GoToNearestMine();

            // Speed is captured from the component first. When balance data is present it replaces
            // this speed and also sets the trip size and the mining time.
            originalSpeed = unitMovement.speed;
            if (SkirmishModeBalance.instance)
            {
                originalSpeed = SkirmishModeBalance.instance.balanceData.buildingBalance.goldDepotVariables.cowSpeed;
                maxGoldPerTrip = SkirmishModeBalance.instance.balanceData.buildingBalance.goldDepotVariables.maxGoldPerTrip;
                timeToMine = SkirmishModeBalance.instance.balanceData.buildingBalance.goldDepotVariables.miningLength;
            }
        }

        /// <summary>
        /// Clears the depot target so FixedUpdate's mine branch takes over. If no mine is found,
        /// targetXPos keeps its old value.
        /// </summary>
        void GoToNearestMine()
        {
            goldMineTarget = GoldMine.NearestMine(transform.position.x);
            goldDepotTarget = null;

            if (goldMineTarget)
            {
                unitMovement.targetXPosition = targetXPos = goldMineTarget.transform.position.x;
                movingRight = goldMineTarget.transform.position.x > transform.position.x;
                spriteRend.flipX = movingRight;
            }
        }

        void GoToNearestDepot()
        {
            goldDepotTarget = GoldDepot.NearestDepot(transform.position.x);
            goldMineTarget = null;
            if (goldDepotTarget)
            {
                unitMovement.targetXPosition = targetXPos = goldDepotTarget.transform.position.x;
                movingRight = goldDepotTarget.transform.position.x > transform.position.x;
                spriteRend.flipX = movingRight;
            }
        }

        /// <summary>
        /// Reruns the mine or depot search at random intervals of 0.8–1.4 s rather than every step.
        /// </summary>
        void UpdateTarget()
        {
            if (seekingMine)
            {
                if (timeForNextMineSearch < Time.time)
                {
                    timeForNextMineSearch = Time.time + Random.Range(0.8f, 1.4f);
                    GoToNearestMine();
                }
            }
            else
            {
                if (timeForNextMineSearch < Time.time)
                {
                    timeForNextMineSearch = Time.time + Random.Range(0.8f, 1.4f);
                    GoToNearestDepot();
                }
            }
        }

        private void OnDestroy()
        {
            if (instances != null)
                instances.Remove(this);
        }

        public float DistanceToTarget()
        {
            return Mathf.Abs(goldMineTarget.transform.position.x - transform.position.x);
        }

        /// <summary>
        /// Relies on Unity's object-to-bool conversion, which turns false once the component is
        /// destroyed.
        /// </summary>
        public bool Alive()
        {
            return this;
        }

        void FixedUpdate()
        {
            // A null result means no bunny overlaps the area this step.
            Collider2D currentColl = Physics2D.OverlapArea(worldSadArea.min, worldSadArea.max, LayerMasks.bunnyLayerMask);
            #region Animation
            //if change of state occurred, play animation accordingly
            if ((previousColl == null) != (currentColl == null))
            {
                if (currentColl == null)
                {//unhappy to happy
                    spriteAnim.PlayAnimationPart(sadToHappy);
                }
                else
                {
                    spriteAnim.PlayAnimationPart(happyToSad);
                }
            }
            #endregion

            #region Sounds
            //if no object is in the sadness region, remember this as the last time the cow was happy
            if (!currentColl)
            {
                lastHappyTime = Time.fixedTime;
            }
            else
            {
                //if cow is sad for 1.5 seconds straight, and sad sound isn't played recently
                if (Time.time > timeForNextSadnessSoundAllowed && Time.fixedTime - lastHappyTime > 1.5f)
                {
                    // Together with the 1.5 s check above, this allows at most one sad sound per 8
                    // s per cow.
                    timeForNextSadnessSoundAllowed = Time.time + 8;
                    UnitVoiceAudio.PlayCowSad(transform.position.x);
                }
            }
            #endregion
            //update how happy this cow is
            float happinesSpeed = currentColl ? -Time.deltaTime : Time.deltaTime;
            currentCowHappines += happinesSpeed;
            currentCowHappines = Mathf.Clamp01(currentCowHappines);

            //update speed (faster when happy, slower when unhappy)
            unitMovement.speed = originalSpeed * currentCowHappines;
            unitMovement.targetXPosition = targetXPos;
            unitMovement.MoveTowardsTarget();

            // Being within one unit of the target x counts as arrival.
            if (Mathf.Abs(targetXPos - transform.position.x) < 1)
            {
                if (goldMineTarget != null)
                {
                    
                    // Keeps mining while the mine has gold and the cow has room. Otherwise the cow
                    // heads for a depot, even with a partial load.
                    if (goldMineTarget != null && goldMineTarget.goldleft > 0 && capacityLeft > 0)
                    {
                        // The amount per step is maxGoldPerTrip * deltaTime / timeToMine. With 25
                        // gold, 5 s and a 0.02 s step that is 0.1 gold, a full load in 5 s. It is
                        // capped by the remaining capacity and by what GrabGold returns.
                        float normalMooineyPerSecond = maxGoldPerTrip / (timeToMine / Time.deltaTime);
                        carryingGold += goldMineTarget.GrabGold(Mathf.Min(normalMooineyPerSecond, capacityLeft));
                    }
                    else
                        GoToNearestDepot();


                }
                else if (goldDepotTarget != null)
                {
                    if (goldDepotTarget != null)
                    {
                        // The whole load is handed over, and the cow then heads straight back to a
                        // mine.
                        goldDepotTarget.ConsumeGold(carryingGold);
                        carryingGold = 0;
                        GoToNearestMine();
                    }
                    else
                        UpdateTarget();
                }
                else
                    UpdateTarget();
            }
            else
                UpdateTarget();
            // Stored last so the next step can tell whether a bunny entered or left the sad area.
            previousColl = currentColl;
        }
       

        public void PlayFrozenAnim()
        {
            spriteAnim.PlayAnimationPart(frozenPart);
        }

        public void PrepareToFeast()
        {
            spriteAnim.PlayAnimationPart(feadingPart);
            // Disabling the component stops FixedUpdate, so the cow no longer moves or mines while
            // the feeding animation plays.
            enabled = false;
            //Puff of blood.
            Vector2 bloodOrigin = new Vector2(transform.position.x, -6.422376f);
            AiHelper.AddExplosion(transform.position, 40, 30);
        }
        private void OnDrawGizmosSelected()
        {
            Rect worldRect = worldSadArea;
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireCube(worldRect.center, worldRect.size);
        }



        public Sprite ClockPicture()
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCowClockSprite();
        }

        float timeForNextSadnessSoundAllowed;

    }
}
