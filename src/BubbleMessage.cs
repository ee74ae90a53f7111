/*
 * Slides a message bubble between a point above the camera's view and the camera's centre. Show,
 * Hide and the send methods set normPos and comingIn, and LateUpdate reads them each frame. Only
 * the bubble flagged mainInstance persists across scene loads and is reachable through the static
 * sender. Every bubble starts inactive and switches itself off once fully retracted.
 */
using UnityEngine;

using UnityEngine.UI;



public class BubbleMessage : MonoBehaviour
{
	public const float extraHeightAboveScreen = 7;



	public static BubbleMessage instance;



	public AnimationCurve animCurve;

	public float length = .7f;



    public bool mainInstance = true;



    public Text text;



    private float normPos;
    private bool comingIn;



	Vector2 bottomPosition { get { return CameraScript.instance.thisCamera.transform.position; } }
	Vector2 topPos { get { return bottomPosition + Vector2.up * (CameraScript.instance.thisCamera.orthographicSize + extraHeightAboveScreen); } }



	public static void SendBubbleMessage(string message)
    {
		if (BubbleMessage.instance)
			BubbleMessage.instance.SendBubbleMessageInstance (message);
    }



	void Awake ()
    {
		if (mainInstance)
        {
			DontDestroyOnLoad (gameObject);
			instance = this;
		}



		gameObject.SetActive (false);
	}



	void LateUpdate ()
    {
		// Progress moves one unit per length seconds: with length 0.7 and a 0.02 s frame it
		// changes by about 0.029, so the full path takes 0.7 s.
		normPos += (comingIn ? Time.deltaTime : -Time.deltaTime) / length;
		normPos = Mathf.Clamp01(normPos);



		float value = animCurve.Evaluate (normPos);

		// Unclamped, so curve values past 0 or 1 overshoot the ends of the path.
		Vector2 truePos = Vector2.LerpUnclamped (topPos, bottomPosition, value);



		transform.SetXY (truePos);



		if (!comingIn && normPos <= .001f)
			gameObject.SetActive (false);
	}



	public void Hide()
    {
		comingIn = false;
	}
    public void Show()
    {
        comingIn = true;

        normPos = 0;



        gameObject.SetActive(true);
    }



	public void SendBubbleMessageInstance(string message)
    {
		comingIn = true;

		gameObject.SetActive (true);



		text.text = message;



		normPos = 0;
	}

    public void SendBubbleMessageInstance()
    {
        comingIn = true;

        gameObject.SetActive(true);



        normPos = 0;
    }
}
