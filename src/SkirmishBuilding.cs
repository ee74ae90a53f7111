/*
 * Registers placed skirmish buildings in a static list and in one static list per HouseType,
 * removing them on destroy, and answers whether a new footprint may be placed. Each building
 * caches its horizontal extent as a Bound1D built from its x and width in Awake. Build links the
 * building to its SkirmishHomeBase and fires onBuilt, which components such as
 * SkirmishSpringHandler subscribe to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SkirmishBuilding : MonoBehaviour
{
    public static List<SkirmishBuilding> instances;
    public float cost = 25;
    public float width = 2;
    public const float minRangeToNearestBuilding = 10;

    public HouseType houseType;
    [HideInInspector]
    public SpriteRenderer spriteRend;
    public string buildingName;

    [HideInInspector]
    public SkirmishHomeBase homeBase;
    /// <summary>
    /// Computed once in Awake; moving the building afterwards does not update it.
    /// </summary>
    [HideInInspector]
    public Bound1D thisBound;
    /// <summary>
    /// Created in Awake so that other components can subscribe to it from their Start.
    /// </summary>
    [HideInInspector]
    public UnityEvent onBuilt;
    public enum HouseType
    {
        ArcheryTower,
        Spring,
        Haypile,
        SoldierHouse,
        ArcheryHouse
    }

    /// <summary>
    /// Per-type lists, created together by IntializeBuildingLists. A null archeryTower means none
    /// of the five lists exist yet.
    /// </summary>
    public static List<SkirmishBuilding> archeryTower;
    public static List<SkirmishBuilding> spring;
    public static List<SkirmishBuilding> haypile;
    public static List<SkirmishBuilding> soldierHouse;
    public static List<SkirmishBuilding> archeryHouse;

    /// <summary>
    /// Returns false when no building has registered yet, or when the footprint with the given
    /// centre and width intersects any registered building's bound.
    /// </summary>
    public static bool AllowedToBuildInLocation(float pos, float width)
    {
        Bound1D theoreticalHouse = Bound1D.PosWidth(pos, width);
        float closestBuildingRange = 0;
        if (instances == null)
            return false;
        for (int i = 0; i < instances.Count; i++)
        {
            float theDelta = Mathf.Abs(instances[i].thisBound.Delta(theoreticalHouse));
            if (closestBuildingRange > theDelta)
                closestBuildingRange = theDelta;
            bool intersects = theoreticalHouse.Intersects(instances[i].thisBound);
            if (intersects)
            {
                return false;
            }
        }


        return closestBuildingRange < minRangeToNearestBuilding;
    }

    public static void IntializeBuildingLists()
    {
        if (archeryTower == null)
        {
            archeryTower = new List<SkirmishBuilding>();
            spring = new List<SkirmishBuilding>();
            haypile = new List<SkirmishBuilding>();
            soldierHouse = new List<SkirmishBuilding>();
            archeryHouse = new List<SkirmishBuilding>();
        }
    }
    /// <summary>
    /// The shared list is created here, but the building only joins it in Start, so until its Start
    /// runs it is not checked by AllowedToBuildInLocation.
    /// </summary>
    void Awake()
    {
        spriteRend = GetComponentInChildren<SpriteRenderer>();

        thisBound = Bound1D.PosWidth(transform.position.x, width);
        if (instances == null)
            instances = new List<SkirmishBuilding>();

        onBuilt = new UnityEvent();

        transform.SetZ(1.4f);

    }

    void Start()
    {
        instances.Add(this);
        IntializeBuildingLists();

        if (houseType == HouseType.ArcheryTower)
        {
            archeryTower.Add(this);
        }
        else if (houseType == HouseType.Spring)
        {
            spring.Add(this);
        }
        else if (houseType == HouseType.Haypile)
        {
            haypile.Add(this);
        }
        else if (houseType == HouseType.SoldierHouse)
        {
            soldierHouse.Add(this);
        }
        else if (houseType == HouseType.ArcheryHouse)
        {
            archeryHouse.Add(this);
        }
    }
    void OnDestroy()
    {
        instances.Remove(this);
        // Skips the type lists if they were never created.
        if (archeryTower != null)
        {

            if (houseType == HouseType.ArcheryTower)
            {
                archeryTower.Remove(this);
            }
            else if (houseType == HouseType.Spring)
            {
                spring.Remove(this);
            }
            else if (houseType == HouseType.Haypile)
            {
                haypile.Remove(this);
            }
            else if (houseType == HouseType.SoldierHouse)
            {
                soldierHouse.Remove(this);
            }
            else if (houseType == HouseType.ArcheryHouse)
            {
                archeryHouse.Remove(this);
            }
        }
    }

    public void Build(SkirmishHomeBase homeBase)
    {
        this.homeBase = homeBase;

        if(this.onBuilt!=null)
            this.onBuilt.Invoke();
    }
}
