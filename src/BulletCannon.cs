/*
 * Aims a projectile at the ground point under the flag and keeps the cannon turned toward
 * whichever side the flag is on. Fire takes a bomb from the resource getter and builds a launch
 * vector from the fire point to the flag's x at ground height. It asks GameMath for the speed at
 * the fixed launch angle, then places the ball at the fire point and gives it a velocity. If the
 * flag's upgrader is a CannonButtonUpgrader, that upgrader plays its animation over the predicted
 * flight time. Start must run before Fire or Update, because it fills flagManager and
 * distFromRotCenter.
 */
using UnityEngine;
using Game.Audio;

public class BulletCannon : MonoBehaviour, Game.AI.Upgrades.Fireable
{
    public Transform firePoint;
    public Transform cannonMirrorPoint;

    [HideInInspector]
    public FlagManager flagManager;

    [HideInInspector]
    public OneTimeAnimation oneTimeAnim;

    [HideInInspector]
    public CannonButtonUpgrader cannonButtonUpgrader;


    /// <summary>
    /// Horizontal distance between the cannon and its mirror point, measured once in Start; Update
    /// uses it as a dead zone for flipping sides.
    /// </summary>
    float distFromRotCenter;

    GroundSpriteCreator belongingGround;

    public float launchAngle = 70f;


    Vector3 standRot = Vector3.zero;

    public const float cannonZPos = 1.06f;



    public bool flagToTheRight
    {
        get
        {
            // Equal x counts as left.
            return flagManager.flag.transform.position.x > transform.position.x;
        }
    }

    // Use this for initialization
    void Start()
    {
        flagManager = GetComponent<FlagManager>();

        oneTimeAnim = GetComponent<OneTimeAnimation>();

        distFromRotCenter = Mathf.Abs(transform.position.x - cannonMirrorPoint.transform.position.x);

        AudioManager.Intialize();

        belongingGround = GroundSpriteCreator.GetBelongingGround(transform);

        transform.SetZ(cannonZPos);
    }

    public void Fire()
    {
        // Read once, so mirroring the launch vector and choosing the sign of the final rotation
        // agree even if the flag moves during this call.
        bool firedRight = flagToTheRight;

        var cannonBallPrefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCatapultBombPrefab().GetComponent<Bomb>();

        Game.Audio.UnitVoiceAudio.PlayCannonGuyFireQueue(transform.position.x);



        float fireAngle = launchAngle;


        // Physics is on at once, so the ball flies as soon as its velocity is set below.
        cannonBallPrefab.rigidBod.simulated = true;


        oneTimeAnim.Play();


        // Angle from vertical in radians, negated: launchAngle 70 gives -(20)·Deg2Rad ≈ -0.349; it
        // is passed by ref and the solver may change it.
        fireAngle = -(90f - launchAngle) * Mathf.Deg2Rad;



        Vector2 firePos = firePoint.transform.position;
        Vector2 point = new Vector2(flagManager.flag.transform.position.x, GroundSpriteCreator.groundYPosition);

        Vector2 launchVector = point - firePos;

        // Mirroring keeps the solver working on one side; the sign is put back when the velocity
        // is rotated.
        if (firedRight)
        {
            launchVector.x = -launchVector.x;
        }


        // Only the magnitude is kept; the direction is rebuilt from fireAngle.
        float launchVelocity = (GameMath.FireVectorToHitTargetAtMinAngle(ref fireAngle, launchVector)).magnitude;


        // Parenting without keeping world pose and zeroing local position and rotation snaps the
        // ball onto the fire point; reparenting to the ground keeps that world pose but stops it
        // following the cannon.
        cannonBallPrefab.transform.SetParent(firePoint, false);
        cannonBallPrefab.transform.localPosition = Vector3.zero;
        cannonBallPrefab.transform.localEulerAngles = Vector3.zero;
        cannonBallPrefab.transform.SetParent(belongingGround.transform, true);


        cannonBallPrefab.rigidBod.rotation = transform.eulerAngles.z + 180;


        // Back to degrees from vertical: an unchanged -0.349 rad gives 90 - 20 = 70.
        fireAngle = 90f - -fireAngle * Mathf.Rad2Deg;


        cannonBallPrefab.rigidBod.angularVelocity = UnityEngine.Random.Range(-70f, 70f);


        // An upward vector of the solved speed, rotated by fireAngle, negated when firing right.
        cannonBallPrefab.rigidBod.velocity = GameMath.AClockWiseRotate(new Vector2(0, launchVelocity), firedRight ? -fireAngle : fireAngle);


        // Time to cover the target's height offset at this vertical speed; it becomes the
        // upgrader's animation length.
        float timeTillAnimationEnd = GameMath.TimeToReachY(launchVector.y, cannonBallPrefab.rigidBod.velocity.y);


        if (flagManager.flag.buttonUpgrader is CannonButtonUpgrader)
        {
            CannonButtonUpgrader cannonUpgrader = ((CannonButtonUpgrader)flagManager.flag.buttonUpgrader);

            cannonUpgrader.PlayFireAnimation(timeTillAnimationEnd);
        }
    }

    public bool CanFire()
    {
        return true;
    }

    // Update is called once per frame
    void Update()
    {
        float flagPos = flagManager.flag.transform.position.x;

        float transPos = transform.position.x;

        float dif = flagPos - transPos;




        transform.SetLocalZRot(launchAngle);


        // Inside the dead zone flippingLeft keeps its previous value, so the cannon doesn't flip
        // back and forth near its mirror point.
        if (Mathf.Abs(flagPos - cannonMirrorPoint.transform.position.x) > distFromRotCenter)
        {
            //if flag is left of cannon
            flippingLeft = dif < 0;
        }




        float targetedRot = flippingLeft ? 0 : -180f;


        // Turns at most 420 degrees per second, so a full 180-degree flip takes about 0.43 s.
        standRot.y = Mathf.MoveTowards(standRot.y, targetedRot, Time.deltaTime * 420);

        cannonMirrorPoint.localEulerAngles = standRot;


        // Picks one of two tiny z offsets depending on whether the mirror's reported y angle is
        // past 90.
        transform.SetLocalZ(cannonMirrorPoint.localEulerAngles.y > 90f ? .0001f : -.0001f);
    }

    private bool flippingLeft;
}
