/*
 * A bubble that grows over time while attached to a bunny, shrinks and bounces back each arrow
 * that strikes it from outside, and notifies slowable objects inside it. As a PickupChild it is
 * switched on by OnConnect and off by OnDisconnect; the radius property drives both the shader
 * parameter and the circle collider through UpdateSize.
 */
using UnityEngine;

/// <summary>
/// This class applies to the objects that scale up and down with the shield
/// </summary>
public class ShieldManager : MonoBehaviour, PickupChild
{
    [HideInInspector]
    public float _radius;

    [HideInInspector]
    public CircleCollider2D circleColl;
    [HideInInspector]
    public Material mat;

    [HideInInspector]
    public float timeOfLastHit;

    public SlowableObject thisBunny;

    public float maxSize = 10;
    public float increasePerSecond = 0.5f;

    public float disabledTimeWhenHit = 1f;
    public float arrowSizeDecreasePerHit = 1;


    private float slowScale = 0.25f;

    public void OnConnect()
    {
        timeOfLastHit = Time.fixedTime;
        // The carrying bunny's SlowableObject, if it has one, is notified every physics step.
        thisBunny = GetComponentInParent<SlowableObject>();
        enabled = true;

        // Every attach starts the shield from nothing.
        radius = 0;

    }
    public void OnDisconnect()
    {
        // With the last hit at infinity the growth check in FixedUpdate never passes.
        timeOfLastHit = float.PositiveInfinity;
        radius = 0;
        enabled = false;
    }
    public float radius
    {
        get {
            return _radius;
        }
        set
        {
            // Only the upper end is clamped, at half of maxSize, and an unchanged value skips the
            // update; maxSize 10 caps radius at 5.
            if (_radius != value)
            {
                if (value > maxSize / 2f)
                    value = maxSize / 2f;
                _radius = value;
                UpdateSize();
            }

        }
    }

    private void Awake()
    {
        circleColl = GetComponent<CircleCollider2D>();
        // Scaling to twice maxSize means the collider's local radius of radius / maxSize spans 2 *
        // radius units before any parent scale: maxSize 10 and radius 5 give a local 0.5 on a
        // scale of 20, so 10 units.
        transform.localScale = new Vector3(maxSize * 2, maxSize * 2, 1);
        // Renderer.material gives this renderer its own material instance, so shader values set
        // here affect only this shield.
        mat = GetComponent<Renderer>().material;
        mat.SetFloat("_NumberOfPixels", 1f / maxSize / 2f / 16f);
        UpdateSize();
    }


    private void FixedUpdate()
    {
        // Growth pauses for disabledTimeWhenHit after a hit; in FixedUpdate deltaTime is the fixed
        // step, so increasePerSecond 0.5 takes 10 s to reach a radius of 5.
        if(Time.fixedTime - timeOfLastHit > disabledTimeWhenHit)
            radius += increasePerSecond * Time.deltaTime;
        if(thisBunny != null)
            thisBunny.InBubbleStay();
    }

    private void UpdateSize()
    {
        // Both values are radius as a fraction of maxSize.
        mat.SetFloat("_Along", radius / maxSize);
        circleColl.radius = radius / maxSize;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Arrow"))
        {
            timeOfLastHit = Time.fixedTime;

            Rigidbody2D arrowRig = coll.attachedRigidbody;
            Vector2 arrowVel = arrowRig.velocity;

            Vector2 differenceBetween = coll.transform.position - transform.position;
            // make sure it doesn't double count
            if (Vector2.Dot(arrowVel, differenceBetween) < 0)
            {
                // A negative dot means the arrow moves toward the centre; after reflecting about
                // the normal from centre to arrow it moves outward, so further overlap from the
                // same arrow fails the test.
                differenceBetween.Normalize();
                radius -= arrowSizeDecreasePerHit;
                arrowRig.velocity = Vector2.Reflect(arrowVel, differenceBetween);
            }
        }
    }
    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.CompareTag("Rabbit"))
        {
            Rigidbody2D bunnyRig = coll.attachedRigidbody;
            // Each exit multiplies velocity, drag and gravity scale by 0.25, and repeated exits
            // compound: after two, gravity scale is a sixteenth of its start.
            bunnyRig.velocity *= slowScale;
            bunnyRig.drag *= slowScale;
            bunnyRig.gravityScale *= slowScale;
        }
    }
    private void OnTriggerStay2D(Collider2D coll)
    {

        if (coll.CompareTag("Arrow"))
        {
            // Each frame an arrow overlaps restarts the growth pause, even after it has been
            // bounced.
            timeOfLastHit = Time.fixedTime;

            Rigidbody2D arrowRig = coll.attachedRigidbody;
            Vector2 arrowVel = arrowRig.velocity;

            Vector2 differenceBetween = coll.transform.position - transform.position;
            // make sure it doesn't double count
            if (Vector2.Dot(arrowVel, differenceBetween) < 0)
            {
                differenceBetween.Normalize();
                radius -= arrowSizeDecreasePerHit;
                arrowRig.velocity = Vector2.Reflect(arrowVel, differenceBetween);
            }


        }
        // Any object with a SlowableObject in the bubble is notified on each stay call, whatever
        // its tag.
        SlowableObject rabbitManager = coll.GetComponent<SlowableObject>();
        if (rabbitManager != null)
        {
            rabbitManager.InBubbleStay();
        }
    }
}
