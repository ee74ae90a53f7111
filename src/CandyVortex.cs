/*
 * Sprays giant sweets in a sweeping fan whose pace ramps up over time. Each frame timeAlong rises
 * toward 1 over timeToReachMaxSpawning seconds and drives the spawn-interval and candy-speed
 * curves, while alongAngleCurve moves the fire angle along angleCurve. When a partner vortex is
 * set, its angle-curve position decides the angle here instead of this vortex's own. Each sweet
 * loses its collider and shrinks away four seconds after spawning.
 */
using UnityEngine;

public class CandyVortex : MonoBehaviour
{
    [HideInInspector]
    public float timeForNextCandy;
    public AnimationCurve timeBetweenCandiesCurve;
    public AnimationCurve angleChangeSpeedCurve;
    public AnimationCurve angleCurve;
    public AnimationCurve candySpeedCurve;
    public float timeAlong;
    public float alongAngleCurve;

    public CandyVortex oppositeOfVortex;

    public float maxTimeBetweenSpawns = 0.4f;
    public float maxAngleChangeSpeed = 0.8f;
    public float maxFireAngle = 70;
    public float maxCandySpeed = 20;
    public float timeToReachMaxSpawning = 3;

    // Update is called once per frame
    public void Update()
    {
        timeAlong += Time.deltaTime / timeToReachMaxSpawning;
        // Accumulated by elapsed time, so the sweep speed does not depend on frame rate.
        alongAngleCurve += angleChangeSpeedCurve.Evaluate(timeAlong) * maxAngleChangeSpeed * Time.deltaTime;
        if (Time.time > timeForNextCandy)
        {
            // Example: a curve value of 0.5 with maxTimeBetweenSpawns 0.4 schedules the next sweet
            // 0.2 seconds later. timeForNextCandy starts at 0, so the first frame fires at once.
            timeForNextCandy = Time.time + timeBetweenCandiesCurve.Evaluate(timeAlong) * maxTimeBetweenSpawns;

            // The curve output is mapped from the 0..1 range onto -maxFireAngle..maxFireAngle.
            float angle = GameMath.Map(angleCurve.Evaluate(alongAngleCurve), 0, 1, -maxFireAngle, maxFireAngle);
            float candySpeed = candySpeedCurve.Evaluate(timeAlong) * maxCandySpeed;

            if (oppositeOfVortex)
                angle = GameMath.Map(oppositeOfVortex.angleCurve.Evaluate(oppositeOfVortex.alongAngleCurve), 0, 1, -maxFireAngle, maxFireAngle);

            Rigidbody2D rigid = CreateCandy();
            // This overwrites the random velocity that CreateCandy gave the sweet.
            rigid.velocity = GameMath.AClockWiseRotate(Vector2.up, angle) * candySpeed;
        }
    }

    public Rigidbody2D CreateCandy()
    {
        GameObject sweet = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetRandomGiantSweet();

        CallAfterTime call = sweet.AddComponent<CallAfterTime>();
        call.afterTime.AddListener(delegate
        {
            // The collider is removed first so the shrinking sweet no longer collides with
            // anything.
            Destroy(sweet.GetComponent<Collider2D>());
            ShrinkAndDestroy.ShrinkObj(sweet);
        });
        call.time = 4f;
        call.unscaledTime = false;

        sweet.transform.position = transform.position + (Vector3)(UnityEngine.Random.insideUnitCircle * 0.4f);
        sweet.transform.SetZ(0);

        Rigidbody2D rigidBod = sweet.GetComponent<Rigidbody2D>();

        rigidBod.velocity = GameMath.AClockWiseRotate(Vector2.up, (UnityEngine.Random.Range(-180, 180))) * 10f;
        rigidBod.angularVelocity = UnityEngine.Random.Range(-100, 100);

        return rigidBod;
    }
}
