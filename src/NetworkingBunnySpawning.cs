/*
 * Declares a component whose Start and Update callbacks do no work.
 */
using UnityEngine;





public class NetworkingBunnySpawning : MonoBehaviour
{
    void Start ()
    {
    }
	
	void Update ()
    {
	
	}
}
