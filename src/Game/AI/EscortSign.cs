/*
 * Off-screen pointer for the escort unit. TrackEscortUnit gets a sign from the resource helper and
 * hands it the unit's collider, and Start parents the sign to that unit's ground. LateUpdate hides
 * the sign while the camera range overlaps the unit. After the unit has been out of view longer
 * than timeForPopup, the sign plays through signSprites, sits at the camera edge nearer the unit,
 * and hides after the last sprite. A click passes the unit's x to UnitJump.JumpToPoint.
 */
using UnityEngine;

namespace Game.AI {
    public class EscortSign : BasicButton
    {
        public static void TrackEscortUnit(Collider2D escortUnit)
        {
            EscortSign escortSign = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetQueenSign().GetComponent<EscortSign>();
            escortSign.escortUnit = escortUnit;
            
        }

        public const float camOffset = 2f;

        [SerializeField]
        public Sprite[] signSprites;

        [SerializeField]
        public float timeForPopup;
        [SerializeField]
        public float minTimeBetweenPopups;

        [SerializeField]
        public float interopulationSpeed;

        [HideInInspector]
        public Collider2D escortUnit;

        [HideInInspector]
        public SpriteRenderer spriteRend;
        [HideInInspector]
        public Collider2D signColl;

        [HideInInspector]
        public float lastVisibileTime;
        [HideInInspector]
        public float lastPopupTime;

        #region Properties

        public float minTimeTillNextPopup { get { return lastPopupTime + minTimeBetweenPopups; } }

        #endregion

        #region Important Monobehaviour Functions
        public override void Awake()
        {
            base.Awake();

            spriteRend = GetComponent<SpriteRenderer>();
            signColl = GetComponent<Collider2D>();

            spriteRend.enabled = false;
            signColl.enabled = false;

            // A start far in the past means minTimeBetweenPopups cannot block the first popup.
            lastPopupTime = -5000f;
            
            // In loopable camera mode the sign removes itself.
            if (CameraScriptLoopable.loopable)
            {
                Destroy(gameObject);
            }
        }

        public void Start()
        {
            transform.SetParent(GroundSpriteCreator.GetBelongingGround(escortUnit.transform).transform);
        }

        private void LateUpdate()
        {
            // Once the unit is gone the sign destroys itself.
            if (!escortUnit)
            {
                Destroy(gameObject);
                return;
            }

            Bound1D camBounds = CameraScript.cameraBound;
            Bound1D unitBounds = escortUnit.GetBound1D();

            if (camBounds.Intersects(unitBounds)) {
                spriteRend.enabled = false;
                signColl.enabled = false;

                lastVisibileTime = Time.fixedTime;

                return;
            } else if (Time.fixedTime - lastVisibileTime > timeForPopup) {
                if (minTimeTillNextPopup < Time.fixedTime) {
                    lastPopupTime = Time.fixedTime;
                }
            }

            else return;

            // One sprite per interopulationSpeed seconds since the popup, e.g. 0.35 s at 0.1 gives
            // index 3. Past the end, the sign stays hidden until lastPopupTime is reset.
            int spriteIndex = (int) ((Time.fixedTime - lastPopupTime) / interopulationSpeed);

            if (spriteIndex >= signSprites.Length)
            {
                spriteRend.enabled = false;
                signColl.enabled = false;
                return;
            }
            else if (spriteIndex < signSprites.Length && spriteIndex >= 0)
                spriteRend.sprite = signSprites[spriteIndex];

            spriteRend.enabled = true;
            signColl.enabled = true;

            // Pins the sign camOffset inside the camera edge on the unit's side.
            if (unitBounds.center < camBounds.center)
            {
                transform.SetX(camBounds.min + camOffset);
            }
            else
            {
                transform.SetX(camBounds.max - camOffset);
            }
        }


        #endregion

        public override void Clicked()
        {
            base.Clicked();

            UnitJump.JumpToPoint(escortUnit.transform.position.x);
        }
    }

}
