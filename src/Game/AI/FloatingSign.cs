/*
 * Slides a sign in from the camera edge while targetTransform is off screen, and back out while it
 * is visible. normalizedVisible rises or falls by elapsed time and feeds animCurve. The curve's
 * value blends the offset between hiddenOffset (-4) and camOffset (2). Sprites cycle on global
 * fixed time. TrackCow creates a CowSign, not a FloatingSign, and sets its cow without parenting
 * it.
 */
using UnityEngine;

namespace Game.AI
{
    public class FloatingSign : MonoBehaviour
    {
        [HideInInspector]
        public SpriteRenderer spriteRend;

        [SerializeField]
        public Sprite[] signSprites;

        [SerializeField]
        public float timeForPopup;

        [SerializeField]
        public float interopulationSpeed;

        [SerializeField]
        public AnimationCurve animCurve;

        [SerializeField]
        public Transform targetTransform;

        public const float camOffset = 2;
        public const float hiddenOffset = -4;
        public float normalizedVisible;

        public static void TrackCow(CowControlScript cow)
        {
            CowSign c = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCowSign().GetComponent<CowSign>();


            c.cow = cow;
        }

        void Awake()
        {
            spriteRend = GetComponent<SpriteRenderer>();
        }

        void LateUpdate()
        {
            if(!targetTransform)
            {
                return;
            }


            var cam = CameraScript.cameraBound;

            float posx = targetTransform.position.x;

            bool visible = cam.Intersects(posx);


            // Rises while the target is off screen and falls while it is visible; it does not go
            // below zero.
            normalizedVisible = Mathf.Max(0f, normalizedVisible + (visible ? -Time.deltaTime : Time.deltaTime));


            // Wraps into the 1 to 2 range: 2.3 becomes 1.3.
            if (normalizedVisible > 2)
            {
                //ready to pop up
                normalizedVisible = 1 + (normalizedVisible % 1);
            }




            // Uses global fixed time, so sprite cycling doesn't restart when the sign appears.
            float deltaTime = Time.fixedTime - timeForPopup;

            int signIndex = (int)(deltaTime / interopulationSpeed) % signSprites.Length;

            if (signIndex < signSprites.Length && signIndex >= 0)
            {
                spriteRend.sprite = signSprites[signIndex];
            }



            // Curve value 0 puts the sign 4 units outside the edge; 1 puts it 2 units inside.
            float xoffset = Mathf.LerpUnclamped(hiddenOffset, camOffset, animCurve.Evaluate(normalizedVisible));


            if (targetTransform.position.x < cam.center)
            {
                spriteRend.flipX = true;
                transform.SetX(cam.min + xoffset);
            }
            else
            {
                spriteRend.flipX = false;
                transform.SetX(cam.max - xoffset);
            }
        }
    }
}
