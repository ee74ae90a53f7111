/*
 * Pushes objects tagged "Rabbit" along the fan's up axis while they stay inside a trigger box
 * stretched to fanRange. The push strength is the powerDropOff curve at the rabbit's normalized
 * distance, times currentPower. Start sizes the collider and creates two particle meshes as
 * children. Update derives the blade animation speed from currentPower and scrolls both meshes to
 * match. SetFanState switches power between pushPower and zero, and GetVisualCopy clones the
 * parent as a collider-free, fan-free visual.
 */
using Game.Animation;
using UnityEngine;

public class Fan : MultiplayerCopyable
{
    public AnimationCurve powerDropOff;
    public float fanRange = 6;
    public float pushPower = 15;
    BoxCollider2D boxColl;
    SpriteRenderer fanRend;
    LoopedAnimation loopedAnim;
    float width;
    [HideInInspector] public MeshOffsetOverTime particles;
    [HideInInspector] public MeshOffsetOverTime particles2;
    [HideInInspector] public StructureRotator structureRotator;
    float currentPower;
    public const float rpmPerPower = 0.05f;
    public const float fanParticleSpeedPerRpm= 0.5f;
    /// <summary>
    /// Shared by every fan: a turn-on sound plays only after this time, so fans switching on
    /// together produce it at most once per 0.5 s.
    /// </summary>
    public static float timeForNextEnabledSoundAllowed;

    void Awake()
    {
        // Each fan's Awake pushes the shared window 0.2 s ahead, which mutes turn-on sounds right
        // after fans are created.
        timeForNextEnabledSoundAllowed = Time.time + 0.2f;
    }

    public override void Start()
    {
        base.Start();
        UpdateCollSize();
        fanRend = GetComponentInChildren<SpriteRenderer>();
        loopedAnim = GetComponentInChildren<LoopedAnimation>();
        var switcher = GetComponentInParent<ElectricInputBooleanAction>();
        currentPower = pushPower;

        particles = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetFanParticles().GetComponent<MeshOffsetOverTime>();
        particles2 = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetFanParticles().GetComponent<MeshOffsetOverTime>();
        particles.transform.SetParent(transform);
        particles2.transform.SetParent(transform);
        // After setup, any Rigidbody2D on the fan itself is removed, so pushing relies on the
        // trigger callbacks alone.
        Destroy(GetComponent<Rigidbody2D>());
    }

    /// <summary>
    /// Sets the box to fanRange tall and raises its offset by half that, so it reaches from the fan
    /// up to fanRange; range 6 gives size.y 6 and offset.y 3. Also caches the box width for the
    /// particles.
    /// </summary>
    void UpdateCollSize()
    {
        if (!boxColl)
        {
            boxColl = GetComponent<BoxCollider2D>();
        }
        width = boxColl.size.x;
        boxColl.size = new Vector2(boxColl.size.x, fanRange);
        boxColl.offset = new Vector2(boxColl.offset.x, fanRange / 2f);
    }

    void OnDrawGizmosSelected()
    {
        UpdateCollSize();
    }

    void Update()
    {
        loopedAnim.speedMulti = rpmPerPower * currentPower;

        particles.transform.localScale = new Vector3(width, fanRange, 1);
        particles.transform.localPosition = new Vector3(0, fanRange / 2 + 0.25f, 0.01f);
        particles.transform.localEulerAngles = Vector3.zero;
        particles.offsetPerSecond.y = loopedAnim.speedMulti * -fanParticleSpeedPerRpm;

        particles2.transform.localScale = new Vector3(width, fanRange, 1);
        particles2.transform.localPosition = new Vector3(0, fanRange / 2, 0.01f);
        particles2.transform.localEulerAngles = Vector3.zero;
        // The second layer scrolls at 99% of the first (-0.375 against about -0.371 per second at
        // power 15) and sits 0.25 lower, so the two layers drift apart.
        particles2.offsetPerSecond.y = loopedAnim.speedMulti * -fanParticleSpeedPerRpm * 0.99f;
    }

    public void SetFanState(bool fanOn)
    {
        currentPower = fanOn ? pushPower : 0;
        if (particles2 && particles)
        {
            particles.gameObject.SetActive(fanOn);
            particles2.gameObject.SetActive(fanOn);
        }
        if (fanOn && Time.time > timeForNextEnabledSoundAllowed)
        {
            timeForNextEnabledSoundAllowed = Time.time + 0.5f;
            Game.Audio.OtherSFX.PlayFanTurnedOn(transform.position.x);
        }
    }

    public override bool ShouldBeCopied()
    {
        return !structureRotator || !structureRotator.isActiveAndEnabled;
    }

    public override GameObject GetVisualCopy()
    {
        // The fan and its child particles are switched off before cloning so that the clone's
        // copies start disabled; they are switched back on once the clone exists.
        enabled = false;
        particles.gameObject.SetActive(false);
        particles2.gameObject.SetActive(false);

        var go = Instantiate(transform.parent.gameObject);
        go.transform.position = transform.parent.position;
        go.transform.rotation = transform.parent.rotation;
        var colls = go.GetComponentsInChildren<Collider2D>(true);
        for (int i = 0; i < colls.Length; i++)
        {
            Destroy(colls[i]);
        }
        Destroy(go.GetComponentInChildren<Fan>());

        enabled = true;
        particles.gameObject.SetActive(true);
        particles2.gameObject.SetActive(true);
        return go;
    }

    void OnTriggerStay2D( Collider2D coll )
    {
        if (coll.CompareTag("Rabbit"))
        {
            var vToObj = coll.transform.position - transform.position;
            // The dot product is the rabbit's distance along the fan's up axis, divided by
            // fanRange so the curve input is 1 at the far end. A rabbit 3 units up with range 6
            // reads the curve at 0.5.
            var pushPow = powerDropOff.Evaluate(Vector3.Dot(transform.up, vToObj) / fanRange) * currentPower;
            coll.attachedRigidbody.velocity += (Vector2)transform.up * pushPow * Time.deltaTime;
        }
    }
}
