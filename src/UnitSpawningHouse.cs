/*
 * Adds this house to its home base's unit-house list on start and removes it on destroy; that list
 * feeds the unit limits in SkirmishHomeBase.
 */
using UnityEngine;

public class UnitSpawningHouse : MonoBehaviour
{
    SkirmishBuilding skirmishBuilding;
	// Use this for initialization
	void Start ()
    {
        skirmishBuilding = GetComponent<SkirmishBuilding>();
        if (skirmishBuilding)
        {
            skirmishBuilding.homeBase.AddUnitSpawningHouse(this);
        }
	}

    void OnDestroy()
    {
        if (!BunnyManager.applicationQuitting && skirmishBuilding != null)
        {
            skirmishBuilding.homeBase.RemoveUnitSpawningHouse(this);
        }
    }
}
