/*
 * Drops a speech bubble from high above to where it was placed, lets its text type out, then pulls
 * it back up. Start takes the placed position as the target and y 35 as the start, then waits for
 * camera visibility or starts at once. Update moves normalizedTime toward 1 before retractTime and
 * toward 0 after, placing the bubble along dropCurve.
 */
using UnityEngine;

public class BubbleCall : MonoBehaviour
{
    [HideInInspector]
    public Vector3 startPos, targetPos;

    [HideInInspector]
    public float normalizedTime;

    public AnimationCurve dropCurve;

    [HideInInspector]
    public TextTyper textTyper;

    [HideInInspector]
    public float retractTime;

    public bool inPositionAtStart;

    public GameObject followTarget;

    private Vector3 startDeltaFromFollowTarget, targetDeltaFromFollowTarget;

    public float animationTime = 1.2f;

    [HeaderAttribute("If < 0, than will never auto pull back")]
    public float timeBeforePullBack = 4f;

    [HideInInspector]
    public bool onlyTriggerOnceVisibleByCamera = true;

    void Awake()
    {
        onlyTriggerOnceVisibleByCamera = true;
        textTyper = GetComponentInChildren<TextTyper>();
    }

	// Use this for initialization
	void Start ()
    {
        // A negative delay becomes 1e8 seconds, which in practice means no automatic retract.
        if (timeBeforePullBack < 0)
            timeBeforePullBack = 1e8f;

        // Random z jitter of up to 0.1 either way.
        transform.position += new Vector3(0f, 0f, Random.Range(-0.1f, 0.1f));

        textTyper.enabled = false;

        // A bubble already in place skips typing: its TextTyper is removed and the retract
        // countdown starts now.
        if (inPositionAtStart)
        {
            Destroy(textTyper);

            retractTime = Time.time + timeBeforePullBack;
        }
        normalizedTime = inPositionAtStart ? 1f : 0f; 


        targetPos = transform.position;
        transform.SetY(35);
        startPos = transform.position;


        if(onlyTriggerOnceVisibleByCamera)
        {
            var eventOnVisibleByCamera = gameObject.AddComponent<EventOnVisibleByCamera>();
            eventOnVisibleByCamera.onEnter.AddListener(Triggered);
            eventOnVisibleByCamera.bound = GetComponentInChildren<SpriteRenderer>().GetBound1D();
            eventOnVisibleByCamera.encapsualte = true;
            if(!inPositionAtStart)
            {
                this.enabled = false;
            }
        }
        else
        {
            this.enabled = false;
            Triggered();
        }

        if(followTarget)
        {
            var followTargetPos = followTarget.transform.position;
            startDeltaFromFollowTarget = startPos - followTargetPos;
            targetDeltaFromFollowTarget = targetPos - followTargetPos;
        }
    }

    void Triggered()
    {
        // Only the first trigger counts; an already enabled bubble, such as one in place at start,
        // keeps its retract time.
        if(!this.enabled)
        {
            this.enabled = true;
            retractTime = Time.time + textTyper.length + timeBeforePullBack;
        }
    }

    void Update()
    {
        // With animationTime 1.2 a full drop takes 1.2 s, and text starts typing at the halfway
        // point, 0.6 s in.
        normalizedTime = Mathf.Clamp01(normalizedTime + ((retractTime <= Time.time ? -Time.deltaTime: Time.deltaTime ) / animationTime));

        if(textTyper && normalizedTime > .5f)
        {
            textTyper.enabled = true;
        }

        // Offsets from followTarget taken in Start move both ends along with it.
        if (followTarget)
        {
            var followTargetPos = followTarget.transform.position;

            startPos = followTargetPos + startDeltaFromFollowTarget;
            targetPos = followTargetPos + targetDeltaFromFollowTarget;
        }

        // Unclamped, so a curve overshooting 0..1 can swing past the target.
        transform.position = Vector3.LerpUnclamped(startPos, targetPos, dropCurve.Evaluate(normalizedTime));
    }

    public void ReleaseNow()
    {
        retractTime = Time.time;
    }
}
