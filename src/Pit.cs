/*
 * Keeps every live pit in a static list ordered by x, so queries can find the pit at or next to an
 * x coordinate. A pit's extent comes from its transform's x position and x scale. In Start, a pit
 * registers its gap with a GroundSpriteCreator and builds cliff visuals from its BridgeManager's
 * bridge type or from a gap type. It also sizes its movement blocker. For pits without bridges,
 * DisableForSeconds turns the blocker off and Update later turns it back on, moving units out of
 * the pit.
 */
using System;
using System.Collections.Generic;
using Game.AI;
using Game.Animation;
using UnityEngine;

public class Pit : MonoBehaviour
{
    /// <summary>
    /// Created by the first Awake and kept sorted by transform x in AddToInstances.
    /// </summary>
    public static List<Pit> instances;
    [HideInInspector] public float pitSize;
    [HideInInspector] public CliffVisuals cliffVisuals;
    [HideInInspector] public bool hasBridges;
    [HideInInspector] public bool hasLeftBridge;
    [HideInInspector] public bool hasRightBridge;

    [HideInInspector] public GroundSpriteCreator thisGroundSpriteCreator;
    [HideInInspector] public float enableAtTime;

    [HideInInspector] public BoxCollider2D movementBlocker;
    [HideInInspector] public BoxCollider2D lColl;
    [HideInInspector] public BoxCollider2D rColl;

    public bool overrideGapType;
    public CliffVisuals.GapType overridingGapType;

    /// <summary>
    /// Finds pits in the scene directly rather than reading instances, so it works even when Awake
    /// has not run. The order follows FindObjectsOfType.
    /// </summary>
    public static Bound1D[] editorPits
    {
        get
        {
            Pit[] pits = FindObjectsOfType<Pit>();
            Bound1D[] out_bounds = new Bound1D[pits.Length];
            for (int i = 0; i < out_bounds.Length; i++)
            {
                out_bounds[i] = pits[i].pitBound;
            }
            return out_bounds;
        }
    }

    #region static methods

    /// <summary>
    /// returns null if there's no pit at the given position
    /// </summary>
    public static Pit GetPitAtX( float xPos )
    {
        if (instances != null)
        {
            for (int i = 0; i < instances.Count; i++)
            {
                if (instances[i].pitBound.Intersects(xPos))
                {
                    return instances[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// returns null if there's no pit infront
    /// </summary>
    public static Pit GetNextPit(float fromXPos, float toXPos)
    {
        if (instances == null)
        {
            return null;
        }
        Bound1D searchBound = new Bound1D(fromXPos, toXPos);
        int index = -1;
        // Returns the pit containing fromXPos immediately. Otherwise, index becomes the first pit
        // starting right of fromXPos. With a narrow pit at 10 and one starting at 30, and fromXPos
        // 15, index is 1; searching to 40 returns the second pit, while searching to 25 returns
        // null.
        for (int i = 0; i < instances.Count; i++)
        {
            if (instances[i].pitBound.Intersects(fromXPos))
            {
                return instances[i];
            }
            if (instances[i].pitBound.min > fromXPos)
            {
                index = i;
                break;
            }
        }
        if (toXPos > fromXPos)//searching to the right
        {
            if (index == -1)
            {
                return null;
            }
            if (instances[index].pitBound.min < toXPos)
            {
                return instances[index];
            }
            return null;
        }
        //searching to the left
        if (index == -1)
        {
            // Leftward with no pit starting right of fromXPos, the last pit is the nearest;
            // otherwise it is the one just before index, however far away.
            if (instances.Count == 0)
            {
                return null;
            }
            return instances[instances.Count - 1];
        }
        if (index == 0)
        {
            return null;
        }
        return instances[index - 1];
    }

    #endregion

    public Bound1D pitBound
    {
        get { return Bound1D.PosWidth(transform.position.x, transform.lossyScale.x); }
    }

    void Awake()
    {
        if (instances == null)
        {
            instances = new List<Pit>();
        }
        AddToInstances();
    }

    void OnDestroy()
    {
        instances.Remove(this);
    }

    void Start()
    {
        var pitBound = this.pitBound;
        thisGroundSpriteCreator = GetComponentInParent<GroundSpriteCreator>();
        if (!thisGroundSpriteCreator)
        {
            // Falls back to the shared instance when no GroundSpriteCreator sits above the pit.
            thisGroundSpriteCreator = GroundSpriteCreator.GetInstance();
        }
        var posX = transform.position.x;

        thisGroundSpriteCreator.AddGap(pitBound);

        var bridgeManager = GetComponentInParent<BridgeManager>();
        var ship = GetComponentInParent<ShipController>();

        hasBridges = false;
        pitSize = pitBound.width;
        if (bridgeManager)
        {
            cliffVisuals = CliffVisuals.GetCliffVisuals(pitBound, bridgeManager.bridgeType, GroundSpriteCreator.GetBelongingGround(transform));

            hasBridges = bridgeManager.hasBridges;
            hasLeftBridge = bridgeManager.bridgeType == PitCreator.BridgeType.LeftBridge ||
                            bridgeManager.bridgeType == PitCreator.BridgeType.DoubleBridge;
            hasRightBridge = bridgeManager.bridgeType == PitCreator.BridgeType.RightBridge ||
                             bridgeManager.bridgeType == PitCreator.BridgeType.DoubleBridge;
            {
                var cogs = cliffVisuals.GetComponentsInChildren<BridgeCogs>();
                var pistons = cliffVisuals.GetComponentsInChildren<BridgePistons>();
                for (int i = 0; i < cogs.Length; i++)
                {
                    cogs[i].bridgeManager = bridgeManager;
                }
                for (int i = 0; i < pistons.Length; i++)
                {
                    pistons[i].bridgeManager = bridgeManager;
                }
            }

        }
        else
        {
            // Without a BridgeManager, the gap type depends on whether a ShipController is above,
            // unless overrideGapType forces overridingGapType.
            var gapType = (ship ? CliffVisuals.GapType.Ship : CliffVisuals.GapType.Gap);
            if (overrideGapType)
            {
                gapType = overridingGapType;
            }
            cliffVisuals
                = CliffVisuals.GetCliffVisuals(
                    Bound1D.PosWidth(
                        transform.position.x,
                        transform.lossyScale.x
                    ),
                    gapType,
                    GroundSpriteCreator.GetBelongingGround(transform));
        }
        if (movementBlocker)
        {
            // Dividing by the world y scale makes the blocker 2 world units tall, and the offset
            // puts its bottom at the transform. A scale of 4 gives size 0.5 and offset 0.25.
            movementBlocker.size = new Vector2(1, 2f / movementBlocker.transform.lossyScale.y);
            movementBlocker.offset = new Vector2(0, movementBlocker.size.y / 2);
        }
    }

    public void AddToInstances()
    {
        var myX = transform.position.x;
        // Inserts before the first pit with a larger x. A pit with the greatest or an equal x
        // falls through, and the Contains check then appends it.
        for (int i = 0; i < instances.Count; i++)
        {
            var otherX = instances[i].transform.position.x;
            if (myX < otherX)
            {
                instances.Insert(i, this);
                break;
            }
        }
        if (!instances.Contains(this))
        {
            instances.Add(this);
        }
    }

    void Update()
    {
        // Because enableAtTime starts at 0, a blocker found disabled is re-enabled on the next
        // frame unless DisableForSeconds set a later time.
        if (!hasBridges && movementBlocker && !movementBlocker.enabled && enableAtTime < Time.time)
        {
            EnableBridge();
        }
    }

    public void EnableBridge()
    {
        if (movementBlocker)
        {
            movementBlocker.enabled = true;
        }
        // Units inside the pit's bound are teleported out at the ground's y position.
        AiHelper.TeleportUnitsOutOfArea(pitBound, GroundSpriteCreator.groundYPosition);
    }

    public void DisableForSeconds(float seconds)
    {
        enableAtTime = Time.time + seconds;
        if (movementBlocker)
        {
            movementBlocker.enabled = false;
        }
    }

    void OnDrawGizmos()
    {
        const float drawSize = 5000;
        // The box is the pit's width and 5000 tall, centered 2500 below, so it hangs downward from
        // the pit's position.
        Gizmos.DrawWireCube(transform.position + Vector3.down * drawSize / 2, new Vector3(transform.lossyScale.x, drawSize));
    }
}
