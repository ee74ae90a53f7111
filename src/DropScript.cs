/*
 * A draggable flag button that marks where its unit should go: while held it follows the pointer,
 * and once let go it falls at a fixed speed until it lands. Each instance joins a static list and
 * a shared drop event, which fires when a flag is clicked and when it is released. FixedUpdate
 * switches on dropping: true means falling or resting, false means carried, and Clicked and
 * OnRelease flip it. FlagManager supplies flagManager in its Awake and flagsBaseGround in its
 * Start before dragging works.
 */
using Game.AI.Upgrades;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// This is the base class for all the flags which are located above the buildings that needs to be dragged by the user to drop the unit in it.
/// </summary>
public class DropScript : Button
{
    /// <summary>
    /// UnityEvent with a type argument is abstract, so this concrete subclass is what gets created
    /// with new.
    /// </summary>
    public class DropScriptCarried : UnityEvent<DropScript> { }
    /// <summary>
    /// Extra width in units given to the shadow button's collider beyond the flag's own box
    /// collider.
    /// </summary>
    public const float shadowButtonExtraSize = 2;
    [HideInInspector]
    public ButtonUpgrader buttonUpgrader;
    [HideInInspector]
    public Vector2 extents;

    /// <summary>
    /// Registry of flags that have awakened; destroyed entries are only removed when numberOfFlags
    /// is read.
    /// </summary>
    public static List<DropScript> instances;
    public static UnityEvent<DropScript> dropEvent;
    public static int numberOfFlags
    {
        get
        {
            if (instances == null)
            {
                return 0;
            }
            // Walks backwards so RemoveAt does not shift entries not yet checked; Unity's bool
            // test treats destroyed flags as false.
            for (int i = instances.Count - 1; i >= 0; i--)
            {
                if (!instances[i])
                {
                    instances.RemoveAt(i);
                }
            }
            return instances.Count;
        }
    }
    public static void AddDropEvent(UnityAction<DropScript> actionDrop)
    {
        if (dropEvent == null)
        {
            dropEvent = new DropScriptCarried();
        }
        // Removing first keeps a listener from being registered twice when it is added more than
        // once.
        dropEvent.RemoveListener(actionDrop);
        dropEvent.AddListener(actionDrop);
    }
    public static void RemoveDropEvent(UnityAction<DropScript> actionDrop)
    {
        if (dropEvent == null)
        {
            dropEvent = new DropScriptCarried();
        }
        dropEvent.RemoveListener(actionDrop);
    }
    /// <summary>
    /// Expects dropEvent to exist; Awake, AddDropEvent and RemoveDropEvent each create it when
    /// missing.
    /// </summary>
    public static void CallDropEvent(DropScript dropScript)
    {
        dropEvent.Invoke(dropScript);
    }

    /// <summary>
    /// The position the flag would be dropped at.
    /// e.g if the user is holding the flag it his hand and drags it by 40 then the flag will be moved by 40 but this won't change unless the unit is dropped.
    /// </summary>
    public float clampDraggedPos
    {
        get
        {
            // For example realXPos 12 with clampedDraggedDelta -40 gives 12 + -40 = -28.
            return realXPos + clampedDraggedDelta;
        }
    }

    [HideInInspector]
    public bool dropping = true;

    [HideInInspector]
    public FlagManager flagManager;

    [HideInInspector]
    public GroundSpriteCreator flagsBaseGround;

    [HideInInspector]
    public float thisFlagsZPos = -0.01f;

    /// <summary>
    /// Units fallen per second; with a 0.02 s step each FixedUpdate drops 0.48.
    /// </summary>
    public const float dropSpeed = 24;

    public const float defaultZPos = -0.01f;

    [HideInInspector]
    public float lastTimeClicked = 0;

    /// <summary>
    /// Set in Start to the smaller of 40 and half the camera width; the drag clamp in FixedUpdate
    /// uses maxClampedDraggedDelta.
    /// </summary>
    public static float currentMaxClampedDraggedDelta = 40f;

    public const float maxClampedDraggedDelta = 40f;

    /// <summary>
    /// Running sum of horizontal drag movement, bounded to plus or minus maxClampedDraggedDelta and
    /// reset to 0 by SetPosition.
    /// </summary>
    [HideInInspector]
    public float clampedDraggedDelta = 0;

    [HideInInspector]
    public Rigidbody2D rigidBod;
    [HideInInspector]
    public bool reachedGround;

    [HideInInspector]
    public ShadowButton shadowButton;

    [HideInInspector]
    public BoxCollider2D boxColl;

    [HideInInspector]
    public UnityEvent whileCarry;

    [HideInInspector]
    public SpriteRenderer spriteRend;

    [SerializeField]
    public bool ignoreLandableAreas = false;

    [HideInInspector]
    public RangeHighlight rangeHighlight;

    /// <summary>
    /// The x FixedUpdate last gave the flag; clampDraggedPos and the drag delta are measured from
    /// it.
    /// </summary>
    public float realXPos;

    /// <summary>
    /// Values at or below zero leave the spawn height alone; the default is far below zero, so the
    /// override is off.
    /// </summary>
    [SerializeField]
    public float startY = (float)-99999;

    public override void Awake()
    {
        whileCarry = new UnityEvent();
        thisFlagsZPos = defaultZPos;
        if (dropEvent == null)
        {
            dropEvent = new DropScriptCarried();
        }
        if (instances == null)
        {
            instances = new List<DropScript>();
        }
        instances.Add(this);

        // Far in the past so the first click can never count as the second half of a double-click.
        lastTimeClicked = (-5000);
        base.Awake();

        //Additional setup of variables
        rangeHighlight = GetComponentInChildren<RangeHighlight>();
        spriteRend = GetComponent<SpriteRenderer>();
        extents = (Vector2)spriteRend.bounds.extents;

        if (startY > 0)
        {
            var temp = transform.position;
            temp.y = startY;
            transform.position = temp;
        }

        buttonUpgrader = GetComponentInChildren<ButtonUpgrader>();
        clampedDraggedDelta = 0;
        rigidBod = GetComponent<Rigidbody2D>();
        if (!rigidBod)
        {
            rigidBod = gameObject.AddComponent<Rigidbody2D>();
        }
        // Kinematic, so the body moves only through the position writes in FixedUpdate and not by
        // gravity or collisions.
        rigidBod.bodyType = RigidbodyType2D.Kinematic;
        whileCarry = new UnityEvent();
        gameObject.tag = "IL";
    }

    public override void Start()
    {
        base.Start();
        //If the unit is the starting flag(the first flag of the soldier i.e) then it should be dropped at the start.
        if (PlayerScript.gameTime < 0.1f)
        {
            transform.SetY(-3.9223762f);
        }
        if (CameraScript.instance)
        {
            // For example a camera width of 60 gives min(40, 30) = 30.
            currentMaxClampedDraggedDelta = Mathf.Min(maxClampedDraggedDelta, CameraScript.width / 2);
        }
        boxColl = GetComponent<BoxCollider2D>();
        // A child shadow button two units wider than the flag's collider, at local z 2 on the GUI
        // layer, widens the area that grabs the flag; its collider follows intractable like the
        // flag's own.
        shadowButton = new GameObject("shadowButton").AddComponent<ShadowButton>();
        shadowButton.transform.SetParent(transform);
        shadowButton.shadowedButton = this;
        shadowButton.transform.localEulerAngles = Vector3.zero;
        shadowButton.transform.localPosition = new Vector3(0, 0, 2);
        shadowButton.transform.localScale = Vector3.one;
        shadowButton.gameObject.layer = LayerMasks.layerIndexOfGUI;
        var collider = shadowButton.gameObject.AddComponent<BoxCollider2D>();
        shadowButton.collider2D = collider;
        collider.size = boxColl.size + new Vector2(shadowButtonExtraSize, 0);
        collider.offset = boxColl.offset;
        collider.enabled = intractable;
    }

    void FixedUpdate()
    {
        float maxDrop;

        // Lowest y the flag may reach: ground height when ignoring landable areas, else the height
        // of its FlagManager.
        maxDrop = ignoreLandableAreas ? GroundSpriteCreator.groundYPosition : flagManager.transform.position.y;

        if (dropping)
        { //the flag will descend and eventually land on the ground:

            if (reachedGround)
            {
                // Keeps a landed flag pinned at maxDrop even if that height changes.
                if (transform.position.y != maxDrop)
                {
                    transform.SetY(maxDrop);
                }
                realXPos = transform.position.x;
            }
            else
            {
                float toDrop = dropSpeed * Time.deltaTime;
                Vector3 pos = transform.position;
                pos.z = thisFlagsZPos;
                pos.y -= toDrop;

                // Snaps only once the step puts the flag more than two steps below maxDrop; with
                // maxDrop -4 and toDrop 0.48 that is when pos.y is below -4.96.
                if (pos.y < maxDrop - toDrop * 2)
                {
                    pos.y = maxDrop;
                    reachedGround = true;
                }
                else
                {
                    // Ray one step long, straight down; a ground hit counts only within 1 unit of
                    // maxDrop, and with ignoreLandableAreas the flag is placed on the hit but
                    // keeps falling.
                    RaycastHit2D hit2D = Physics2D.Raycast(transform.position, Vector2.down, toDrop, LayerMasks.groundLayerMask);
                    if (hit2D && Mathf.Abs(hit2D.point.y - maxDrop) < 1f)
                    {
                        transform.SetXY(hit2D.point);
                        if (!ignoreLandableAreas)
                        {
                            reachedGround = true;
                        }
                    }
                    else
                    {
                        transform.position = pos;
                    }
                }

                // pos holds the x from the start of the step, which a straight-down hit does not
                // change.
                realXPos = pos.x;
            }
        }
        else
        { //being dragged by the player:
            reachedGround = false;
            Vector3 worldPos = UnitControl.mousePos;
            worldPos.z = transform.position.z;
            // Subtracting the grab offset recorded in Clicked keeps the grabbed point under the
            // pointer instead of jumping the flag's centre there.
            worldPos -= (Vector3)clickOffset;

            if (worldPos.y < maxDrop)
            {
                worldPos.y = maxDrop;
            }



            // On a looping map x wraps; otherwise it stays inside the camera limits, inset by half
            // the flag width so the sprite stays fully inside.
            if (CameraScriptLoopable.loopable)
            {
                CameraScriptLoopable.LoopPos(ref worldPos.x);
            }
            else
            {
                worldPos.x = Mathf.Clamp(worldPos.x, CameraScript.instance.minXPosition + extents.x, CameraScript.instance.maxXPosition - extents.x);
            }

            // For example a sum of 38 plus a move of 5 clamps to 40.
            clampedDraggedDelta = Mathf.Clamp(clampedDraggedDelta + AiHelper.FastestDeltaToPoint(worldPos.x, realXPos), -maxClampedDraggedDelta, maxClampedDraggedDelta);
            realXPos = worldPos.x;
            transform.position = worldPos;

            if (rangeHighlight)
            {
                // Called every physics step while carried, so the range indicator keeps being
                // re-activated and does not fade during the drag.
                rangeHighlight.MousedOver();
            }
            transform.SetParent(flagsBaseGround.transform);

            whileCarry.Invoke();
        }
    }

    public void UpdatePosition()
    {
        realXPos = transform.position.x;
    }

    /// <summary>
    /// Starts a carry and fires the drop event; two clicks under 0.2 unscaled seconds apart select
    /// every flag of the same type inside the camera bounds.
    /// </summary>
    public override void Clicked()
    {
        base.Clicked();
        Vector2 clickPos = UnitControl.mousePos;
        transform.SetParent(flagsBaseGround.transform);
        clickOffset = clickPos - (Vector2)transform.position;
        dropping = false;
        if (Time.unscaledTime - lastTimeClicked < 0.2)
        {
            MultipleFlagSelection.SelectFlags(AiHelper.GetDropScriptsInArea(CameraScript.cameraBound, flagManager.type));
        }
        lastTimeClicked = Time.unscaledTime;
        CallDropEvent(this);
    }

    public void SetPosition(Vector2 pos)
    {
        Vector3 newPos = (Vector3)pos;
        newPos.z = transform.position.z;
        // Viewport (1,1) is the top-right corner, so the flag is placed at the top edge of the
        // view with x taken from pos, and then falls into view.
        newPos.y = CameraScript.instance.thisCamera.ViewportToWorldPoint(new Vector2(1, 1)).y;
        transform.position = newPos;
        clampedDraggedDelta = 0;
    }

    public override void OnRelease()
    {
        // Unity's overloaded equality catches a destroyed flag that still receives the release.
        if (this == null)
        {
            return;
        }
        base.OnRelease();
        // Hands the flag back to the falling branch of FixedUpdate, which lands it from where it
        // was let go.
        dropping = true;
        HighlightArea.HighlightPoint(transform.position.x);
        CallDropEvent(this);
    }

    public override void UnSelected()
    {
        // Losing selection behaves like letting go.
        OnRelease();
    }

    public override AudioClip SoundToPlay()
    {
        return null;
    }

    public bool Grounded()
    {
        // Exact float comparison, true only when y equals the ground height exactly, as after a
        // landing that set y to groundYPosition.
        return transform.position.y == GroundSpriteCreator.groundYPosition;
    }

    public void ArtificalHold(bool held)
    {
        // Starts or ends a carry without a click; unlike Clicked it unparents the flag and fires
        // no drop event and no double-click check.
        if (held)
        {
            dropping = false;
            Vector2 clickPos = UnitControl.mousePos;
            transform.SetParent(null);
            clickOffset = clickPos - (Vector2)transform.position;
        }
        else
        {
            dropping = true;
        }
    }

    public override void SetIntractable(bool intractable)
    {
        base.SetIntractable(intractable);
        // shadowButton exists only after Start, so earlier calls change just the base button;
        // Start then copies intractable to the shadow collider.
        if (shadowButton)
        {
            shadowButton.collider2D.enabled = (intractable);
        }
    }

    public void OnDrawGizmosSelected()
    {
        // Marks the pending drop x at height 0 in the editor.
        Gizmos.DrawWireCube(new Vector3(clampDraggedPos, 0, 0), Vector3.one * 3);
    }
}
