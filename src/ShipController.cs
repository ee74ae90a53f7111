/*
 * Ties a boat to its pit. It keeps all ShipController instances in a static list sorted by x, and
 * that list gives each ship its network ID. Awake finds the ShipMovement and inserts the ship into
 * the list. Start places the gate colliders, then UpdateLakeSize sizes the boat, gates and water
 * and launches LateStart. After the end of the frame, LateStart rescales the pit and wave, moves
 * the gates to the pit edges and sets the sail target. For multiplayer, GetVisualCopy configures a
 * networking ship prefab and stores it in NetworkingBGControl.networkShips at the ship's list
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Legacy
public class ShipController : MultiplayerCopyable
{
    public static List<ShipController> orderedInstances;

    [HideInInspector]
    public ShipMovement shipMovement;
    public bool seekingLeft;

    public int cost = 30;

    public BoxCollider2D leftGate;
    public BoxCollider2D rightGate;

    [HideInInspector]
    public Pit pit;

    [Range(10, 300)]
    public float lakeSize;

    [Range(0, 40)]
    public float boatSize;

    [HideInInspector]
    public NetworkShipController networkShipController;
    [HideInInspector]
    public WaveControl waveControl;


    void Awake()
    {
        shipMovement = GetComponentInChildren<ShipMovement>();
        shipMovement.moveLeft = seekingLeft;

        if (orderedInstances == null)
            orderedInstances = new List<ShipController>();

        // Inserts this ship before the first entry further right, so the list stays in ascending
        // x. With ships at -5 and 10, a ship at 3 lands at index 1. A ship with equal x goes after
        // the existing one.
        bool added = false;
        for (int i = 0; i < orderedInstances.Count; i++)
        {
            if (orderedInstances[i].transform.position.x > transform.position.x)
            {
                orderedInstances.Insert(i, this);
                added = true;
                break;
            }
        }

        if (!added)
            orderedInstances.Add(this);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Taken out of the ordered list so that later index lookups don't count this ship.
        orderedInstances.Remove(this);
    }

    public override void Start()
    {
        base.Start();

        // Puts the gate colliders at the two edges of the full pit bound held by ShipMovement.
        leftGate.transform.SetX(shipMovement.fullPitBound.min);
        rightGate.transform.SetX(shipMovement.fullPitBound.max);

        UpdateLakeSize();
    }

    void FixedUpdate()
    {

    }

    /// <summary>
    /// Reads the ship gate's side collider, widens its bound by 0.2 and asks AiHelper to push units
    /// out of it at ground height. ShipMovement won't leave the dock during a step in which this
    /// returns false.
    /// </summary>
    public bool ForceUnitsOutOfGate(bool leftGate)
    {
        var collider = leftGate ? shipMovement.shipGate.leftSide : shipMovement.shipGate.rightSide;
        Bound1D boundary = collider.GetBound1D();
        boundary.width += 0.2f;

        return AiHelper.ForceUnitsOutOF(boundary, GroundSpriteCreator.groundYPosition);
    }

    public void OnDrawGizmosSelected()
    {
        // Runs while the ship is selected in the editor, so inspector changes to lakeSize and
        // boatSize are reapplied in the scene.
        UpdateLakeSize();

        transform.SetY(-7.816967f);
    }


    /// <summary>
    /// Resizes the boat to boatSize, then gives both gate colliders a vertical span from ground
    /// height to ground plus movementBlockerSize.y, at unit scale. Every call ends by starting the
    /// LateStart coroutine.
    /// </summary>
    public void UpdateLakeSize()
    {
        Pit pit = GetComponentInChildren<Pit>();
        ShipModule module = GetComponentInChildren<ShipModule>();
        module.UpdateBoatSize(boatSize);

        leftGate.SetVerticleBound(new Bound1D(GroundSpriteCreator.groundYPosition, GroundSpriteCreator.groundYPosition + AiHelper.movementBlockerSize.y));
        rightGate.SetVerticleBound(new Bound1D(GroundSpriteCreator.groundYPosition, GroundSpriteCreator.groundYPosition + AiHelper.movementBlockerSize.y));

        leftGate.transform.localScale = Vector3.one;
        rightGate.transform.localScale = Vector3.one;

        // Outside play mode only: adds a WaterControl to the wave if one is missing, stretches the
        // pit and the wave to lakeSize, and snaps the gates to the pit's world edges.
        if (!Application.isPlaying)
        {
            WaterControl water = null;
            WaveControl wave = GetComponentInChildren<WaveControl>();
            if (wave)
                water = wave.GetComponent<WaterControl>();
            if (wave && !water)
                water = wave.gameObject.AddComponent<WaterControl>();

            pit.transform.localScale = new Vector3(lakeSize, 1, 1);
            if (wave)
                wave.transform.SetXScale(lakeSize);

            Bound1D pitBound = Bound1D.PosWidth(pit.transform.position.x, pit.transform.lossyScale.x);
            leftGate.transform.SetX(pitBound.min);
            rightGate.transform.SetX(pitBound.max);
        }

        StartCoroutine(LateStart());
    }

    /// <summary>
    /// Waits until the end of the frame, then makes sure the wave has a WaterControl and scales the
    /// pit to lakeSize.
    /// </summary>
    IEnumerator LateStart()
    {
        yield return new WaitForEndOfFrame();

        Pit pit = GetComponentInChildren<Pit>();

        waveControl = GetComponentInChildren<WaveControl>();
        if (waveControl)
        {
            WaterControl water = waveControl.GetComponent<WaterControl>();
            if (!water)
                water = waveControl.gameObject.AddComponent<WaterControl>();
        }

        pit.transform.localScale = new Vector3(lakeSize, 1, 1);

        if (Application.isPlaying)
        {
            // In play mode the water is sized to the cliff gap width minus 1 and its values are
            // refreshed. In the editor the water is sized to lakeSize.
            if (waveControl)
            {
                waveControl.transform.SetXScale(pit.cliffVisuals.gapBound.width - 1);
                waveControl.UpdateWaterValues();
            }
        }
        else
        {
            if (waveControl)
                waveControl.transform.SetXScale(lakeSize);
        }

        Bound1D pitBound = Bound1D.PosWidth(pit.transform.position.x, pit.transform.lossyScale.x);
        leftGate.transform.SetX(pitBound.min);
        rightGate.transform.SetX(pitBound.max);

        // Sends the ship toward the end given by seekingLeft once the gates are in place.
        shipMovement.SetSailTarget(seekingLeft);
        if (waveControl)
            waveControl.UpdateWaterValues();
    }


    public override void OnPreNewBGConstruction()
    {
        base.OnPreNewBGConstruction();
        // Drops the cached networking ship, so VisualCopyParent falls back to the base parent
        // until GetVisualCopy runs again.
        networkingBGShip = null;
    }

    NetworkingShip networkingBGShip;
    public override Transform VisualCopyParent()
    {
        // Once GetVisualCopy has set up a networking ship, copies are parented under that ship's
        // module.
        if (networkingBGShip)
            return networkingBGShip.shipModule.transform;

        return base.VisualCopyParent();
    }
    public override GameObject GetVisualCopy()
    {
        // The shared array is created only while it is null, sized to the ship count at that
        // moment.
        if (NetworkingBGControl.networkShips == null)
            NetworkingBGControl.networkShips = new NetworkingShip[orderedInstances.Count];

        float x = shipMovement.transform.position.x;
        var lakeBound = shipMovement.lakeBounds;

        var shipPrefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetShipPitNetworking();
        networkingBGShip = shipPrefab.GetComponent<NetworkingShip>();
        networkingBGShip.transform.position = transform.position;
        networkingBGShip.shipModule.UpdateBoatSize(boatSize);
        // Passes the wave's x scale as the water width. Without a wave it passes the lake width
        // plus 5.
        networkingBGShip.SetBoundaries(lakeBound, shipMovement.speed, waveControl?waveControl.transform.localScale.x : lakeBound.width + 5, seekingLeft);

        networkShipController = new NetworkShipController();
        // The ID is the ship's index in the x-sorted list, so the leftmost ship gets 0 and the ID
        // also serves as the array slot.
        networkShipController.shipID = orderedInstances.IndexOf(this);
        NetworkingBGControl.networkShips[networkShipController.shipID] = networkingBGShip;

        return shipPrefab;
    }
    public override bool ShouldBeCopied()
    {
        return true;
    }
}
