/*
 * Orients a building's ManualSpring by the side its home base is on, both when the component
 * starts and on every onBuilt event.
 */
using UnityEngine;
using UnityEngine.Events;

public class SkirmishSpringHandler : MonoBehaviour
{
    SkirmishBuilding skirmishBuilding;
	
	void Start ()
    {
        skirmishBuilding = GetComponent<SkirmishBuilding>();
        skirmishBuilding.onBuilt.AddListener(OnBuilt);
        // Runs once right away, so the building's homeBase must already be set when Start runs.
        OnBuilt();
	}

    void OnBuilt()
    {
        ManualSpring manualSpring = GetComponentInChildren<ManualSpring>();
        //make sure the angle is hitting the right direction.
        manualSpring.pushAngle = Mathf.Abs(manualSpring.pushAngle);
        // The angle is made positive first so repeated calls end on the same sign. It is then
        // negated when the base lies to the right of the building.
        if(skirmishBuilding.homeBase.transform.position.x>transform.position.x)
            manualSpring.pushAngle = -manualSpring.pushAngle;

        manualSpring.UpdateSpringValues();
    }
}
