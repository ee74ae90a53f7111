/*
 * Declares a component whose Update callback does nothing each frame.
 */
using UnityEngine;





public class MatchMakingManager : MonoBehaviour
{
	void Update ()
    {
	
	}
}
