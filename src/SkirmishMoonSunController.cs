using UnityEngine;

public class SkirmishMoonSunController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
		}
	
	// Update is called once per frame
	void Update () {
		// One full rotation for each day-night cycle.
		transform.SetZRot(GameMath.Map(SkirmishDayNightCycle.normTime, 0,2,0,360));
		}
	}
