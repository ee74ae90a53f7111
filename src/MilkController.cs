/*
 * Sprays milk drops as sprites. After waitTill seconds it emits milksPerSecond drops until
 * shootTime from Start, with speed scaled by shootCurve. Every drop in the list is stepped each
 * FixedUpdate: gravity is added, a sprite is chosen by speed, it is moved and turned to face its
 * motion.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MilkController : MonoBehaviour
{
    [System.Serializable]
    public partial class MilkDrops
    {
        public SpriteRenderer spriteRend;
        public Vector2 vel;

        public MilkDrops(SpriteRenderer spriteRend, Vector2 vel)
        {
            this.spriteRend = spriteRend;
            this.vel = vel;
        }
    }

    public AnimationCurve shootCurve;

    private float startTime;


    public float milksPerSecond = 10;

    public float shootTime = 6;

    public float velPerSprite = 1;
    
    public float shootSpeed = 10;
    public Vector2 launchVector;
    
    public float waitTill = 1;
    
    public float gravity = -35;


    public Sprite[] sprites;

    private List<MilkDrops> milkDrops;

    private float timeForNextShot;

    // Use this for initialization
    void Start ()
    {
        startTime = Time.fixedTime;

        milkDrops = new List<MilkDrops>();

        timeForNextShot = 0;

        // Converts the delay into an absolute fixed time.
        waitTill += Time.fixedTime;

        transform.SetLocalZ(.001f);
    }

    void FixedUpdate ()
    {
        if(waitTill > Time.fixedTime)
        {
            return;
        }


        float timeBetweenShots = 1f / milksPerSecond;

        float dist = Time.fixedTime - startTime;

        // Measured from Start, including the wait: waitTill 1 and shootTime 6 shoot from 1 s to 6
        // s.
        float percent = dist / shootTime;

        launchVector.Normalize();

        // timeForNextShot starts at 0, so the first drop comes at once; at most one drop per step.
        if (timeForNextShot < Time.fixedTime && percent < 1)
        {
            float shootMag = shootCurve.Evaluate(percent);



            timeForNextShot = Time.fixedTime + timeBetweenShots;

            SpriteRenderer milkDrop = new GameObject(string.Empty).AddComponent<SpriteRenderer>();

            milkDrop.transform.SetParent(transform);

            milkDrop.transform.localPosition = Vector3.zero;

            // Small z jitter of ±0.01 around the spout.
            milkDrop.transform.localPosition += Vector3.forward * UnityEngine.Random.Range(-.01f, .01f);

            milkDrops.Add(new MilkDrops(milkDrop, GameMath.AClockWiseRotate(launchVector, UnityEngine.Random.Range(-2f, 2f)) * shootSpeed * shootMag));
        }

        foreach (var milk in milkDrops)
        {
            milk.vel += Vector2.up * gravity * Time.deltaTime;


            // Speed 3, shootSpeed 10, velPerSprite 1 gives 13, clamped to the last sprite.
            int spriteIndex = Mathf.Clamp((int)((milk.vel.magnitude + shootSpeed) / velPerSprite), 0, (sprites.Length - 1));


            milk.spriteRend.sprite = sprites[spriteIndex];

            milk.spriteRend.transform.localPosition += (Vector3)milk.vel * Time.deltaTime;

            Vector2 rotVel = milk.vel;

            // Under a flipped parent, local x is mirrored, so the facing vector is mirrored too.
            if (transform.lossyScale.x < 0)
            {
                rotVel.x = -rotVel.x;
            }


            milk.spriteRend.transform.right = rotVel;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(transform.position, transform.position + (Vector3)launchVector);
    }
}
