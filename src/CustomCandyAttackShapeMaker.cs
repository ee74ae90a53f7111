/*
 * Builds a picture out of giant sweets. Every pixel of shapeBitMap whose red channel exceeds 0.5
 * gets a sweet, which flies from the carrier's origin to a matching grid point. When stayActiveFor
 * runs out, or on demand, all sweets are handed to physics and scatter. The sweets hang under a
 * child carrier object, and each runs a CandyFollower that swaps its per-frame behaviour between
 * seeking and dispersing. Reset sends them back to startOffset to seek again for ten seconds, and
 * keys 1 and 2 trigger Reset and dispersal by hand.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CustomCandyAttackShapeMaker : MonoBehaviour
{
    public partial class CandyFollower : MonoBehaviour
    {
        const float maxAcl = 10;
        public float personalMaxAcl;
        public Vector2 personalTargetLocalPos;
        Vector2 vel;

        /// <summary>
        /// Holds the current per-frame behaviour; StartSeeking and StartDisspersing swap it.
        /// </summary>
        UnityEngine.Events.UnityAction updateFunc;
        Rigidbody2D rigidBod;

        // Use this for initialization
        void Awake()
        {
            updateFunc = new UnityEngine.Events.UnityAction(StartSeeking);
            rigidBod = GetComponent<Rigidbody2D>();
        }

        // Update is called once per frame
        void Update()
        {
            updateFunc.Invoke();
        }



        public void StartSeeking()
        {
            // Physics is off while seeking, so only TargetSeek moves the sweet.
            rigidBod.simulated = false;
            updateFunc = new UnityEngine.Events.UnityAction(TargetSeek);
            vel = UnityEngine.Random.insideUnitCircle * 2;
            personalMaxAcl = maxAcl;
        }

        public void TargetSeek()
        {
            Vector2 toTarget = personalTargetLocalPos - (Vector2)transform.localPosition;

            // This is mild drag: at 60 frames per second the velocity keeps about 99.9 percent
            // each frame.
            vel *= 1 - Time.deltaTime / 15f;

            // The sweet steers toward a velocity three times its remaining offset, changing by at
            // most personalMaxAcl per second. Within 0.5 units of the target the cap rises from 10
            // to 13, so it settles faster.
            vel = Vector2.MoveTowards(vel, toTarget * 3, Time.deltaTime * personalMaxAcl);

            transform.localPosition += (Vector3)vel * Time.deltaTime;
            if(toTarget.magnitude < 0.5)
            personalMaxAcl = 13;
        }

        public void StartDisspersing()
        {
            rigidBod.simulated = true;
            vel = GameMath.AClockWiseRotate(Vector2.up, UnityEngine.Random.Range(-40, 40)) * maxAcl;
            updateFunc = new UnityEngine.Events.UnityAction(Disspersing);
            rigidBod.velocity = vel;
            rigidBod.angularVelocity = UnityEngine.Random.Range(-120, 120);
        }

        public void Disspersing()
        {

        }
    }

    CandyFollower[] candyFollowers;

    public Sprite shapeBitMap;

    [HideInInspector]
    public Transform candyCarrier;

    public Sprite[] candySprites;

    /// <summary>
    /// This field is static, so all instances share it. Start overwrites both components with
    /// distanceBetweenCandies before placing any sweets.
    /// </summary>
    static Vector2 candyDimensions = new Vector2(12, 12) / 20f;

    float stayActiveFor;

    public Vector2 startOffset = new Vector2(0, -7);
    public Vector2 absoluteOffset = new Vector2(0, 3);
    public float distanceBetweenCandies = 0.75f;

    public CandyFollower GetCandyFollower(int x, int y)
    {
        GameObject candyObj = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetRandomGiantSweet();
        candyObj.transform.SetParent(candyCarrier);
        candyObj.transform.SetLocalXY(new Vector2(0, 0));
        CandyFollower candy= candyObj.AddComponent<CandyFollower>();
        // Example: pixel column 10 of a 16-wide bitmap at row 3 with spacing 0.75 gives (2,3),
        // scaled to (1.5,2.25). Adding absoluteOffset (0,3) yields (1.5,5.25).
        candy.personalTargetLocalPos = new Vector2(x, y); candy.personalTargetLocalPos.Scale(candyDimensions);
        candy.personalTargetLocalPos += absoluteOffset;
        candy.StartSeeking();
        return candy;
    }

    // Use this for initialization
    void Start()
    {
        candyDimensions.x = distanceBetweenCandies;
        candyDimensions.y = distanceBetweenCandies;

        List<CandyFollower> candyFollowerList = new List<CandyFollower>();

        candyCarrier = new GameObject("AttackCandyCarrier").transform;
        candyCarrier.SetParent(transform);
        candyCarrier.transform.localPosition = new Vector3(0, 0, 1f / 100f);

        Color[] colors = shapeBitMap.texture.GetPixels();
        int width = shapeBitMap.texture.width;
        int height = shapeBitMap.texture.height;

        for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++)
                if (colors[x + y * width].r > 0.5f)
                    candyFollowerList.Add(GetCandyFollower(x - width / 2, y));

        candyFollowers = candyFollowerList.ToArray();
    }

    // Update is called once per frame
    void Update()
    {
        // stayActiveFor starts at zero, so unless Reset runs first, the shape disperses on the
        // second Update.
        if (stayActiveFor < 0)
        {
            Desperse();
            enabled = false;
        }

        stayActiveFor -= Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Reset();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Desperse();
        }
    }

    void OnDestroy()
    {
        if (Application.isPlaying)
            if (candyCarrier)
                Destroy(candyCarrier.gameObject);
    }
    
    public void Reset()
    {
        for (int i = 0; i < candyFollowers.Length; i++)
        {
            candyFollowers[i].transform.localPosition = startOffset;
            candyFollowers[i].StartSeeking();
        }
        enabled = true;
        candyCarrier.gameObject.SetActive(true);
        stayActiveFor = 10;
    }

    public void Desperse()
    {
        for (int i = 0; i < candyFollowers.Length; i++)
        {
            candyFollowers[i].StartDisspersing();
        }
    }
}
