/*
 * Animates the population meter flying off when it bursts. Launch resets the image, throws it with
 * launchVec plus a random offset and sets timings on the end-screen badge. Each frame Update then
 * moves it, applies a downward acceleration of 500 per second squared and spins it by 360 degrees
 * per second, all in unscaled time. When its vertical speed turns negative the image is hidden and
 * 50 confetti pieces are shot from its normalized position in the meter camera's view.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class PopulationMeterBlowupAnimation : MonoBehaviour {
	/// <summary>
	/// Radius of the random launch offset; while it is 0, every launch uses launchVec exactly.
	/// </summary>
	static float randomnessCircle = 0;
		
	private Vector3 rotAxis;
	private bool started;
	private Vector3 startLocalPos;
	private Vector2 vel;
	Image image;
	Camera populationMeterCamera;
	private bool boomHappened = false;

	void Start () {
		// Launch calls Start directly, so this guard stops a later engine call from overwriting
		// startLocalPos and the cached components.
		if (started)
			return;
		started = true;
		
		startLocalPos = transform.localPosition;
		
		image = GetComponent<Image> ();
		populationMeterCamera = GetComponentInParent<Camera> ();
	}
	
	void Update () {
		// Fires once per launch, at the top of the arc; with the base launch speed of 450 up, that
		// comes after about 0.9 s.
		if (vel.y < 0 && !boomHappened) {
			boomHappened = true;
			image.enabled = false;
			
			// Converts the world position into 0–1 coordinates within the meter camera's world
			// rectangle, the position ConfettiCreator.Shoot receives.
			Vector2 normPos = Extentions.GetNormFromPoint (populationMeterCamera.WorldRect (), (Vector2)transform.position);
			
			if (ConfettiCreator.instance != null) {
				for (int i = 0; i < 50; i++) {
					ConfettiCreator.Shoot (normPos + Random.insideUnitCircle * .01f,
					                       Random.insideUnitCircle * 30,
					                       20);
				}
			}
		}
		
		transform.localPosition += (Vector3)vel * Time.unscaledDeltaTime;
		vel.y -= 500 * Time.unscaledDeltaTime;
		
		transform.rotation *= Quaternion.AngleAxis (Time.unscaledDeltaTime * 360, rotAxis);
		
	}
	
	public static Vector2 launchVec = new Vector2 (-350, 450);
	
	public void Launch () {
		Start ();
		
		// Re-arms the burst, and enables the component and the image, so that Launch can be
		// repeated.
		boomHappened = false;
		
		enabled = true;
		
		image.enabled = true;
		
		rotAxis = Vector3.forward;
		vel = launchVec + Random.insideUnitCircle * randomnessCircle;
		
		transform.localPosition = startLocalPos;
		
		BadgePerson.EndScreenSettings settings = new BadgePerson.EndScreenSettings ();
		settings.timePreSlowMo = 1;
		settings.timePreVictory = 3;
		BadgePerson.pointOfInterest = CameraScript.instance.transform.position.x;
		// Sets 1 and 3 as the badge's pre-slow-motion and pre-victory times, with the camera's x
		// as the point of interest.
		settings.Set ();
	}
}
