/*
 * Moves its GameObject along x at speed units per second scaled by Time.deltaTime, flipping the
 * sprite to face the way it travels; MoveTowardsTarget stops exactly on targetXPosition because
 * Mathf.MoveTowards never overshoots.
 */
using UnityEngine;
using Game.Audio;

namespace Game.AI
{
    [RequireComponent(typeof(FlagManager))]
    public class ArcherMovement : MonoBehaviour
    {

        public float speed;

        [HideInInspector]
        public bool walking;
        [HideInInspector]
        public SpriteRenderer spriteRend;
        [HideInInspector]
        public FlagManager flagManager;

        [HideInInspector]
        public float targetXPosition;

        public interface ArcherState
        {
            void Intialise(ArcherMovement archerMovement);
            void UpdateState();
        }
         
        void Awake()
        {
            spriteRend = GetComponent<SpriteRenderer>();
            flagManager = GetComponent<FlagManager>();
        }

        void Start()
        {
            SetSpriteToGround.CallOnSprite(spriteRend);
        }

        void FixedUpdate()
        {

        }

        public void MoveTowardsTarget(){
            Vector3 pos = transform.position;
            // The sprite faces left only while the target lies to the left; on arrival it faces
            // right.
            spriteRend.flipX = targetXPosition < pos.x;

            pos.x = Mathf.MoveTowards(pos.x,targetXPosition, speed * Time.deltaTime);
            transform.position = pos;

        }

        /// <summary>
        /// With speed 3 and a 0.02-second step, each call moves 0.06 units.
        /// </summary>
        public void MoveLeft(){
            Vector3 pos = transform.position;
            spriteRend.flipX = true;
            pos.x -= speed * Time.deltaTime;
            transform.position = pos;
        }

        public void MoveRight(){
            Vector3 pos = transform.position;
            spriteRend.flipX = false;
            pos.x += speed * Time.deltaTime;
            transform.position = pos;
        }
    }

}
