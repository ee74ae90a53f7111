/*
 * Makes a bomb explode once its centre falls within one collider radius of the level floor. If it
 * lands within that radius of the left or right level bound, it also explodes at the mirrored spot
 * just past the opposite bound, so the blast wraps across the edges. Each explosion pushes bodies
 * on the "Bunnies" layer away from the blast point, scaled by a falloff curve. It also plays
 * sound, particles and screen shake, then destroys the bomb. Start reads the collider that Awake
 * caches, so Awake must run first.
 */
using UnityEngine;
using Game.Audio;
public partial class Bomb : MonoBehaviour
{
    [HideInInspector]
    public Rigidbody2D rigidBod;
    [HideInInspector]
    public CircleCollider2D circleColl;
    [HideInInspector]
    public DropScript flag;
    public AnimationCurve explosionFallOff;
    public float timeToBlow = 3f;
    public float explosionForce = 10f;
    public float explosionRadius = 5f;
    float radius;
    Vector2 lastVel;

    void Awake()
    {
        rigidBod = GetComponent<Rigidbody2D>();
        circleColl = GetComponent<CircleCollider2D>();
    }

    void Start()
    {
        radius = circleColl.bounds.extents.y;
        // Turns the delay into an absolute time measured on the Time.fixedTime clock.
        timeToBlow += Time.fixedTime;
        // Force and radius follow the object's x scale, so a bomb at scale 2 with the defaults
        // pushes with 20 over a radius of 10.
        explosionForce *= transform.lossyScale.x;
        explosionRadius *= transform.lossyScale.x;
    }
    void FixedUpdate()
    {
        // y is the vertical distance from the floor minus the padding. Once it is smaller than the
        // collider's half-height, the bomb counts as landed.
        float y = Mathf.Abs(transform.position.y - CameraScript.yMin) - 0.05f;//the 0.05 is padding so it doesnt plam on the edge of the level
        // Velocity is stored every physics step so OnEnable can give it back when the object is
        // re-enabled.
        lastVel = rigidBod.velocity;
        if (y < radius)
        {
            Vector2 explosionPos = transform.position;
            Explode(explosionPos);
            Bound1D bound = CameraScript.levelBound;
            float left_Distance = explosionPos.x - bound.min;
            float right_Distance = bound.max - explosionPos.x;
            // Example: with bounds 0 to 100, radius 1 and the bomb at x 0.4, the left distance 0.4
            // is below 1. A second explosion then happens at x 100.4, just past the right edge.
            if (left_Distance < radius)
            {
                explosionPos.x = bound.max + left_Distance;
                Explode(explosionPos);
            }
            if (right_Distance < radius)
            {
                explosionPos.x = bound.min - right_Distance;
                Explode(explosionPos);
            }
        }
    }
    void Explode(Vector2 pos)
    {
        pos.y = CameraScript.yMin;
        ExplosionAnimation.CreateExplosion(pos, transform.lossyScale.x);
        Collider2D[] colliders = Physics2D.OverlapCircleAll(pos, explosionRadius, LayerMask.GetMask("Bunnies"));
        circleColl.enabled = false;
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].attachedRigidbody)
            {
                Vector2 JumpedForce = colliders[i].attachedRigidbody.position - pos;
                // The push points from the blast to the body. Its size is explosionForce times the
                // curve evaluated at the normalised distance, which runs from 0 at the centre to 1
                // at the radius edge.
                JumpedForce = JumpedForce.normalized * explosionForce * explosionFallOff.Evaluate(JumpedForce.magnitude / explosionRadius);
                // The upward part is raised to at least 5, so every body hit is thrown upward,
                // even one beside or below the blast point.
                JumpedForce.y = Mathf.Max(JumpedForce.y, 5);
                colliders[i].attachedRigidbody.velocity += JumpedForce;
            }
        }
        OtherSFX.PlayBombExplosion(pos.x);
        // Children are detached before the bomb is destroyed, so their particles stop emitting and
        // linger for 5 seconds instead of vanishing at once. Each child needs a ParticleSystem.
        // Index 0 is always valid because detaching shrinks childCount.
        while (transform.childCount != 0)
        {
            Transform child = transform.GetChild(0);
            child.SetParent(null);
            var p = child.GetComponent<ParticleSystem>();
            p.Stop();
            Destroy(child.gameObject, 5);

        }
        ScreenShake.ShakeFor(0.3f, 0.5f);
        Destroy(gameObject);
    }

    void OnEnable()
    {
        rigidBod.velocity = lastVel;
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }
}
