/*
 * Drives a WindZone with random walks: pulse intensity drifts within minIntensity–maxIntensity,
 * and the x rotation wanders by up to maxRotPerSecond degrees per second.
 */
using UnityEngine;

public class SnowWindGenerator : MonoBehaviour
{
	WindZone windZone;

	public float maxRotPerSecond = 20;
	public float maxNormalizedIntensityChangePerSecond = .4f;
	public float minIntensity = 5;
	public float maxIntensity = 20;

	float normIntensity = .5f;

	private void Awake() {
		normIntensity = .5f;
		windZone = GetComponent<WindZone> ();
		transform.SetZRot (UnityEngine.Random.Range (-180f, 180f));
	}

	// Update is called once per frame
	void Update () {
		// Normalized intensity moves by at most ±0.4 per second and is clamped to 0–1 before Map
		// converts it into the 5–20 range.
		normIntensity = Mathf.Clamp01 (normIntensity + (UnityEngine.Random.Range (-maxNormalizedIntensityChangePerSecond, maxNormalizedIntensityChangePerSecond) * Time.deltaTime));
		windZone.windPulseMagnitude = normIntensity.Map (0, 1, minIntensity, maxIntensity);
		var rot = UnityEngine.Random.Range (-maxRotPerSecond, maxRotPerSecond) * Time.deltaTime;
		transform.localEulerAngles = new Vector3 (transform.eulerAngles.x + rot, 90, 0);
	}
}
