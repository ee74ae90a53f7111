/*
 * A spring pad whose arm rests closed, watches its box for bodies on the bunny layer, then snaps
 * open after a short delay and sets their velocities. FixedUpdate runs whichever of
 * SearchForBunnies or FireRoutine updateAction holds, and each hands over to the other, so the
 * spring loops through search, delay and fire. Start puts every spring in the static
 * orderedInstances list sorted by x, and a spring's place in that list is the index its networked
 * copy carries, so Fire can report which spring fired. GetVisualCopy builds that copy by swapping
 * ManualSpring for NetworkingManualSpring, which only replays the arm motion.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Arm-only mirror of a ManualSpring on a visual copy: it eases the arm back to closed each frame
/// and snaps it open in Fire, with no detection or pushing.
/// </summary>
public class NetworkingManualSpring : MonoBehaviour
{
    /// <summary>
    /// Position of the source spring in ManualSpring.orderedInstances, set by GetVisualCopy; it is
    /// the id the source sends when it fires.
    /// </summary>
    public int index;

    public float openRotation, closedRotation;
    public Transform arm;
    public float degreesPerSecond;

    /// <summary>
    /// On a component added at runtime arm stays null until this copies it, so it must run before
    /// the first Update.
    /// </summary>
    public void Intialize(ManualSpring manualSpring)
    {
        openRotation = manualSpring.openRotation;
        closedRotation = manualSpring.closedRotation;
        arm = manualSpring.arm;
        degreesPerSecond = manualSpring.degreesPerSecond;
    }

    public void Update()
    {
        //slowly go back down
        float currentAngle = arm.eulerAngles.z;
        // Same return step as ManualSpring.SearchForBunnies, scaled by deltaTime so the speed
        // holds at any frame rate.
        currentAngle = GameMath.MoveTowardsAngle(currentAngle, closedRotation, degreesPerSecond * Time.deltaTime);
        arm.SetLocalZRot(currentAngle);
    }

    public void Fire()
    {
        arm.SetLocalZRot(openRotation);
    }
}

public class ManualSpring : MultiplayerCopyable
{
    public const float visualExtraAngle = 0.43633231299858f;
    /// <summary>
    /// Push direction in degrees from straight up; positive values tilt the push toward +x (see
    /// angleRadians).
    /// </summary>
    [Range(-90, 90)]
    public float pushAngle;

    [HideInInspector]
    public float openRotation, closedRotation, maxRotation;
    [HideInInspector]
    public bool firing;
    [HideInInspector]
    public NetworkingManualSpring networkingManualSpring;

    /// <summary>
    /// degreesPerSecond divides the angle between closedRotation and pushAngle by cooldown, e.g. 60
    /// degrees over a cooldown of 2 gives 30 per second; delayBeforeShooting is the wait between
    /// detecting and firing.
    /// </summary>
    public float pushSpeed, cooldown, delayBeforeShooting = .2f, pushAngleOffset;
    [HideInInspector]
    public BoxCollider2D box;

    //note firstColdown needs to be less than cooldown
    [Header("has to be less than normal cooldown")]
    [Header("If less than 0 than not used")]
    public float firstCoolDown = -1;

    public Transform arm;
    /// <summary>
    /// Shared by all springs and sorted by ascending world x; a spring's position is the index sent
    /// over the network, so adding or removing a spring shifts later indices.
    /// </summary>
    public static List<ManualSpring> orderedInstances;



    /// <summary>
    /// speed going back to closed position
    /// </summary>
    [HideInInspector]
    public float degreesPerSecond;

    /// <summary>
    /// to set to the position it should be at last time that position was exited
    /// </summary>
    public float setToRotation;
    public bool pointTargettingMode;


    [HideInInspector]
    public UnityAction updateAction;

    public Color visualizerCol = Color.white;


    /// <summary>
    /// Seconds left before FireRoutine calls Fire; reset by StartFiring.
    /// </summary>
    float timeToShoot;

    /// <summary>
    /// Turns pushAngle, measured clockwise from up, into a counter-clockwise radian angle from +x:
    /// pushAngle 0 gives PI/2 (up), pushAngle 30 gives 60 degrees, up and to the right.
    /// </summary>
    public float angleRadians
    {
        get {
            return -(pushAngle) * Mathf.Deg2Rad + Mathf.PI / 2f;
        }
    }


    void Awake()
    {


        box = GetComponentInChildren< BoxCollider2D>();
        // Without a separate arm the spring rotates its own transform.
        if (!arm)
            arm = transform;



        // For positive pushAngle, openRotation reduces to pushAngle itself, e.g. 30 gives closed
        // 90 and open 90 - 60 = 30; zero and negative angles take the other branch, closed at the
        // wrapped -90.
        if (pushAngle > 0)
        {
            closedRotation = 90;
            openRotation = closedRotation - (90 - pushAngle);
        }
        else
        {
            closedRotation = GameMath.AngleWrap(-90);
            openRotation = closedRotation - (-90 - pushAngle);
        }
        maxRotation = Mathf.Abs(openRotation - closedRotation);

        // The arm starts open and eases shut over the first search steps.
        arm.SetZRot(openRotation);

        degreesPerSecond = Mathf.Abs(Mathf.DeltaAngle(closedRotation, pushAngle)) / cooldown;
    }

    public override void Start()
    {
        base.Start();

        #region storing objects in order so less bandwith is used for intializing networking
        if (orderedInstances == null)
        { orderedInstances = new List<ManualSpring>(); }
        Vector2 currentPos = transform.position;
        bool found = false;
        // Insertion by x: the spring goes before the first entry with a larger x, so equal x
        // values keep Start order, and it is appended when none is larger.
        for (int i = 0; i < orderedInstances.Count; ++i)
        {
            if (currentPos.x < ((Vector2)orderedInstances[i].transform.position).x)
            {
                found = true;
                orderedInstances.Insert(i, this);
                break;
            }

        }
        if (!found)
        {
            orderedInstances.Add(this);
        }
        #endregion

        //flip box collider to make it work
        Vector2 offset = box.offset;
        // Puts the box on the side opposite the push's horizontal direction: an offset x of 0.5
        // becomes -0.5 when the push points to +x, and stays 0.5 otherwise.
        offset.x = Mathf.Abs(offset.x) * ((pushVector().x > 0) ? -1 : 1);

        box.offset = offset;
        Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.VisualizeSpring(this as ManualSpring, visualizerCol);

        StartSearchingForBunnies();

        // A non-negative firstCoolDown starts the arm partway closed: cooldown 2 and firstCoolDown
        // 0.5 give ratio 0.75, three quarters of the way from open to closed, so the first search
        // begins sooner.
        if (firstCoolDown >= 0)
        {
            float ratio = 1 - firstCoolDown / cooldown;
            arm.SetZRot(Mathf.LerpAngle(openRotation, closedRotation, ratio));
        }

    }

    /// <summary>
    /// Repeats Awake's angle setup plus Start's box flip and first-cooldown pose after settings
    /// change; it does not re-sort orderedInstances.
    /// </summary>
    public void UpdateSpringValues()
    {
        if (pushAngle > 0)
        {
            closedRotation = 90;
            openRotation = closedRotation - (90 - pushAngle);
        }
        else
        {
            closedRotation = GameMath.AngleWrap(-90);
            openRotation = closedRotation - (-90 - pushAngle);
        }
        maxRotation = Mathf.Abs(openRotation - closedRotation);

        arm.SetZRot(openRotation);

        degreesPerSecond = Mathf.Abs(Mathf.DeltaAngle(closedRotation, pushAngle)) / cooldown;

        //flip box collider to make it work
        Vector2 offset = box.offset;
        offset.x = Mathf.Abs(offset.x) * ((pushVector().x > 0) ? -1 : 1);

        box.offset = offset;
        if (firstCoolDown >= 0)
        {
            float ratio = 1 - firstCoolDown / cooldown;
            arm.SetZRot(Mathf.LerpAngle(openRotation, closedRotation, ratio));
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Removing a spring shifts the index of every later one.
        if (orderedInstances != null)
            orderedInstances.Remove(this);
    }

    public override bool ShouldBeCopied()
    {
        return true;
    }

    public override GameObject GetVisualCopy()
    {
        // Clones the whole parent, then replaces the cloned ManualSpring with a
        // NetworkingManualSpring seeded from it, so the copy moves its arm but never detects or
        // pushes; the mirror is also kept on this original, which Fire checks before sending.
        GameObject springCopy = Instantiate(transform.parent.gameObject);
        var actualComponent = springCopy.GetComponentInChildren<ManualSpring>();
        networkingManualSpring = actualComponent.gameObject.AddComponent<NetworkingManualSpring>();

        networkingManualSpring.Intialize(actualComponent);
        networkingManualSpring.index = orderedInstances.IndexOf(this);

        Destroy(actualComponent);
        return springCopy;
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate Time.deltaTime returns the fixed step, so the arm speed and the
        // firing delay advance per physics step.
        updateAction();
    }
    public void StartSearchingForBunnies()
    {
        updateAction = SearchForBunnies;
    }
    /// <summary>
    /// Eases the arm toward closedRotation and, only once it is exactly closed, checks the box for
    /// anything on the bunny layer; any overlap starts the delay.
    /// </summary>
    public void SearchForBunnies()
    {
        //slowly go back down
        float currentAngle = arm.eulerAngles.z;
        currentAngle = GameMath.MoveTowardsAngle(currentAngle, closedRotation, degreesPerSecond * Time.deltaTime);
        arm.SetLocalZRot(currentAngle);


        //search for bunnies in its collider
        if (currentAngle == closedRotation)
        {
            Bounds bounds = box.bounds;
            Collider2D[] overlaps = Physics2D.OverlapAreaAll(bounds.min, bounds.max, LayerMasks.bunnyLayerMask);
            if (overlaps.Length > 0)
            {
                StartFiring();
            }
        }

    }

    /// <summary>
    /// Arms the countdown and switches FixedUpdate to FireRoutine.
    /// </summary>
    public void StartFiring()
    {
        timeToShoot = delayBeforeShooting;
        updateAction = FireRoutine;
    }

    public void FireRoutine()
    {
        timeToShoot -= Time.deltaTime;

        // Strictly below zero, so a 0.2 s delay with a 0.02 s step fires after about ten or eleven
        // steps, depending on rounding.
        if (timeToShoot < 0)
        {
            Fire();
        }
    }
    /// <summary>
    /// Snaps the arm open, sets the velocity of each body on the bunny layer in the box, returns to
    /// searching and reports the shot for networking.
    /// </summary>
    public void Fire()
    {
        arm.SetLocalZRot(openRotation);

        Bounds bounds = box.bounds;
        Collider2D[] overlaps = Physics2D.OverlapAreaAll(bounds.min, bounds.max, LayerMasks.bunnyLayerMask);

        // Targeting mode gives each body its own velocity aimed at where the plain push vector
        // would land back at launch height.
        if (pointTargettingMode)
        {

            //distance is v^2*sin(2*theta)/gravity

            Vector2 pushVec = pushVector();

            //time
            Vector2 gravity = Physics2D.gravity;
            // Flight time until the push returns to its starting height, t = -2*vy/gy; e.g. vy 10
            // with gravity -9.81 gives about 2.04 s.
            float time = pushVec.y * -2f / gravity.y;

            //distance
            Vector2 hitPoint = transform.position;
            hitPoint.x += pushVec.x * time;

            //now angle
            float minAngle = pushAngle;
            if (minAngle < 0)
                minAngle = -minAngle;
            // Converts pushAngle from vertical to elevation above horizontal: 30 and -30 both
            // become 60.
            minAngle = 90f - minAngle;


            Vector2 posDist;
            for (int i = 0; i < overlaps.Length; ++i)
            {
                // The offset is mirrored to positive x before solving and the result mirrored back
                // afterwards.
                posDist = hitPoint - (Vector2)overlaps[i].transform.position;
                bool hitLeft = posDist.x < 0;
                if (hitLeft)
                    posDist.x = -posDist.x;

                float angle = minAngle * Mathf.Deg2Rad;
                // The elevation goes in by ref, in radians; the returned vector becomes that
                // body's velocity.
                Vector2 res = GameMath.FireVectorToHitTargetAtMinAngle(ref angle, posDist);
               
                if (hitLeft)
                    res.x = -res.x;

                var rod = overlaps[i].attachedRigidbody;
                rod.velocity = res;
            }

        }
        else
        {
            for (int i = 0; i < overlaps.Length; ++i)
            {
                var rod = overlaps[i].attachedRigidbody;
                if (rod)
                {
                    // Same push vector for all, plus a random offset of up to 0.5 in any
                    // direction.
                    rod.velocity = pushVector() + (Vector2)(UnityEngine.Random.insideUnitCircle / 2f);
                }
            }
        }


        StartSearchingForBunnies();

        // Only an original that has made a visual copy holds networkingManualSpring, and the local
        // player must exist to send the index.
        if (networkingManualSpring != null)
        {
            if (NetworkingBGControl.localPlayer != null)
                NetworkingBGControl.localPlayer.IntiateManualSpringFire(networkingManualSpring.index);
        }
    }
    private void OnDrawGizmosSelected()
    {
        Vector2 point = transform.position;
        Vector2 vel = pushVector();
        Vector2 gravity = Physics2D.gravity;

        // Previews the plain push path over 250 fixed steps; each segment is drawn from the
        // current velocity before gravity updates it.
        for (int i = 0; i < 250; ++i)
        {
            Gizmos.DrawLine(point, point + vel * Time.fixedDeltaTime);
            vel += gravity * Time.fixedDeltaTime;
            point += vel * Time.fixedDeltaTime;
        }



        // Reapplies the box flip so the editor view matches pushAngle.
        Vector2 offset = GetComponent<BoxCollider2D>().offset;
        offset.x = Mathf.Abs(offset.x) * ((pushVector().x > 0) ? -1 : 1);

        GetComponent<BoxCollider2D>().offset = offset;
    }

    /// <summary>
    /// Unit vector at angleRadians scaled by pushSpeed; e.g. pushAngle 0 and pushSpeed 10 give
    /// about (0, 10).
    /// </summary>
    public Vector2 pushVector()
    {
        float angle = angleRadians;
        Vector2 pushVec = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));

        return pushVec * pushSpeed;
    }

}
