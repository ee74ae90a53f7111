/*
 * Runs a two-gate loading screen through closing, waiting and opening states, all driven from
 * Update on unscaled time. While closing, the gates slide together along a curve. Once timeAlong
 * passes 1, it locks and, one time only, bangs, shakes the screen and bursts particles. Past 2.5
 * it moves into transition mode, invokes the close callback once and starts waiting. Waiting
 * counts down only after openingCondition has held on five frames; it then unlocks the visuals and
 * switches to opening, which moves the gates apart and destroys the object.
 */
using UnityEngine;
using UnityEngine.Events;
using Game.Audio;
using UnityEngine.UI;

public class NetworkLoadingScreen : MonoBehaviour
{
	public static NetworkLoadingScreen instance;

	public enum State { closing, waiting, opening};

	[HideInInspector]
	public State currentState;

	public const float spawnDistance = 25;
	public const float rotationLength = .4f;


	public Transform topGate;
	public Transform bottomGate;
	public AnimationCurve closingCurve;

	public float length;
	[HideInInspector]
	public NetworkingLoadingScreenLockVisual locks;
	
	public Camera transitionCam;
	public Transform levelInfoCarrier;
	public float timeToWait;

	CircleTransitionScript.OpenCondition openingCondition;

	UnityAction onClose;

	public float timeAlong;


	int framesToWaitBeforeOpening;

	bool shakeHappened;

	public ParticleSystem particleSystem;

	// Use this for initialization
	void Awake ()
	{
		instance = this;
		timeAlong = 0;
		framesToWaitBeforeOpening = 4;
		currentState = State.closing;
		shakeHappened = false;
		AudioManager.Intialize();
		locks = GetComponent<NetworkingLoadingScreenLockVisual>();
	}
	public static bool StartPreGameScreenAllowed()
	{
		// True when there is no screen, or once the screen is opening and timeAlong, which counts
		// down from 1, is below 0.91, meaning at least 9% of the opening time has passed.
		return instance == null || instance.currentState == State.opening && instance.timeAlong < .91f;
	}
	public void Intialize(UnityAction onClose, CircleTransitionScript.OpenCondition openingCondition)
	{	
		this.openingCondition = openingCondition;
		this.onClose = onClose;
		framesToWaitBeforeOpening = 4;
		enabled = true;
		gameObject.SetActive(true);
		currentState = State.closing;
		// Needs CameraScript.instance to exist, because the laugh sound is placed at the camera's
		// x position.
		UnitVoiceAudio.PlayShamanLaugh(CameraScript.instance.transform.position.x);
    }
	float timeToReallyStart;

	/// <summary>
	/// Runs the screen with a no-op close callback and an opening that holds until the final
	/// countdown's real length, 3 × 2 = 6 seconds, has passed.
	/// </summary>
	public void TestIntialize()
	{
		Intialize(ThrowAwayFunc,testFunc);
		timeToReallyStart = Time.unscaledTime + NetworkingFinalTimer.realFinalTimerLength;
	}

	void ThrowAwayFunc()
    {

    }

	bool testFunc()
    {
		return Time.unscaledTime > timeToReallyStart;
	}
	// Update is called once per frame
	void Update ()
	{
		if (currentState == State.waiting)
		{
			if(openingCondition())
            {
				// Counts only the frames on which the condition holds: 4 drops below 0 on the
				// fifth such frame.
				framesToWaitBeforeOpening--;
				if (framesToWaitBeforeOpening < 0)
				{
					locks.locking = false;
					// timeToWait is set to 1.5 when closing ends. The glow starts unlocking once
					// less than 0.5 s remains, and the gates open when it goes negative.
					timeToWait -= Time.unscaledDeltaTime;
					locks.selfLoadComplete = true;
					if (timeToWait < NetworkingLoadingScreenLockVisual.timeForGlowComplete)
						locks.StartUnlock();
					
					if (timeToWait < 0)
					{
						currentState = State.opening;
						timeAlong = 1;
					}
				}
			}
		}
		else
		if (currentState == State.closing)
		{
			// Progress is measured in units of length seconds. With length 1, the gates meet at 1
			// s and the screen stays closed until 2.5 s.
			timeAlong += Time.unscaledDeltaTime / length;
			float t = closingCurve.Evaluate(timeAlong);
			topGate.SetLocalY(Mathf.Lerp(spawnDistance, 0, t));
			// The literal -25 mirrors spawnDistance on the opposite side, so both gates meet at
			// local y 0.
			bottomGate.SetLocalY(Mathf.Lerp(-25, 0, t));

			// Keeps the music silenced on every closing frame; the opening state sets it back to
			// full.
			BackgroundMusic.targetVolume = 0;
			
			if (timeAlong > 1)
            {
				locks.locking = true;
				if (!shakeHappened)
				{
					shakeHappened = true;
					OtherSFX.PlayLoginScreenDoorBang();
					ScreenShake.ShakeFor(rotationLength, .5f);
					particleSystem.Emit(1000);
				}
				if (timeAlong > 2.5f)
				{
					// Starts the 1.5-second wait that the waiting state counts down.
					timeToWait = 1.5f;
					TransitionMode();
					currentState = State.waiting;
					if (onClose != null)
                    {
						onClose.Invoke();
						onClose = null;
                    }
				}
			}
			
			

		}
		else if(currentState == State.opening)
        {
			BackgroundMusic.targetVolume = 1;
			// Runs the same curve in reverse from 1, so the opening takes length seconds.
			timeAlong -= Time.unscaledDeltaTime / length;
			float t = closingCurve.Evaluate(timeAlong);
			topGate.SetLocalY(Mathf.Lerp(spawnDistance, 0, t));
			bottomGate.SetLocalY(Mathf.Lerp(-25, 0, t));


			
			if (timeAlong <= 0)
            {
				Destroy(gameObject);
            }
		}
	}



	/// <summary>
	/// Persists the screen across scene loads and copies the main camera's position, size and
	/// culling mask to its own camera. It then moves the level info under the top gate and moves
	/// this object to a fixed position.
	/// </summary>
	void TransitionMode()
    {
		DontDestroyOnLoad(gameObject);
		transitionCam.transform.parent.SetXY(CameraScript.instance.transform.position);
		transitionCam.orthographicSize = CameraScript.instance.thisCamera.orthographicSize;
		transitionCam.cullingMask = CameraScript.instance.thisCamera.cullingMask;
		transitionCam.gameObject.SetActive(true);
        if (levelInfoCarrier != null)
            levelInfoCarrier.transform.SetParent(topGate);
		gameObject.transform.SetXY(new Vector2(-1505, -1251));
	}
}
