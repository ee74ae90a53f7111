/*
 * Moves a small flying body around its local origin, with a trailing back part joined to the front
 * by a line. Every timeBetweenRotations a new target velocity is chosen, and the velocity eases
 * toward it each frame. The back point follows the front with a fast lerp.
 */
using System;
using UnityEngine;

public partial class LampFly : MonoBehaviour {
    public SpriteRenderer frontSide;
    public SpriteRenderer backSide;
    public LineRenderer lineRend;
    public float idealVel = 5;
    public float maxAcl = 2;
    public float timeBetweenRotations = 1;

    private float timeTillNextRotation;
    private Vector2 pos, backPos, vel, targetVel;
    
	// Use this for initialization
	void Start () {
        // Front and back both start at the same random point within 2 units of the local origin.
        pos = backPos = UnityEngine.Random.insideUnitCircle * 2;
    }

    public float randomAngleAwayFromLamp = 20;

    // Update is called once per frame
    void Update() {
        if (timeTillNextRotation < Time.time) {
            timeTillNextRotation = Time.time + timeBetweenRotations;
            float randomRotationAdd = UnityEngine.Random.Range(-randomAngleAwayFromLamp, randomAngleAwayFromLamp);
            // pos.normalized points away from the origin; after it is rotated by
            // 30±randomAngleAwayFromLamp degrees in a random direction and negated, the target
            // heads inward at 10–50° off the direct line with the default of 20.
            targetVel = -GameMath.AClockWiseRotate(pos.normalized, (UnityEngine.Random.value > 0.5f ? -1 : 1) * (30 + randomRotationAdd)) * idealVel;
            vel += UnityEngine.Random.insideUnitCircle * 0.2f;
        }

        // The velocity can change by at most maxAcl*deltaTime per frame.
        vel = Vector2.MoveTowards(vel, targetVel, maxAcl * Time.deltaTime);
        // The line ends are set before pos moves, so the line shows the previous frame's
        // positions.
        lineRend.SetPosition(0, pos);
        lineRend.SetPosition(1, backPos);
        pos += vel * Time.deltaTime;
        frontSide.transform.localPosition = pos;

        // The back point closes 15*deltaTime of its gap to the front each frame.
        backPos = Vector2.Lerp(backPos, pos, Time.deltaTime * 15);
        backSide.transform.localPosition = backPos;
    }
}
