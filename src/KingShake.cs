/*
 * Keeps a kinematic, gravity-free body wobbling about z each time Eaten is called, with the wobble
 * dying down over time. Release hands the body to physics with a set spin and velocity.
 */
using UnityEngine;

public partial class KingShake : MonoBehaviour
{
    [SerializeField] public float shakeAngle = 5.0f;
    [SerializeField] public float shakeDropOff = 5.0f;
    [SerializeField] public float timeBetweenShakes = 0.5f;
    [SerializeField] public float oscillationSpeed = 0.15f;
    [SerializeField] public float releaseTorque;
    [SerializeField] public Vector2 releaseVel;

    [HideInInspector] public Rigidbody2D rigidBod;

    [HideInInspector] public float currentShakeAngle;
    [HideInInspector] public float timeForNextShake;

    private void Awake()
    {
        rigidBod = GetComponent<Rigidbody2D>();
        rigidBod.isKinematic = true;
        rigidBod.gravityScale = 0.0f;
    }

    private void FixedUpdate()
    {
        // The shake amplitude drops linearly; 5 degrees at 5 per second settles within one second.
        currentShakeAngle = currentShakeAngle - shakeDropOff * Time.deltaTime;
        if (currentShakeAngle < 0)
        {
            currentShakeAngle = 0.0f;
        }

        // A sawtooth from 0 to 1 that repeats every oscillationSpeed seconds, so the angle sweeps
        // from minus to plus amplitude and then snaps back.
        float oscPercentage = ((Time.fixedTime % oscillationSpeed) / oscillationSpeed);

            
        // Rotation is only driven while kinematic; after Release, physics owns it.
        if(rigidBod.isKinematic)
            transform.eulerAngles = new Vector3(0.0f, 0.0f,
            Mathf.Lerp(-currentShakeAngle, currentShakeAngle, oscPercentage));
    }


    public void Eaten()
    {
        // Calls within timeBetweenShakes of the last accepted one are ignored.
        if (timeForNextShake > Time.fixedTime)
        {
            //too soon to shake again
            return;
        }

        timeForNextShake = Time.fixedTime + timeBetweenShakes;
        currentShakeAngle = shakeAngle;
    }

    public void Release()
    {
        rigidBod.isKinematic = false;
        rigidBod.angularVelocity = releaseTorque;
        rigidBod.velocity = releaseVel;
    }
}
