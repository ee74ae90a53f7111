/*
 * Builds a picture out of candy sprites and animates it: Start reads the bitmap and creates one
 * child object with a CandyFollower for every pixel whose red channel is above 0.5, all under a
 * shared carrier transform. Each follower steers its own velocity toward a fixed target position
 * in the carrier's local space, and Desperse switches them all to a ballistic launch with gravity.
 * The shape maker's Update hides the carrier once stayActiveFor runs out, and Reset (key 1) moves
 * every candy back to startOffset and shows the carrier for another 10 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


// Creates a shape or bitmap it works like this.
// creates a spring for every part in the bitmap(bitmashp solid part = > creat spring)
// It makes the sprite move towards the desired location then transitions to a spring like behaviour.
// This allows us to both have a visual jazz and also physical hit reaction.
// Minimal forces will be added to the visual component to make chaos.

public partial class CandyAttackShapeMaker : MonoBehaviour
{
    CandyFollower[] candyFollowers;
    public Sprite shapeBitMap;
    [HideInInspector]
    public Transform candyCarrier;
    public Sprite[] candySprites;

    // Use this for initialization
    void Start()
    {
        List<CandyFollower> followers = new List<CandyFollower>();
        candyCarrier = new GameObject("AttackCandyCarrier").transform;
        candyCarrier.SetParent(transform);
        candyCarrier.transform.localPosition = new Vector3(0, 0, 0.01f);

        Color[] colors = shapeBitMap.texture.GetPixels();

        int bitmapWidth = shapeBitMap.texture.width;
        int bitmapHeight = shapeBitMap.texture.height;


        for (int x = 0; x < bitmapWidth; x++)
        {
            for (int y = 0; y < bitmapHeight; y++)
            {
                // GetPixels returns rows from the bottom up, so pixel (x, y) sits at x + y *
                // width; with width 16, pixel (3, 2) is entry 35.
                if (colors[x + y * bitmapWidth].r > 0.5f)
                {
                    // Columns are shifted by half the width with integer division, so a 16 wide
                    // bitmap spans -8..7; pixel (3, 2) gets target (-5, 2) * 0.75 + (0, 3) =
                    // (-3.75, 4.5).
                    followers.Add(GetCandyFollower(x - bitmapWidth / 2, y));
                }
            }
        }

        candyFollowers = followers.ToArray();
    }
    float stayActiveFor = 0;
    /// <summary>
    /// 12/16 gives 0.75 units between neighbouring candies on both axes.
    /// </summary>
    public static Vector2 candyDimensions = new Vector2(12, 12) / 16;
    public Vector2 startOffset = new Vector2(0, -7);
    public Vector2 absoluteOffset = new Vector2(0, 3);
    // Update is called once per frame

    private void Update()
    {
        // Since stayActiveFor starts at 0, it drops below zero on the first frame and the carrier
        // is hidden on the next one, until Reset is called.
        if (stayActiveFor < 0)
        {
            enabled = false;
            candyCarrier.gameObject.SetActive(false);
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
        if (Application.isPlaying && candyCarrier)
        {
            Destroy(candyCarrier.gameObject);
        }
    }

    public void Reset()
    {
        for (int i = 0; i < candyFollowers.Length; i++)
        {
            // Candies restart from startOffset, below the shape, and fly up into place.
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

    public CandyFollower GetCandyFollower(int x, int y)
    {
        GameObject newObj = new GameObject(x + ", " + y);
        newObj.transform.SetParent(candyCarrier);

        SpriteRenderer spRenderer = newObj.AddComponent<SpriteRenderer>();
        spRenderer.sprite = candySprites[Random.Range(0, candySprites.Length)];

        newObj.transform.SetLocalXY(new Vector2(0, 0));

        CandyFollower follower = newObj.AddComponent<CandyFollower>();


        follower.personalTargetLocalPos = new Vector2(x, y);
        follower.personalTargetLocalPos.Scale(candyDimensions);
        follower.personalTargetLocalPos += absoluteOffset;

        follower.StartSeeking();

        return follower;
    }

    public partial class CandyFollower : MonoBehaviour
    {
        private const float maxAcl = 10;
        public float personalMaxAcl;
        public Vector2 personalTargetLocalPos;
        Vector2 vel;
        UnityAction updateFunc;

        private void Awake()
        {
            // Update runs whatever updateFunc holds, so each follower needs StartSeeking or
            // StartDisspersing before its first frame; this default makes that first frame call
            // StartSeeking.
            updateFunc = StartSeeking;
        }

        private void Update()
        {
            updateFunc.Invoke();
        }

        public void StartSeeking()
        {
            updateFunc = TargetSeek;
            vel = UnityEngine.Random.insideUnitCircle * 2;
            personalMaxAcl = maxAcl;
        }

        public void TargetSeek()
        {
            Vector2 vecToTargetPos = personalTargetLocalPos - (Vector2)transform.localPosition;

            // Mild drag of about a fifteenth of the velocity per second.
            vel *= 1 - Time.deltaTime / 15;

            // The desired velocity is three times the remaining offset, and it is approached by at
            // most personalMaxAcl per second; a candy 2 units away aims for 6 units per second.
            vel = Vector2.MoveTowards(vel, vecToTargetPos * 3, Time.deltaTime * personalMaxAcl);

            transform.localPosition += (Vector3)vel * Time.deltaTime;

            // Within half a unit, acceleration rises to 13 and stays there until StartSeeking sets
            // it back to 10.
            if (vecToTargetPos.magnitude < 0.5f)
            {
                personalMaxAcl = 13;
            }
        }

        public void StartDisspersing()
        {
            // Launches at 60 units per second, with up rotated by a random whole number of degrees
            // from -40 to 39.
            vel = GameMath.AClockWiseRotate(Vector2.up, Random.Range(-40, 40)) * 60;
            updateFunc = Disspersing;
        }

        public void Disspersing()
        {
            vel += Physics2D.gravity * Time.deltaTime;
            // Moves in world space, unlike seeking, which works in local space.
            transform.position += (Vector3)vel * Time.deltaTime;
        }
    }
}
