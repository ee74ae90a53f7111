using UnityEngine;

namespace Game.Animation
{
    /// <summary>
    /// Shows the sprite matching the direction the body is travelling: sprites[0] for straight down
    /// up to the last for straight up, mirrored when moving left.
    /// </summary>
    public class AngleBasedAnim : MonoBehaviour
    {
        public Sprite[] sprites;
        /// <summary>
        /// Below this speed the sprite is left as it is.
        /// </summary>
        public float minSpeed = 0.1f;

        [HideInInspector]
        public Rigidbody2D rigid;
        [HideInInspector]
        public SpriteRenderer spriteRend;

        void Awake()
        {
            rigid = GetComponent<Rigidbody2D>();
            spriteRend = GetComponentInChildren<SpriteRenderer>();
        }

        void LateUpdate()
        {
            if (!rigid || sprites == null || sprites.Length == 0)
            {
                return;
            }

            Vector2 vel = rigid.velocity;
            if (vel.magnitude < minSpeed)
            {
                return;
            }

            // -90 (down) maps to the first sprite and 90 (up) to the last.
            float angle = Mathf.Atan2(vel.y, Mathf.Abs(vel.x)) * Mathf.Rad2Deg;
            int index = Mathf.Clamp(Mathf.RoundToInt((angle + 90) / 180 * (sprites.Length - 1)), 0, sprites.Length - 1);
            spriteRend.sprite = sprites[index];
            spriteRend.flipX = vel.x < 0;
        }
    }
}
