/*
 * Moves a marker along a population bar. Each frame it takes the share of the bunny limit in use,
 * smooths it, and uses the smoothed value to set the marker's tint, its scale pulse and its x
 * position between min and max. It also stretches a trail from min to the marker. When a level
 * ends because of too many bunnies, the marker is pinned full and its blow-up animation is
 * launched.
 */
using UnityEngine;
using UnityEngine.UI;

public class RabitIndicatorSlider : MonoBehaviour {

	public static RabitIndicatorSlider instance;

	public RectTransform min, max, trail;
	Image image;
	public Color tintColor = Color.red;

	ScaleOverTime scaleOverTime;
	public AnimationCurve scaleSpeedOverPopulation, scaleMagnitudeOverPopulation, tintOverPopulation;
	float normPos;
	float currentNormPos = 0;
	public float maxSpeed = .4f;
	
	private bool blowUpAnimationStarted = false;
	
	public static void OnEndGame () {
		// The burst only happens for a too-many-bunnies ending with the count at least one below
		// the limit, e.g. 39 or more of 40.
		if (instance != null && PlayerScript.EndGameInformation.endReason == PlayerScript.GameEndReason.TooManyBunnies && BunnyManager.numberOfBunnies >= PlayerScript.instance.maxNumberOfBunnies - 1) {
			instance.StartBlowupAnimation ();
		}
	}

	void Start () {
		blowUpAnimationStarted = false;
		scaleOverTime = GetComponent<ScaleOverTime> ();
		image = GetComponent<Image> ();
		Update ();
		
		// instance is assigned after the first Update, so OnEndGame cannot reach this slider
		// before it has drawn once.
		instance = this;
		
		PlayerScript.AddOnLevelEnd (OnEndGame);
	}
	
	void Update () {
		if (PlayerScript.instance == null)
			return;
		
		// For example, 30 bunnies against a limit of 40 gives 0.75. This count covers all types,
		// unlike the one checked in OnEndGame.
		normPos = BunnyManager.numberOfBunniesOfAllTypes / (float) PlayerScript.instance.maxNumberOfBunnies;
		
		SetNormPos (normPos);
	}
	
	public void SetNormPos (float normPos) {
		if (blowUpAnimationStarted) {
			// Once the blow-up has started, the bar is held at full regardless of the input.
			normPos = 1;
		}
		
		// Moves a fraction of the remaining gap each frame: at 0.02 s that is 20%, so the marker
		// eases in rather than jumping.
		currentNormPos = Mathf.Lerp (currentNormPos, normPos, Time.unscaledDeltaTime * 10);
		
		image.color = Color.Lerp(Color.white, tintColor, tintOverPopulation.Evaluate(currentNormPos));
		if (scaleOverTime) {
			scaleOverTime.scaleMulti = scaleMagnitudeOverPopulation.Evaluate (currentNormPos);
			scaleOverTime.speedMulti = scaleSpeedOverPopulation.Evaluate (currentNormPos) * maxSpeed;
		}
		
		Vector3 localPos = Vector3.Lerp (min.localPosition, max.localPosition, currentNormPos);
		
		Vector3 pos = Vector3.Lerp (min.position, max.position, currentNormPos);
		
		// After the blow-up starts, the marker's x is left to the flight animation.
		if (!blowUpAnimationStarted) {
			transform.SetX (pos.x);
		}
		
		Vector3 trailLocPos = trail.localPosition;
		
		Vector2 trailScale = trail.sizeDelta;
		
		// The trail's width spans from min to the marker, and its x is half that width past min.
		// For example, with min at -100 and the marker at 20, the width is 120 and the x is -40.
		trailScale.x = localPos.x - min.localPosition.x;
		
		trailLocPos.x = trailScale.x / 2 + min.localPosition.x;
		
		trail.localPosition = trailLocPos;
		trail.sizeDelta = trailScale;
	}
	
	void StartBlowupAnimation () {
		blowUpAnimationStarted = true;
		
		PopulationMeterBlowupAnimation blowupAnimation = GetComponent<PopulationMeterBlowupAnimation> ();
		
		transform.SetChildrenParent (transform.parent);
		
		if (blowupAnimation) {
			blowupAnimation.Launch ();
		}
	}
}
