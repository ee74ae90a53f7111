/*
 * Pins the object's z every frame, locally or in world space.
 */
using UnityEngine;
using Game.STATICS;

public class SetZ : MonoBehaviour {

	public bool local;

	public float z = 1.8f;

    void Update()
	{
		if (local)
			transform.SetLocalZ (z);
		else
            transform.SetZ(z);
	}
}
