/*
 * Shows a countdown label that steps 3, 2, 1, 0 at half speed: timeLeft drops by one unit every
 * two seconds of scaled game time. Each change of the whole number updates the text and plays a
 * countdown sound, with a longer sound at zero. Within each unit, the text's scale follows
 * ScaleCurve and its colour moves from startColor to endColor.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Audio;


public class NetworkingFinalTimer : MonoBehaviour
{
	public const int visualCountdownLength = 3;
    public const float realTimeScale = 2;
	public const float realFinalTimerLength = visualCountdownLength * realTimeScale;
	public AnimationCurve ScaleCurve;
	public float scaleMulti = 3;

	public Color startColor;
	public Color endColor;
	float timeLeft;
	int timeOfLastReset;
	Text text;
	Vector3 originalScale;


	// Use this for initialization
	void Awake ()
	{
		timeLeft = visualCountdownLength;
		originalScale = transform.localScale;
		text = GetComponent<Text>();
	}

    private void OnEnable()
    {
		// Starts one above the shown number, so the drop to 3 comes after one step and plays a
		// sound like every later tick.
		timeLeft = visualCountdownLength + 1;
		timeOfLastReset = (int)timeLeft;
		text.text = visualCountdownLength.ToString();
	}

    // Update is called once per frame
    void Update ()
	{
		timeLeft -= Time.deltaTime / realTimeScale;
		// Clamping at 0 stops further ticks once zero has been shown.
		timeLeft = Mathf.Clamp(timeLeft, 0, visualCountdownLength + 1);
		
		if ((int)timeLeft < timeOfLastReset)
		{
			timeOfLastReset = (int)timeLeft;
			text.text = ((int)timeLeft).ToString();
			if ((int)timeLeft == 0)
				OtherSFX.PlayLoginScreenLongerCountdown(CameraScript.instance.transform.position.x);
			else
				OtherSFX.PlayLoginScreenCountdown(CameraScript.instance.transform.position.x);

		}
		
		// x rises from 0 to 1 across each displayed unit; for example, timeLeft 2.25 gives x =
		// 0.75.
		float x = 1 - (timeLeft % 1);

		float m = ScaleCurve.Evaluate(x);
		
		transform.localScale = originalScale * scaleMulti * m;

		
		text.color = Color.Lerp(startColor, endColor, x);
	}
}
