/*
 * The mother cow that defines the point her child walks toward. Awake finds the sibling cow,
 * mirrors itself and sets targetPoint before the child's Start reads it. Update speeds the milking
 * animation as the child nears, and within 0.1 units ends the game as a cow victory. It also gives
 * a plain visual copy for multiplayer.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Animation;

namespace Game.AI
{
    public class MotherCowScript : MultiplayerCopyable
    {
        [HideInInspector]
        public CowControlScript child;

        [HideInInspector]
        public SpriteRenderer spriteRend;

        public float maxSpeed = .05f;

        public float minSpeed = .7f;

        public float distanceForMinSpeed = 30;

        public float targetPointOffset = -5;

        [HideInInspector]
        public float targetPoint;

        [HideInInspector]
        public LoopedAnimation anim;

        public List<SpriteFrame> milkedAnimation;

        public const float zPos = .390625f;


        public void Awake()
        {
            transform.SetZ(zPos);

            // Needs a CowControlScript among the parent's children.
            child = transform.parent.GetComponentInChildren<CowControlScript>();


            anim = GetComponentInChildren<LoopedAnimation>();
            spriteRend = GetComponentInChildren<SpriteRenderer>();

            // The target ends up on the far side of the mother from the child: mother at 10, child
            // at 0 gives offset 5 and target 15.
            if (child.transform.position.x < transform.position.x)
            {
                transform.SetXScale(-1);

                targetPointOffset = -targetPointOffset;
            }

            targetPoint = transform.position.x + targetPointOffset;
        }

        public void Update()
        {
            float distanceToTarget = Mathf.Abs(child.transform.position.x - targetPoint);

            // Lerp clamps t: at 30 or more units the multiplier is 0.7, at 15 it is 0.375, at 0 it
            // is 0.05.
            anim.speedMulti = Mathf.Lerp(maxSpeed, minSpeed, distanceToTarget / distanceForMinSpeed);


            // Destroy(this) removes only this component, so the game-over sequence above runs
            // once.
            if (distanceToTarget < .1f)
            {
                //act as if game over
                ReleaseMilk();
                child.PrepareToFeast();

                BadgePerson.timePreVictory = 3;
                BadgePerson.timePreSlowMo = 1.5f;

                BadgePerson.pointOfInterest = transform.position.x;

                PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.CowArrived);


                Destroy(this);
            }
        }

        public void ReleaseMilk()
        {
            //play milk release animation

            anim.SetAnimationParts(milkedAnimation);


            // Activates every direct child.
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(true);
            }

            Game.Audio.EndScreenAudio.PlayCowVictory();
            Game.Audio.OtherSFX.PlayCowOnMilk(transform.position.x);
        }

        public void OnDrawGizmosSelected()
        {
            Gizmos.DrawWireSphere(transform.position + transform.right * targetPointOffset, 4f);


            // Gizmo drawing also reapplies the z position in the editor.
            transform.SetZ(zPos);
        }

        public override GameObject GetVisualCopy()
        {
            // Deactivating first means the copy is created inactive, so its components don't wake
            // before MotherCowScript is removed.
            gameObject.SetActive(false);

            GameObject toCopy = Instantiate(gameObject);

            toCopy.transform.position = transform.position;
            toCopy.transform.rotation = transform.rotation;

            DestroyImmediate(toCopy.GetComponent<MotherCowScript>());

            toCopy.gameObject.SetActive(true);

            gameObject.SetActive(true);

            return toCopy;
        }

        public override bool ShouldBeCopied()
        {
            return true;
        }
    }
}
