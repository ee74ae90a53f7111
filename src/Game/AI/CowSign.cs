/*
 * Arrow at the camera edge pointing to a cow that is off screen and hasn't been happy for
 * timeForPopup seconds. TrackCow creates it and parents it to the cow's ground. Each LateUpdate
 * either hides it, or cycles its sprites and pins it to the edge nearest the cow. Clicking jumps
 * to the cow. In loopable camera mode it destroys itself.
 */
using UnityEngine;

namespace Game.AI
{
    public class CowSign : BasicButton
    {
        [SerializeField]
        public Sprite[] signSprites;

        [HideInInspector]
        public CowControlScript cow;

        [HideInInspector]
        public SpriteRenderer spriteRend;

        [HideInInspector]
        public Collider2D coll;

        [SerializeField]
        public float timeForPopup;

        [SerializeField]
        public float interopulationSpeed;

        public const float camOffset = 2;

        public static void TrackCow(CowControlScript cow)
        {
            CowSign c = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCowSign().GetComponent<CowSign>();

            c.transform.SetParent(GroundSpriteCreator.GetBelongingGround(cow.transform).transform);

            c.cow = cow;
        }

        public override void Awake()
        {
            base.Awake();

            spriteRend = GetComponent<SpriteRenderer>();
            coll = GetComponent<Collider2D>();

            // Collider stays off until the sign is shown, so a hidden sign can't be clicked.
            coll.enabled = false;

            if (CameraScriptLoopable.loopable)
            {
                Destroy(gameObject);
            }
        }

        void LateUpdate()
        {
            var cam = CameraScript.cameraBound;

            Bound1D cowBounds = cow.spriteRend.GetBound1D();

            // Hidden while the cow was happy within timeForPopup seconds or is on camera.
            if (cow.lastHappyTime > Time.fixedTime - timeForPopup || cam.Intersects(cowBounds))
            {
                spriteRend.enabled = false;
                coll.enabled = false;

                return;
            }

            float deltaHappyness = Time.fixedTime - cow.lastHappyTime - timeForPopup;

            // interopulationSpeed 0.5 and 1.3 s past the popup give int(2.6) = 2, wrapped by the
            // sprite count.
            int signIndex = (int)(deltaHappyness / interopulationSpeed) % signSprites.Length;

            if (signIndex < signSprites.Length && signIndex >= 0)
            {
                spriteRend.sprite = signSprites[signIndex];
            }

            spriteRend.enabled = true;
            coll.enabled = true;

            // Pinned 2 units inside the edge on the cow's side, facing it.
            if (cowBounds.center < cam.center)
            {
                spriteRend.flipX = true;
                transform.SetX(cam.min + camOffset);
            }
            else
            {
                spriteRend.flipX = false;
                transform.SetX(cam.max - camOffset);
            }
        }

        public override void Clicked()
        {
            base.Clicked();
            UnitJump.JumpToPoint(cow.transform.position.x);
        }
    }
}
