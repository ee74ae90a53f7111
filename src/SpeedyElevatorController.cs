using System.Collections.Generic;
using Game.AI;
using UnityEngine;

public class SpeedyElevatorController : MonoBehaviour {

    ElevatorPlatform elevatorPlatform;

	// Use this for initialization
	void Start () {
        elevatorPlatform = GetComponent<ElevatorPlatform>();
	}
	
	// Update is called once per frame
	void Update () {

        // you want to reduce the range a bit so footsoldiers standing under you aren't counted
        Bound1D xBounds = elevatorPlatform.elevatorBound;
        // Shrinks the x range from the max side only.
        xBounds.max -= 3.5f;
        List<UnitMovement> unitsInside = AiHelper.GetUnitsInArea(xBounds, transform.position.y);

        // An empty platform goes to stop 1, and an occupied one goes to stop 0.
        if (unitsInside.Count == 0){
            elevatorPlatform.SetStoppingPointByIndex(1);
        }else{
            elevatorPlatform.SetStoppingPointByIndex(0);
        }


	}
}
