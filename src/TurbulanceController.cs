/*
 * Moves the object in a straight line from startPos to endPos over length seconds after StartSwipe
 * activates it, then deactivates it.
 */
using UnityEngine;

public partial class TurbulanceController : MonoBehaviour {

	float timeAlong;
	float length;
	Vector2 startPos, endPos;

	public void StartSwipe(Vector2 startPos, Vector2 endPos, float length) {
		gameObject.SetActive (true);
		timeAlong = 0;
		this.length = length;
		this.startPos = startPos;
		this.endPos = endPos;
	}

	private void Update() {
		timeAlong += Time.deltaTime / length;
		transform.SetXY (Vector2.Lerp (startPos, endPos, timeAlong));
		if (timeAlong > 1) {
			gameObject.SetActive (false);
		}
	}
}
