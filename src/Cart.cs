/*
 * Runs a cart that repeats a cycle of hiding, waiting a random time, then driving along one
 * randomly chosen waypoint path. While hidden, Update counts timeToRenable down until ReEnable
 * resets the cart to its starting position and picks a path. While visible, the cart steers toward
 * each point of the path and turns to face its velocity. After the last point it calls Disable and
 * schedules the next run. Path points are in the parent's local space.
 */
using UnityEngine;
using System;

public partial class Cart : MonoBehaviour {
    [Serializable]
    public partial class CartWaypoints {
        public Vector2[] path;

    }

    public float timeBetweenCarts = 15;
    public float randomTimeVariation = 10;
    /// <summary>
    /// The cart sits at this local z until it reaches its first waypoint, then moves to
    /// afterFirstWayPointZPos.
    /// </summary>
    public const float startingZ = 0.015f;
    public const float afterFirstWayPointZPos = 0.005f;

    public float maxAcl = 2;
    public float maxVel = 10;
    public CartWaypoints[] wayPoints;

    [HideInInspector]
    public SpriteRenderer spriteRend;
    [HideInInspector]
    public CartWaypoints currentWayPoint;
    [HideInInspector]
    public int currentWayPointPathIndex;
    [HideInInspector]
    float timeToRenable;
    Vector3 startingPos;
    Vector2 vel;

    // Use this for initialization
    void Start() {
        startingPos = transform.localPosition;
        spriteRend = GetComponent<SpriteRenderer>();
        Disable();
    }
	
	// Update is called once per frame
	void Update () {
        if (!spriteRend.enabled) {
            if (timeToRenable < 0)
                ReEnable();
            else
                timeToRenable -= Time.deltaTime;
        }
        else {
            Vector2 targetPos = currentWayPoint.path[currentWayPointPathIndex];
            Vector2 currentPos = transform.localPosition;
            Vector2 dir2Target = targetPos - currentPos;

            // The lerp factor is deltaTime*maxAcl, so with maxAcl 2 at 60 fps the velocity closes
            // about 3.3% of the gap to full speed each frame.
            vel = Vector2.Lerp(vel, dir2Target.normalized * maxVel, Time.deltaTime * maxAcl);

            transform.SetLocalXY(currentPos + vel * Time.deltaTime);
            float angle = Vector2.SignedAngle(Vector2.right, vel);
            transform.SetLocalZRot(angle);
            // An angle outside -90..90 means the velocity has a leftward part, and only then is
            // the Y flip set.
            transform.SetYFlip(angle > 90 || angle < -90);
            // This uses the position from before this frame's move, and a waypoint counts as
            // reached within 0.2 units.
            if (Vector2.Distance(currentPos, targetPos) < 0.2f) {
                currentWayPointPathIndex++;
                transform.SetLocalZ(afterFirstWayPointZPos);
                if (currentWayPointPathIndex >= currentWayPoint.path.Length)
                    Disable();
            }
        }
    }

    public void Disable() {
        spriteRend.enabled = false;
        transform.SetChildrenState(false);
        // With the defaults of 15 ± 10 the cart stays hidden for 5 to 25 seconds. A negative
        // result makes Update re-enable it on the next frame.
        timeToRenable = timeBetweenCarts + UnityEngine.Random.Range(-randomTimeVariation, randomTimeVariation);
    }

    public void ReEnable() {
        transform.SetLocalXY(startingPos);
        // wayPoints must hold at least one path, or this index is out of range.
        currentWayPoint = wayPoints[UnityEngine.Random.Range(0, wayPoints.Length)];
        currentWayPointPathIndex = 0;
        vel = Vector2.zero;
        timeToRenable = float.MaxValue;
        spriteRend.enabled = true;
        transform.SetLocalZ(startingZ);
        transform.SetChildrenState(true);
    }

	// Display wayPoints
	void OnDrawGizmosSelected() {
		Gizmos.color = Color.green;
		for (int j = 0; j < wayPoints.Length; j++) {
			for (int i = 0; i < wayPoints[j].path.Length; i++) {
                // Points go through the parent's TransformPoint because the cart moves them in
                // parent-local space through localPosition.
                Gizmos.DrawWireCube(transform.parent.TransformPoint(wayPoints[j].path[i]), new Vector3(0.2F, 0.2F, 0.2F));
			}
		}
	}
}
