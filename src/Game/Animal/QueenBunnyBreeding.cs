using System.Collections;
using System.Collections.Generic;
using Game.AI;
using Game.Animation;
using UnityEngine;
using Game.Audio;

namespace Game.Animal
{
    public class QueenBunnyBreeding : AnimalMovement
    {
        public static List<QueenBunnyBreeding> instances;

        [HideInInspector]
        public AnimalMovement animalMovement;
        public QueenHealth queenHealth;
        [HideInInspector]
        public float timeOfLastBreed;
        [HideInInspector]
        public bool breedToLeft;
        public CustomSpriteAnimation spriteAnim;
        [HideInInspector]
        public AngleBasedAnim angleBasedAnim;


        public OneTimeAnimation fartSprite;

        public bool allowMidAirBreeding;
        public Vector2 breedPointOffset;
        public bool allowFartNoises;

        public float timeBetweenBreeding = 10;
        public float breedingVel = 10;
        public float breedingAngle = 20;
        public int bunniesPerBreed = 6;
        public float timeBetweenIndividualBreeds = 0.1f;

        public BreedDirection firstBreedDirection = BreedDirection.Random;

        public enum BreedDirection
        {
            Left,
            Right,
            Random
        }

        public void Start()
        {
            BunnyManager.Intialise();

            spriteAnim.Intialize(GetComponent<SpriteRenderer>());

            if (instances == null)
            {
                instances = new List<QueenBunnyBreeding>();
            }

            instances.Add(this);

            fartSprite.transform.SetParent(null);
            queenHealth = GetComponent<QueenHealth>();
            animalMovement = GetComponent<AnimalMovement>();
            angleBasedAnim = GetComponent<AngleBasedAnim>();
            timeOfLastBreed = Time.time;

            if (firstBreedDirection == BreedDirection.Random)
            {
                breedToLeft = Random.value > 0.5f;
            }
            else
            {
                breedToLeft = firstBreedDirection == BreedDirection.Left;
            }
        }

        void OnDestroy()
        {
            if (instances != null)
            {
                instances.Remove(this);
            }
        }

        public override void OnEnter()
        {
            spriteRend.flipX = breedToLeft;
            breedToLeft = !breedToLeft;
            spriteAnim.ResetAnimation();
        }

        public override int Priority()
        {
            return 4;
        }

        public override void MovementFixedUpdate()
        {
            spriteAnim.UpdateAnim();

            if (!spriteAnim.playing)
            {
                movementManager.FindNewSuitableController();
            }
        }

        public void Update()
        {
            angleBasedAnim.enabled = !spriteAnim.playing;
        }

        public override bool Useable()
        {
            return (allowMidAirBreeding || rigid.velocity.magnitude < 1) && timeOfLastBreed + timeBetweenBreeding < Time.time;
        }

        public void StartBunnyPoop()
        {
            StartCoroutine(PoopBunnies());
        }

        public IEnumerator PoopBunnies()
        {
            if (PlayerScript.inGame)
            {
                BunnyManager.SetRandomRace();

                fartSprite.spriteRend.flipX = spriteRend.flipX;

                if (allowFartNoises)
                {
                    OtherSFX.PlayMotherBunnyFart(spawnPoint.x);
                }

                fartSprite.transform.position = spawnPoint;

                fartSprite.Play();

                for (int i = 0; i < bunniesPerBreed; i++)
                {
                    Health bunny = BunnyManager.SpawnNew(spawnPoint, BunnyStage.Baby);

                    if (bunny) bunny.rigidBod.velocity = GameMath.AClockWiseRotate( spriteRend.flipX? Vector2.left : Vector2.right, Random.Range(-breedingAngle, breedingAngle)) * breedingVel;

                    yield return new WaitForSeconds(timeBetweenIndividualBreeds);
                }

                timeOfLastBreed = Time.time;
            }
        }

        private Vector2 spawnPoint { get { Vector2 pos = breedPointOffset; if (spriteRend.flipX) pos.x = -pos.x; Vector3 point = transform.TransformPoint(pos); return (Vector2)point; } }
#if UNITY_EDITOR

        public void OnDrawGizmosSelected()
        {
            Vector2 pos = breedPointOffset;

            Gizmos.color = Color.black;

            Vector3 point = transform.TransformPoint(pos);

            Gizmos.DrawWireSphere(point, 1);

            Vector2 p1 = GameMath.AClockWiseRotate(Vector2.right, -breedingAngle);
            Vector2 p2 = GameMath.AClockWiseRotate(Vector2.right, breedingAngle);

            Gizmos.DrawLine(point, point + (Vector3)p1);
            Gizmos.DrawLine(point, point + (Vector3)p2);
        }
#endif
    }
}
