using UnityEngine;

/*
 * A script that is used by windmill propellers... to make them rotate
*/
public class FanRotation : MonoBehaviour
{
	public const float zPos = -0.0001f;

	// The speed of the rotation ( in degrees per second . Negative ? reverse rotation)
	public float speed;
	
	// When called, makes sure the fan is infron of the wheat
	void	Start()
	{
		transform.SetLocalZ(zPos);
	}

	// Called every frame...
	void FixedUpdate ()
	{
		// speed is in degrees per second around z; a negative value spins the other way.
		transform.eulerAngles += new Vector3(0.0f, 0.0f, speed * Time.deltaTime);
	}
}
