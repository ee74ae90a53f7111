/*
 * Orbits a ring of candy sprites around a point offset from the object, and fades the ring in and
 * out. Awake builds a holder child containing numberOfCandies sprite children. Each Update mirrors
 * the offset's x to match the sprite's flipX, then places the holder at offset plus currentOffset.
 * It also moves normalizedVisibility toward 0 or 1 depending on hide, and while the ring is
 * visible it places each candy on a circle whose radius is scaled by that visibility. SetBottom
 * and Reset let other code shift the ring vertically or collapse it.
 */
using UnityEngine;

public class GiantSurroundCandy : MonoBehaviour
{
    public int numberOfCandies=15;
    public float timePerRotation = 4;
    public float candyRadius = 8;
    
    public Sprite[] candySprites;
    public Vector2 offset = new Vector2(0, 8);
    public Vector2 currentOffset = new Vector2(0, 0);



    GameObject candyHolder;

    [HideInInspector]
    public SpriteRenderer[] candyRends;
    [HideInInspector]
    public TrailTracker[] candyTrails;


    SpriteRenderer spriteRend;

    public bool _hide;
    /// <summary>
    /// Setting hide while the ring is almost invisible rerolls the sprites, so each new appearance
    /// shows fresh candy.
    /// </summary>
    public bool hide
    {
        get
        {
            return _hide;
        }
        set
        {
            _hide = value;

            if (normalizedVisibility < 0.01f)
                RandomCandy();
        }
    }   
    [HideInInspector]
    public float normalizedVisibility;
    [HideInInspector]
    public bool rotate = true;
    private void Awake()
    {
        candyHolder = new GameObject("candyHolder");
        candyHolder.transform.SetParent(transform);
        candyHolder.transform.localPosition = offset;
        currentOffset = Vector2.zero;

        rotate = true;

        spriteRend = GetComponent<SpriteRenderer>();


        // Random.Range indexing requires candySprites to be non-empty. Each candy gets a
        // TrailTracker that starts disabled.
        candyRends = new SpriteRenderer[numberOfCandies];
        candyTrails = new TrailTracker[numberOfCandies];
        for (int i = 0; i < numberOfCandies; i++)
        {
            candyRends[i] = new GameObject("Candy").AddComponent<SpriteRenderer>();
            candyTrails[i] = candyRends[i].gameObject.AddComponent<TrailTracker>();
            candyTrails[i].enabled = false;
            candyRends[i].sprite = candySprites[Random.Range(0, candySprites.Length)];
            candyRends[i].transform.SetParent(candyHolder.transform);
            candyRends[i].transform.localPosition = new Vector3(0, 0, .01f);
        }
        normalizedVisibility = 0;
        candyHolder.transform.SetZ(-1);
    }

    void OnDestroy()
    {
        if (Application.isPlaying && candyHolder)
            Destroy(candyHolder);
    }

    void RandomCandy()
    {
        candyHolder.transform.SetZ(-1);
        for (int i = 0; i < numberOfCandies; i++)
        {
            candyRends[i].sprite = candySprites[Random.Range(0, candySprites.Length)];
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (spriteRend.flipX)
        {
            offset.x = -Mathf.Abs(offset.x);
        }
        else
        {
            offset.x = Mathf.Abs(offset.x);
        }
        candyHolder.transform.localPosition = offset + currentOffset;
        // Visibility changes at 2 per second and is clamped to 0..1, so a full fade in or out
        // takes half a second.
        normalizedVisibility = Mathf.Clamp01(normalizedVisibility + (hide? -Time.deltaTime : Time.deltaTime)*2);
        if (normalizedVisibility > 0.01f)
        {
            // While rotate is false, the candies keep their last positions and enabled state.
            if (rotate)
            {
                for (int i = 0; i < candyRends.Length; i++)
                {
                    // With timePerRotation 4 the ring turns 90 degrees per second. With 15
                    // candies, each one sits 24 degrees ahead of the previous.
                    float rotate = ((Time.time * (360 / timePerRotation)) % 360) + ((float)i / (float)candyRends.Length) * 360;
                    // Scaling by visibility makes the ring expand out of its centre as it fades in
                    // and shrink back as it fades out.
                    candyRends[i].transform.SetLocalXY(GameMath.AClockWiseRotate(Vector2.up * candyRadius, rotate) * normalizedVisibility);
                    candyRends[i].enabled = true;
                }
            }
        }
        else
        {
            for (int i = 0; i < candyRends.Length; i++)
            {
                candyRends[i].enabled = false;
            }
        }
    }

    public void SetBottom(float yPos)
    {
        currentOffset.y = yPos;
    }
    /// <summary>
    /// Collapses the ring at once and drops the vertical shift, but leaves the hide flag unchanged.
    /// </summary>
    public void Reset()
    {
        normalizedVisibility = 0;
        SetBottom(0);
    }
}
