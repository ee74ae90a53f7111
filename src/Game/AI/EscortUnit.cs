/*
 * The escorted unit whose arrival or death ends the game. Awake caches components and joins the
 * static instances list. It also links itself to its EscortArea, destroying itself if there is
 * none, registers with EscortSign, adds voice-line components and attaches a smell visual when
 * JumpAttractor is enabled. FixedUpdate moves toward the flag and asks the area whether the unit
 * has arrived. If so, it starts the party, plays the party animation, removes this component and
 * ends the game with QueenArrived. OnDestroy reports QueenEaten when the unit is destroyed at zero
 * health during a game.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Audio;
using Game.Animation;

namespace Game.AI
{
    [RequireComponent(typeof(UnitMovement))]
    public class EscortUnit : MonoBehaviour
    {

        public static List<EscortUnit> instances;

        public static int numberOfEscortPeople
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

        [HideInInspector]
        public UnitMovement unitMovement;

        [HideInInspector]
        public SpriteAnimation spriteAnim;
        [HideInInspector]
        public EatableCarrotPerson eatableCarrotPerson;


        [SerializeField]
        public EscortArea escortArea;
        [SerializeField]
        public float width;

        [HideInInspector]
        public JumpAttractor jumpAttractor;

        [HideInInspector]
        public GameObject smellVisual;

        private void Awake()
        {
            unitMovement = GetComponent<UnitMovement>();
            eatableCarrotPerson = GetComponent<EatableCarrotPerson>();
            spriteAnim = GetComponent<SpriteAnimation>();

            if (instances == null)
                instances = new List<EscortUnit>();

            instances.Add(this);

            if (escortArea == null)
            {
                Debug.LogError("Escort person has no target area.");
                // Destroy takes effect at frame end, so the rest of Awake still runs for a unit
                // with no area.
                Destroy(gameObject);
            }
            else
            {
                escortArea.escortUnit = this;
            }

            EscortSign.TrackEscortUnit(GetComponent<Collider2D>());

            gameObject.AddComponent<SoldierPassingNearQueenLine>();
            gameObject.AddComponent<PrincessBunnyDyingNearbyLine>();
            gameObject.AddComponent<PrincessUnderAttackLine>();

            #region SmellVisual
            jumpAttractor = GetComponent<JumpAttractor>();
            if (jumpAttractor.enabled)
            {
                smellVisual = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetQueenSmellVisual();
                smellVisual.transform.SetParent(transform);
                smellVisual.transform.localPosition = Vector3.zero;
            }
            #endregion
        }

        public void FixedUpdate()
        {
            unitMovement.MoveTowardsFlag();

            if (escortArea.inArea(transform.position.x, transform.position.y, width))
            {
                // IntiateParty sets BadgePerson's point and timings before the game-over call
                // below. The deferred Destroy(this) still lets that call run.
                escortArea.IntiateParty();
                spriteAnim.PlayAnimationPart("party");
                Destroy(this);

				PlayerScript.EndScreenGameOver (PlayerScript.GameEndReason.QueenArrived);
            }
        }

        #region Game Events

        /// <summary>
        /// This also runs when only this component is removed on arrival. The health check means
        /// that case does not report QueenEaten.
        /// </summary>
        public void OnDestroy() {
            if (PlayerScript.inGame && eatableCarrotPerson.currentHealth <= 0f) {
                BadgePerson.pointOfInterest = this.transform.position.x;
                escortArea.endScreenSettings.Set();
                PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.QueenEaten);
                instances.Remove(this);
            }
            // Remove on an entry that is no longer listed just returns false, so a second call
            // does no harm.
            instances.Remove(this);
        }

        #endregion 

        #region DebugStuff

        public void OnDrawGizmosSelected()
        {
            float xPos = transform.position.x;

            Gizmos.color = Color.white;

            Gizmos.DrawLine(new Vector3(xPos - width, -5000f), new Vector3(xPos - width, 5000f));
            Gizmos.DrawLine(new Vector3(xPos + width, -5000f), new Vector3(xPos + width, 5000f));
        }

        #endregion

        #region Properties

        public float distanceToTarget
        {
            get
            {
                if (escortArea)
                    return Mathf.Abs(escortArea.transform.position.x - transform.position.x);

                else
                    return 100f;
            }
        }

        #endregion

        public void QuietVictory() {
            
            // Uses EndGame instead of EndScreenGameOver, with the same QueenArrived reason.
            PlayerScript.EndGame(PlayerScript.GameEndReason.QueenArrived);
        }

        public void SetAttractionVisible(bool visible)
        {
            // smellVisual is only created in Awake when jumpAttractor was enabled.
            smellVisual.gameObject.SetActive(visible);
        }


    }
}
