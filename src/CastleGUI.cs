/*
 * A component with empty Start and Update callbacks and no state.
 */
using UnityEngine;

public class CastleGUI : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
