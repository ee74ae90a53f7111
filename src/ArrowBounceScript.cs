/*
 * Offsets the object's local X and Y from a captured base position, sampling two animation curves
 * over scaled time since a start point. By default the start point and base position are captured
 * in OnEnable; when useEnable is off they are captured once in Start. Cinematic1 resets both,
 * along with speed and scale. PosAtTime turns a curve sample into an offset, scaled by lossyScale
 * and rotated by the transform when local is set, and the gizmo draws the unit X and Y axes the
 * same way.
 */
using UnityEngine;

public class ArrowBounceScript : MonoBehaviour
{
    public AnimationCurve xCurve;
    public AnimationCurve yCurve;
    public float speed=1;
    public float startTime;

    public float localPosMulti=1;
    public bool local;
    [HideInInspector]
    public Vector3 originalLocalPos;

    float enableTime;
    public bool useEnable=true;

    public Vector2 PosAtTime(float time)
    {
        Vector2 pos = new Vector2(xCurve.Evaluate(time), yCurve.Evaluate(time))*localPosMulti;
        if(local)
        {
            pos.Scale(transform.lossyScale);
            pos = transform.TransformDirection(pos);
        }

        return pos;
    }

    void OnEnable()
    {
        if(useEnable)
        {
            // startTime works as a lead-in: time in Update begins at -startTime*speed, so with
            // startTime 0.5 and speed 1 the curves are sampled from -0.5 and reach 0 half a second
            // later.
            enableTime=startTime+Time.time;
           originalLocalPos=transform.localPosition;
        }
    }
// Start is called before the first frame update
    void Start()
    {
        if(!useEnable)
        {
            enableTime=startTime+Time.time;
            originalLocalPos=transform.localPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
        float time = (Time.time-enableTime)*speed;

        Vector2 pos=PosAtTime(time);

        
        // The offset is added to the captured base each frame rather than to the current position,
        // so it never accumulates.
        transform.SetLocalXY(originalLocalPos+(Vector3)pos);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color=Color.green;
        Vector2 pos = new Vector2(0, 1)*localPosMulti;
        if(local)
        {
            pos.Scale(transform.lossyScale);
            pos = transform.TransformDirection(pos);
        }
        Gizmos.DrawLine(transform.position, transform.position + (Vector3)pos);
        Gizmos.DrawWireSphere(transform.position + (Vector3)pos, 0.1f);
        pos = new Vector2(1, 0)*localPosMulti;
        if(local)
        {
            pos.Scale(transform.lossyScale);
            pos = transform.TransformDirection(pos);
        }
        Gizmos.DrawLine(transform.position, transform.position + (Vector3)pos);
        Gizmos.DrawWireSphere(transform.position + (Vector3)pos, 0.1f);
    }

    public void Cinematic1()
    {
        speed=2;
        // A negative multiplier mirrors both curves and here doubles their amplitude, while speed
        // 2 plays them twice as fast from the current position.
        localPosMulti=-2;
        startTime=0;
        enableTime=startTime+Time.time;
        originalLocalPos=transform.localPosition;
    }

}
