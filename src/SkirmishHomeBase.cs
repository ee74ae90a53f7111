/*
 * Represents a windmill base in skirmish mode. It keeps a building area between two edge
 * transforms, tracks the buildings and unit-spawning houses that belong to it, and applies
 * unit-house limits from the balance data. All bases share a static list that the global build
 * check and the unit count read. When the base's EatableObjectives reports death, it destroys its
 * buildings, hides its buttons and edges, and removes its GoldDepot and itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SkirmishHomeBase : MonoBehaviour
{
    public static List<SkirmishHomeBase> instances;
    public Transform leftBaseEdge;
    public Transform rightBaseEdge;
    public GameObject buttonsParent;
    [HideInInspector]
    public Bound1D buildingBound;

    [HideInInspector]
    public List<SkirmishBuilding> skirmishBuildings;

    [HideInInspector]
    public List<UnitSpawningHouse> unitSpawningHouses;

    /// <summary>
    /// Created in Awake because UnitSpawningHouse.Start adds to this list, and the order of Start
    /// calls between objects is not fixed.
    /// </summary>
    void Awake()
    {
        unitSpawningHouses = new List<UnitSpawningHouse>();
    }
    void Start()
    {
        if (instances == null)
            instances = new List<SkirmishHomeBase>();
        instances.Add(this);
        RecalculateBound();
        skirmishBuildings = new List<SkirmishBuilding>();

        // WindmillKilled runs when the EatableObjectives death event fires.
        GetComponent<EatableObjectives>().onDeath.AddListener(WindmillKilled);
        if (SkirmishModeBalance.instance)
        {
            EatableObjectives localEatableObjectives = GetComponent<EatableObjectives>();
            localEatableObjectives.SetHealth(SkirmishModeBalance.instance.balanceData.buildingBalance.windmillVariables.windmillHp);
        }
    }

    /// <summary>
    /// A negative setting means no limit. With a global cap of 10 and 10 houses across all bases it
    /// returns false; with a cap of 3 per windmill and 2 houses here it returns true. Without
    /// balance data there is no limit.
    /// </summary>
    public bool HasSpaceForUnitHouses()
    {
        if (SkirmishModeBalance.instance)
        {
            int locvar = SkirmishModeBalance.instance.balanceData.globalBalance.unitStuff.maxNumberOfUnits;
            if (locvar >= 0)//there is a limit
                if (totalNumberOfUnitsSpawned >= SkirmishModeBalance.instance.balanceData.globalBalance.unitStuff.maxNumberOfUnits)
                    return false;
            int locVarTwo = SkirmishModeBalance.instance.balanceData.buildingBalance.windmillVariables.unitsLimitPerWindmill;
            if (locVarTwo < 0)
                return true;
            return locVarTwo > unitSpawningHouses.Count;
        }
        return true;
    }


    public void AddUnitSpawningHouse(UnitSpawningHouse unitSpawningHouse)
    {
        unitSpawningHouses.Add(unitSpawningHouse);
    }

    public void RemoveUnitSpawningHouse(UnitSpawningHouse unitSpawningHouse)
    {
        unitSpawningHouses.Remove(unitSpawningHouse);
    }

    /// <summary>
    /// Counts unit-spawning houses, not units, summed over every live base.
    /// </summary>
    public static int totalNumberOfUnitsSpawned
    {
        get
        {
            int numVal = 0;
            if (instances != null)
            {

                for (int i = 0; i < instances.Count; i++)
                {
                    if (instances[i] != null)
                        numVal += instances[i].unitSpawningHouses.Count;
                }
            }
            return numVal;
        }
    }


    public void WindmillKilled()
    {
        for (int i = 0; i < skirmishBuildings.Count; i++)
        {
            if (skirmishBuildings[i] != null)
                Destroy(skirmishBuildings[i].gameObject);
        }
        buttonsParent.SetActive(false);
        leftBaseEdge.gameObject.SetActive(false);
        rightBaseEdge.gameObject.SetActive(false);
        GoldDepot gDepot = GetComponent<GoldDepot>();
        if (gDepot)
            Destroy(gDepot);
        // Only this component and the GoldDepot component are destroyed, not the GameObject.
        // WindmillPurchase's homeBase then compares equal to null, and that button becomes
        // clickable again.
        Destroy(this);
    }

    private Bound1D getBuildingBound
    {
        get
        {
            return new Bound1D(leftBaseEdge.position.x, rightBaseEdge.position.x);
        }
    }
    /// <summary>
    /// buildingBound is a cached copy. Call this after moving an edge, as WindmillAreaExpand does.
    /// </summary>
    public void RecalculateBound()
    {
        buildingBound = getBuildingBound;
    }

    void OnDestroy()
    {
        if (instances != null)
            instances.Remove(this);
    }

    public bool AllowedToBuild(Bound1D area)
    {
        return buildingBound.Encapsulates(area) && SkirmishBuilding.AllowedToBuildInLocation(area.center, area.width);
    }

    /// <summary>
    /// Returns the first base in list order whose area contains the footprint and that passes the
    /// building check, or null if none does.
    /// </summary>
    public static SkirmishHomeBase GlobalAllowedToBuild(Bound1D area)
    {
        for (int i = 0; i < instances.Count; i++)
        {
            if (instances[i].buildingBound.Encapsulates(area))
                if (SkirmishBuilding.AllowedToBuildInLocation(area.center, area.width))
                    return instances[i];
        }

        return null;
    }

    public void AddSkirmishBuilding(SkirmishBuilding skirmishBuilding)
    {
        skirmishBuildings.Add(skirmishBuilding);
    }

    void OnDrawGizmos()
    {
        if (!leftBaseEdge || !rightBaseEdge)
            return;
        Bound1D bound = getBuildingBound;

        Gizmos.color = Color.green;

        bound.GizmosDraw(-5.922376f);
    }
}
