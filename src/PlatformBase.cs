using UnityEngine;

/// <summary>
/// Ground segment whose sprite is tiled to its width and whose collider is resized to match
/// whenever the manager lays the row out.
/// </summary>
public class PlatformBase : PlatformAbstract
{
    [HideInInspector]
    public BoxCollider2D boxColl;
    [HideInInspector]
    public SpriteRenderer spriteRend;

    private bool intialized = false;

    public PlatformBase() { }
    public virtual void Awake()
    {
    }
    public virtual void Start()
    {
        TryIntialise();
        spriteRend.color = Color.white;
        gameObject.AddComponent<SpriteDayColoring>();
    }

    /// <summary>
    /// Guards one-time setup so that Start and UpdatePlatform can both call it in any order without
    /// fetching components twice.
    /// </summary>
    public virtual void TryIntialise()
    {
        if(intialized == false)
        {
            intialized = true;
            Intialise();
        }
    }
    public virtual void Intialise()
    {
        boxColl = GetComponent<BoxCollider2D>();
        spriteRend = GetComponent<SpriteRenderer>();
        spriteRend.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPlatformBaseSprite();
        spriteRend.drawMode = SpriteDrawMode.Tiled;
    }

    public override void UpdatePlatform(float xPos, PlatformAbstract leftNeighbour, PlatformAbstract rightNeighbour)
    {
        TryIntialise();
        base.UpdatePlatform(xPos, leftNeighbour, rightNeighbour);
        UpdateSize();
        UpdatePosition();
    }
    public override void UpdatePosition()
    {
        base.UpdatePosition();

        // Shifts by the pivot so the left edge sits at intendedXPos; with width 4 and pivot x 0.5
        // the transform lands at intendedXPos + 2.
        float  x = intendedXPos + width * spriteRend.sprite.NormalizedPivot().x;
        transform.SetLocalXY( new Vector2(x, 0));
    }

    /// <summary>
    /// Tiled draw mode is needed for this size change to repeat the sprite instead of stretching
    /// it.
    /// </summary>
    public override void UpdateSize()
    {
        base.UpdateSize();
        spriteRend.size = new Vector2(width, spriteRend.size.y);
        Rect worldRect = LocalRect();
        boxColl.size = worldRect.size;
        boxColl.offset = worldRect.center;
    }

    /// <summary>
    /// Rectangle in local space, centred on the sprite regardless of its pivot; a pivot of 0 gives
    /// a centre of +width/2.
    /// </summary>
    public virtual Rect LocalRect()
    {
        Vector2 normalizedPivot = spriteRend.sprite.NormalizedPivot();
        Vector2 Size =new Vector2(width, spriteRend.size.y);
        Vector2 localCenter = new Vector2((.5f - normalizedPivot.x) * width, (.5f - normalizedPivot.y) * spriteRend.size.y);

        Rect worldRect = new Rect(localCenter - Size / 2, new Vector2(width, spriteRend.size.y));
        return worldRect;
    }
}
