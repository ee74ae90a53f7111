/*
 * Pins the object's world y to yPos after each frame's updates, leaving x and z free.
 */
using UnityEngine;

public class StayOnY : MonoBehaviour 
{
	public float yPos;

	void LateUpdate()
	{
		Vector3 newPos = transform.position;
		newPos.y = yPos;
		transform.position = newPos;
	}
}
