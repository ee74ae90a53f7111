/*
 * Animates a hand sprite that slaps objects into place on the end screen. Callers queue Slap
 * requests through SlapPoint. After an initial waitBeforePlacing delay, Update takes them one at a
 * time in FIFO order. Each slap starts from an off-screen point on an angled line through the
 * target, moves along slapCurve, invokes its event when normalized time reaches 1 and finishes at
 * 1.5. When the queue empties, the sprite hides and the component disables itself until the next
 * SlapPoint; SlapPoint needs Awake to have run, since Awake sets the instance and creates the
 * queue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Game.EndScreen
{
    public partial class Slap
    {
        public UnityEvent onSlap;
        public bool fromRight;
        public Vector2 slapPos;

        public Slap(UnityEvent onSlap, Vector2 slapPos, bool fromRight)
        {
            this.onSlap = onSlap;
            this.slapPos = slapPos;
            this.fromRight = fromRight;
        }
    }
    public partial class HandScript : MonoBehaviour
    {
        public static HandScript instance; 
        public static List<Slap> slapQueue;

        public Slap currentSlap;
        public AnimationCurve slapCurve;
        Vector2 hiddenPos;

        public float hiddenOffset;
        public float slapAngle;

        public float slapSpeed = 1; 
        public float waitBeforePlacing = 2;

        [HideInInspector]
        public float normalizedTime; 

        [HideInInspector]
        public SpriteRenderer spriteRend;


        [HideInInspector]
        public float waitTill;

        public static void SlapPoint(Slap slap)
        {
            // Re-enables the component, which an empty queue disables.
            instance.enabled = true; 
            slapQueue.Add(slap);
        }
        public Vector2 SlapDirection(bool fromRight)
        {
            if (fromRight)
            {
                Vector2 angBase = Vector3.left;
                // The rotation is mirrored: from the right the hand points left, tilted by
                // -slapAngle; from the left it points right, tilted by slapAngle.
                return GameMath.AClockWiseRotate(angBase, -slapAngle);
            }
            else
            {
                Vector2 angBase = Vector3.right;
                return GameMath.AClockWiseRotate(angBase, slapAngle);
            }
        }
        void Awake()
        {
            instance = this;
            slapQueue = new List<Slap>();
            spriteRend = GetComponent<SpriteRenderer>();
            waitTill = waitBeforePlacing + Time.unscaledTime;

            spriteRend.enabled = false;
        }
        void Update()
        {
            if(waitTill > Time.unscaledTime) { return; }

            if (currentSlap != null)
            {
                spriteRend.enabled = true;
                // Example: with slapSpeed 2, the hand reaches the target after 0.5 unscaled
                // seconds and the slap ends after 0.75.
                normalizedTime += Time.unscaledDeltaTime * slapSpeed;
                float ease = normalizedTime;
                if (normalizedTime >= 1)
                {
                    if(currentSlap.onSlap != null)
                    {
                        currentSlap.onSlap.Invoke();
                        // Nulling the event makes it fire only once, even though Update keeps
                        // animating up to 1.5.
                        currentSlap.onSlap = null;
                    }

                    ease = 1 - (ease - 1);
                }
                float evaluation = slapCurve.Evaluate(normalizedTime);
                // LerpUnclamped lets curve values above 1 overshoot the target.
                Vector2 newPos = Vector2.LerpUnclamped(hiddenPos, currentSlap.slapPos, evaluation);
                transform.SetXY(newPos.x, newPos.y);

                if (normalizedTime > 1.5f)
                {
                    currentSlap = null;
                    if (slapQueue.Count != 0)
                    {
                        NextSlap();
                    }
                }

            }
            else
            {
                if (slapQueue.Count == 0)
                {
                    // Disabling ends Update until SlapPoint re-enables the component.
                    spriteRend.enabled = false;
                    enabled = false;
                    return;
                }
                NextSlap();
            }
        }
        void NextSlap()
        {
            currentSlap = slapQueue[0];
            slapQueue.RemoveAt(0);
            normalizedTime = 0;

            Rect camera = Camera.main.WorldRect();
            if(currentSlap.fromRight)
            {
                hiddenPos.x = camera.xMax + hiddenOffset;
            }
            else
            {
                hiddenPos.x = camera.xMin - hiddenOffset;
            }
            float displacementX = hiddenPos.x - currentSlap.slapPos.x;
            Vector2 dir = SlapDirection(currentSlap.fromRight);
            // Slides the start point back along the slap direction until its x sits hiddenOffset
            // beyond the camera edge. Example: target (0, 0), camera xMax 10, offset 2, from the
            // right with direction (-1, 0). Then displacementX is 12, so the start is (0, 0) -
            // (-1, 0) * 12 = (12, 0).
            hiddenPos = currentSlap.slapPos - dir * (displacementX / -dir.x);

            transform.SetXY(hiddenPos.x, hiddenPos.y);
            spriteRend.flipX = currentSlap.fromRight;
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.TransformPoint(Vector3.right * hiddenOffset), 0.2f);
            Vector2 left = SlapDirection(false);
            Gizmos.DrawLine(transform.position, transform.position - ((Vector3)left * 6));
        }
    }
}
