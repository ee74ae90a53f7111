/*
 * Swings an arm carrying a bomb and releases it with a velocity aimed at the ground under the
 * flag. Fire can be called through the upgrade or the B key, and only when no bomb is held. It
 * computes the release point, the speed needed (at least 5) and the swing duration. FixedUpdate
 * then rotates the arm along accelerationCurve with the bomb pinned to catapultPoint, and at the
 * end of the swing turns on physics and sets the bomb's velocity. While idle, the carrier faces
 * the flag and the arm eases back to zero. Holding a bomb is the state that blocks CanFire.
 */
using UnityEngine;
using Game.AI.Upgrades;

public class Catapult : MonoBehaviour, Fireable
{
    [HideInInspector]
    public Bomb bomb;


    [HideInInspector]
    public float launchTime;

    [HideInInspector]
    public float animationLength;

    [HideInInspector]
    public FlagManager flagManager;

    public bool flagToTheRight
    {
        get
        {
            return flagManager.flag.transform.position.x > transform.position.x;
        }
    }

    public float launchAngle = 70f;
    public float launchVelocity = 5;

    /// <summary>
    /// Maps normalized swing time to a fraction of fireAngle; its second key's in-tangent also
    /// scales the swing duration.
    /// </summary>
    public AnimationCurve accelerationCurve;

    [HideInInspector]
    public float fireAngle;

    [HideInInspector]
    public bool firedRight;

    public Transform carrier, catapultPoint;

    // Use this for initialization
    void Start ()
    {
        flagManager = GetComponent<FlagManager>();
    }

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            if (!bomb)
            {
                Fire();
            }
        }
    }

    public void Fire()
    {
        firedRight = flagToTheRight;


        bomb = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCatapultBombPrefab().GetComponent<Bomb>();

        // Physics is off so the bomb can follow catapultPoint during the swing.
        bomb.rigidBod.simulated = false;


        bomb.transform.position = catapultPoint.transform.position;

        bomb.transform.rotation = catapultPoint.transform.rotation;


        // Fixed time matches the clock FixedUpdate uses to measure swing progress.
        launchTime = Time.fixedTime;


        // Rotated by whatever fireAngle holds at this point, the value from the previous shot or
        // its initial value.
        Vector2 launcherOffset = GameMath.AClockWiseRotate(catapultPoint.localPosition, fireAngle);


        if(firedRight)
        {
            launcherOffset.x = -launcherOffset.x;
        }





        // Arm radius, used to scale the swing duration.
        float posOnCircle = launcherOffset.magnitude;


        fireAngle = -(90f - launchAngle) * Mathf.Deg2Rad;


        // Estimated release point: the offset rotated by the release angle in radians around the
        // catapult's position.
        Vector2 firePos = (Vector2)transform.position + GameMath.AClockWiseRotate(launcherOffset, fireAngle);
        Vector2 point = new Vector2(flagManager.flag.transform.position.x, GroundSpriteCreator.groundYPosition);

        Vector2 launchVector = point - firePos;

        if (firedRight)
        {
            launchVector.x = -launchVector.x;
        }



        launchVelocity = (GameMath.FireVectorToHitTargetAtMinAngle(ref fireAngle, launchVector)).magnitude;


        // A solved speed below 5 is raised to 5.
        if (launchVelocity < 5)
        {
            launchVelocity = 5;
        }


        // Duration = tangent / speed × radius: tangent 2, speed 10, radius 1.5 gives 0.3 s, so
        // faster throws swing quicker.
        animationLength = accelerationCurve.keys[1].inTangent / launchVelocity * posOnCircle;


        // Same conversion as the cannon's: -0.349 rad becomes 70 degrees, the arm's full swing.
        fireAngle = 90f - -fireAngle * Mathf.Rad2Deg;
    }

    private void FixedUpdate()
    {
        if (bomb)
        {
            // For example, 0.15 s into a 0.3 s swing gives 0.5.
            float currentPercent = (Time.fixedTime - launchTime) / animationLength;
            transform.localEulerAngles = new Vector3(0, 0, accelerationCurve.Evaluate(currentPercent) * fireAngle);
            bomb.transform.position = catapultPoint.position;
            bomb.transform.rotation = catapultPoint.rotation;

            // Clearing bomb ends the swing and makes CanFire true again.
            if (currentPercent >= 1)
            {
                bomb.rigidBod.simulated = true;
                bomb.rigidBod.angularVelocity = UnityEngine.Random.Range(-180f, 180f);
                bomb.rigidBod.velocity = GameMath.AClockWiseRotate(new Vector2(0, launchVelocity), firedRight ? -fireAngle : fireAngle);
                bomb = null;
            }
        }
        else
        {
            carrier.SetXScale(flagToTheRight ? -1 : 1);

            // Eases the arm toward zero at 60 degrees per second while no bomb is held.
            transform.localEulerAngles = new Vector3(0, 0, Mathf.MoveTowards(transform.localEulerAngles.z, 0, Time.deltaTime * 60f));
        }
    }

    public bool CanFire()
    {
        return !bomb;
    }

    private void OnDrawGizmosSelected()
    {
        Vector2 launcherOffset = (catapultPoint.localPosition);


        Vector2 firePos = (Vector2)transform.position + GameMath.AClockWiseRotate(launcherOffset, launchAngle);


        Gizmos.DrawWireSphere(firePos, .2f);
    }
}
