/*
 * Owns the flag for one unit location. Every flag prefab is loaded once into a static array
 * indexed by FlagType, and Awake spawns the one matching type, links it back to this manager and
 * sets up its upgrader when one is attached. Start moves the flag above the location, parents it
 * to the ground piece under this transform, hands this manager to its range highlight and hides
 * its sprites when invisible. Destroying the manager destroys the flag.
 */
using Game.AI;
using Game.AI.Upgrades;
using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// This script is attached to units location prefab i.e Location->Builder 1->FlagManager
/// </summary>

public class FlagManager : MonoBehaviour
{
    /// <summary>
    /// Depth order per FlagType index, mapped by CreateAFlag from 0..1 into minFlagZ..maxFlagZ so
    /// flags of different types draw in a fixed order; it needs one entry per type before Length.
    /// </summary>
    public static float[] flagTypeOrder = new float[] { 0.2f, 0.2f, 0.2f, 0.5f, 0.6f, 0.7f, 0.2f, 0.2f, 1 };

    public const float minFlagZ = -0.06f;
    public const float maxFlagZ = 0.04f;
    public const float flagYStartPosition = 6;

    public static GameObject[] flagPrefabs;

    private static void PopulateFlagPrefabArray()
    {
        // Shared by all managers, so loading happens only on the first call.
        if (flagPrefabs != null)
        {
            return;
        }

        // FlagType.Length counts the real types, so each type gets exactly one slot.
        flagPrefabs = new GameObject[(int)FlagType.Length];
        //Resources.Load returns the Game Object saved in a path.
        flagPrefabs[(int)FlagType.Soldier] = (Resources.Load("Units/Soldier/SoldierFlag") as GameObject);
        flagPrefabs[(int)FlagType.Archer] = (Resources.Load("Units/Archer/ArcherFlag") as GameObject);
        flagPrefabs[(int)FlagType.CarrotPerson] = (Resources.Load("Units/CarrotPerson/CarrotFlag") as GameObject);
        flagPrefabs[(int)FlagType.EscortPerson] = (Resources.Load("Units/EscortPerson/EscortPersonFlag") as GameObject);
        flagPrefabs[(int)FlagType.Catapult] = (Resources.Load("Units/Catapult/CatapultFlag") as GameObject);
        flagPrefabs[(int)FlagType.Builder] = (Resources.Load("Units/Builder/BuilderFlag") as GameObject);
        flagPrefabs[(int)FlagType.IslandShip] = (Resources.Load("Units/Ship/ShipFlag") as GameObject);
        flagPrefabs[(int)FlagType.BunnyMover] = (Resources.Load("Units/BunnyMover/BunnyMoverFlag") as GameObject);
        flagPrefabs[(int)FlagType.NeutralFlag] = (Resources.Load("Units/OtherUnits/NeutralFlag") as GameObject);
    }

    [HideInInspector]
    public DropScript flag;
    [HideInInspector]
    public UnitMovement unitMovement;
    [SerializeField]
    public bool notForPlayer;

    [SerializeField]
    public FlagType type;

    [SerializeField]
    public bool invisible;

    //This creates a flag and places it on top of the location then returns the flag.
    public DropScript CreateAFlag()
    {
        PopulateFlagPrefabArray();
        Vector3 worldPos = transform.position;
        // Passes the type's order value with 0..1 as input range and minFlagZ..maxFlagZ as output
        // range; thisFlagsZPos then keeps that depth while the flag falls.
        var toMoveBy = GameMath.Map(flagTypeOrder[(int)type], 0, 1, minFlagZ, maxFlagZ);
        worldPos.z = toMoveBy;
        worldPos.y = flagYStartPosition;
        var currentFlag = (GameObject)Instantiate(flagPrefabs[(int)(type)], worldPos, Quaternion.identity);
        var ds = currentFlag.GetComponent<DropScript>();
        ds.thisFlagsZPos = toMoveBy;
        // Flags marked notForPlayer cannot be clicked or dragged.
        ds.SetIntractable(!notForPlayer);
        return ds;
    }

    void Awake()
    {
        PopulateFlagPrefabArray();
        // CreateAFlag leaves flagManager unset, and DropScript.FixedUpdate reads it, so it is
        // assigned right after creation.
        flag = CreateAFlag();
        flag.flagManager = this;
        UnitUpgrader unitUpgrader = GetComponent<UnitUpgrader>();
        unitMovement = GetComponent<UnitMovement>();
        if (unitUpgrader)
        {
            flag.buttonUpgrader.Intialize(unitUpgrader);
        }
        flag.transform.SetParent(transform);
    }
    void Start()
    {
        // SetPosition keeps this x but moves the flag to the camera's top edge, so it falls from
        // there.
        flag.SetPosition(transform.position.ToVector2() + Vector2.up * 5);
        // The flag is reparented to the ground piece below this location, which is also the parent
        // Clicked uses while dragging.
        flag.flagsBaseGround = GroundSpriteCreator.GetBelongingGround(transform);
        flag.transform.SetParent(flag.flagsBaseGround.transform);
        if (flag.rangeHighlight)
        {
            flag.rangeHighlight.SetFlagManager(this);
        }

        if (invisible)
        {
            var renders = flag.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < renders.Length; i++)
            {
                renders[i].SetAlpha(0);
            }
        }
    }

    public virtual void OnDestroy()
    {
        if (flag != null)
        {
            Destroy(flag.gameObject);
        }
    }
    /// <summary>
    /// Forwards the range to the flag's highlight; a flag without one only gets an error logged.
    /// </summary>
    public void SetRangeViewer(float range)
    {
        if (flag.rangeHighlight)
        {
            flag.rangeHighlight.SetRange(range);
        }
        else
        {
            Debug.LogError("Tell Dana: RangeHighlight script is not placed on this flag");
        }
    }

    public void SetFlagX(float x)
    {
        flag.transform.SetX(x);
    }

    /// <summary>
    /// Hides the flag the same way Start does for invisible, for use after Start has run.
    /// </summary>
    public void flaginvisiblebycod()
    {
        invisible = true;
        if (invisible)
        {
            var renders = flag.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < renders.Length; i++)
            {
                renders[i].SetAlpha(0);
            }
        }
    }

    /// <summary>
    /// Order must match flagTypeOrder; Length counts the entries before it and sizes flagPrefabs.
    /// </summary>
    public enum FlagType
    {
        Soldier, Archer, CarrotPerson, EscortPerson, Catapult, Builder, IslandShip, NeutralFlag, BunnyMover, Length
    }
}
