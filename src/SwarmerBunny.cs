/*
 * Animates a bunny hopping around its parent's origin. Start picks a random bunny race's sprite
 * row, places the bunny within 3 units of the parent and begins the first jump. Each jump lerps
 * local XY from start to end over jumpLength seconds while stepping through the sprites, then
 * rests on frame 0 until timeOfNextJump. A jump that would carry a bunny already beyond
 * maxDistance further outward is reversed, pulling it back toward the centre.
 */
using UnityEngine;

public partial class SwarmerBunny : MonoBehaviour
{

    [HideInInspector] public MapVillage mapVillage;

    [HideInInspector] public SpriteRenderer spriteRend;
    [HideInInspector] public Sprite[] sprites;
    [HideInInspector] public float timeOfNextJump;
    [HideInInspector] public float jumpStartTime;
    [HideInInspector] public Vector2 jumpStartPos, jumpEndPos;
    public float jumpDistance = 2;
    public float jumpLength = 1f;
    public float timeBetweenJumps = 5;
    public float randomJumpTimeVariation = 2;
    public float maxDistance = 5f;

    void Start()
    {
        spriteRend = GetComponentInChildren<SpriteRenderer>();
        Game.AI.SpriteManager.Intialize();
        BunnyManager.Intialise();
        // Uses row 2 of the shared sprite table, with the column chosen by the random race.
        sprites = Game.AI.SpriteManager.sprites[2, (int)BunnyManager.GetRandomRace()];
        mapVillage = GetComponentInParent<MapVillage>();
        transform.SetLocalXY(Random.insideUnitCircle * 3f);
        Jump();
    }

    void Update()
    {
        if(Time.time > timeOfNextJump)
        {
            Jump();
        }
        else
        {
            // Normalised jump progress. For example, with jumpLength 1 and 0.5 seconds since the
            // jump began, time is 0.5, which with 8 sprites shows frame 4.
            float time = (Time.time - jumpStartTime) / jumpLength;
            if(time >= 1)
            {
                spriteRend.sprite = sprites[0];
            }
            else
            {
                spriteRend.sprite = sprites[(int)(time * sprites.Length)];
                transform.SetLocalXY(Vector2.Lerp(jumpStartPos, jumpEndPos, time));
            }
        }
    }

    public void Jump()
    {
        jumpStartTime = Time.time;
        jumpStartPos = transform.localPosition;
        Vector2 offset = Random.insideUnitCircle * jumpDistance;
        // A positive dot product means the offset points away from the origin, so it is negated to
        // send the bunny inward.
        if (jumpStartPos.magnitude > maxDistance && Vector2.Dot(offset, jumpStartPos) > 0)
        {
            offset *= -1;
        }
        jumpEndPos = jumpStartPos + offset;

        // flipX is set for rightward jumps and cleared otherwise.
        spriteRend.flipX = (jumpEndPos.x - jumpStartPos.x > 0);

        // With the defaults, the next jump comes 1 second plus anything from -2 to 2 seconds after
        // this one. For example, 1 + (-1.5) gives 0.5 seconds, which cuts the current hop short,
        // and a negative total jumps again on the next frame.
        timeOfNextJump = jumpStartTime + jumpLength + Random.Range(-randomJumpTimeVariation, randomJumpTimeVariation);
    }
}
