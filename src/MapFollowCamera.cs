/*
 * Makes the camera trail MapPerson across the map and snaps the result to the game's pixel grid.
 * Movement starts once the person is farther than minDistanceForMovement, and continues until they
 * are within 0.005, where pos snaps onto the person. pos holds the unsnapped position; MapPerson
 * also sets it directly when it teleports.
 */
using UnityEngine;
using Game.Audio;

public partial class MapFollowCamera : MonoBehaviour
{
	public static MapFollowCamera instance;

	[HideInInspector]
	public Camera thisCamera;
	public float cameraMovementSpeed = 2f;
	public float minDistanceForMovement = 0.8f;
	public float easeFactor = 2f;
	[HideInInspector]
	public bool moving;

	[HideInInspector]
	public float distance;
	[HideInInspector]
	public Vector3 pos;

	void Awake()
	{
		instance = this;
		thisCamera = GetComponent<Camera>();
		pos = transform.position;
        AudioManager.Intialize();

    }

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		Vector2 deltaToTarget = MapPerson.instance.transform.position - transform.position;
		distance = deltaToTarget.magnitude;

		if (distance > minDistanceForMovement)
		{
			moving = true;
		} else if (distance < .005f)
        {
            pos = MapPerson.instance.transform.position;
            moving = false;
        }

		
		if (moving)
		{
			// Speed scales with distance: at distance 1 with easeFactor 2, the camera moves at
			// half the person's speed.
			pos = Vector2.MoveTowards(pos, MapPerson.instance.transform.position, MapPerson.instance.movementSpeed * Mathf.Clamp01(distance / easeFactor) * Time.deltaTime);
		}

		Vector3 cameraPos = pos;
		// Rounds toward zero to a multiple of the pixel step; a step of 0.0625 turns 1.1 into
		// 1.0625 and -1.1 into -1.0625.
		cameraPos.x = cameraPos.x - cameraPos.x % OrthoSize.gameCameraDistanceBetweenPixels;
		cameraPos.y = cameraPos.y - cameraPos.y % OrthoSize.gameCameraDistanceBetweenPixels;

        transform.SetXY(cameraPos);
    }
}
