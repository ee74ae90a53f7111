/*
 * Raises the rigidbody's mass when a jump starts, then eases it back down to the mass read in
 * Awake over 0.8 seconds. The peak is six times the base mass, or a custom value. The component is
 * enabled only while that decay runs, so FixedUpdate does no work between jumps.
 */
using UnityEngine;

public class BunnyMassManager : MonoBehaviour 
{
    public const float maxJumpMassMulti = 6f;
    public const float massDispationTime = 0.8f;

    private float jumpStart;
    private float jumpEnd;

    private float minJumpMass = 1f;
    private float maxJumpMass = 1f * maxJumpMassMulti;

    private Rigidbody2D rigidBod;

    void Awake( )   
    {
        rigidBod = GetComponent<Rigidbody2D>();
        minJumpMass = rigidBod.mass;
        maxJumpMass = minJumpMass * maxJumpMassMulti;
    }

    void Start()
    {
        // Stays disabled until a jump. The start time of -100 puts any leftover window long in the
        // past.
        enabled = false;
        jumpStart = -100f;
        jumpEnd = jumpStart + massDispationTime;

    }

    void OnBornAwake()
    {
        rigidBod.mass = minJumpMass;
    }

    void FixedUpdate()
    {
        float time = Time.fixedTime;
        // Maps the time to 0..1 across the jump window, clamps it, and interpolates from the peak
        // down to the base. For example, with base 1 and peak 6, 0.4 s in gives Lerp(6, 1, 0.5) =
        // 3.5.
        float mass = Mathf.Lerp(maxJumpMass,minJumpMass,Mathf.Clamp01(GameMath.Map(time,jumpStart,jumpEnd,0f,1f)));

        rigidBod.mass = mass;
        // Within 0.1 of the base, the mass snaps to the base exactly and the decay stops.
        if(mass - minJumpMass < 0.1f)
        {
            rigidBod.mass = minJumpMass;
            enabled = false;
        }
    }

    public void JumpIntiated()
    {
        jumpStart = Time.fixedTime;
        jumpEnd = Time.fixedTime + massDispationTime;
        maxJumpMass = minJumpMass * maxJumpMassMulti;
        rigidBod.mass = maxJumpMass;
        enabled = true;
    }

    public void CustomWeightJumpIntiated(float customMass)
    {
        jumpStart = Time.fixedTime;
        jumpEnd = Time.fixedTime + massDispationTime;
        // The custom peak replaces maxJumpMass until the next JumpIntiated sets it back to six
        // times the base.
        maxJumpMass = customMass;
        rigidBod.mass = maxJumpMass;
        enabled = true;
    }
}
