/*
 * Plays a full-screen fade for scene changes. A singleton CanvasGroup, kept across loads, fades in
 * at fadeSpeed per second of unscaled time. At full opacity it runs and clears its onClose
 * callbacks once, holds for three frames, fades back out and then deactivates itself. A new
 * LoadLevel call reactivates it and resets reached so the cycle repeats.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Game.Audio;

public class FadeTransitionScript : MonoBehaviour
{
	public static FadeTransitionScript instance;

	public AudioClip gameWin;
	public AudioClip gameLose;

	public static AudioSource transitionAudioSource;

	public float fadeSpeed = 3f;

	[HideInInspector]
	public CanvasGroup canvasGroup;
	[HideInInspector]
	public float alpha;

	[HideInInspector]
	public UnityEvent onClose;
	[HideInInspector]
	public bool reached;
	[HideInInspector]
	public int waitForFrames;

	public enum TransitionClip
    {
		GameWin,GameLose	
	}

	

	/// <summary>
	/// Plays no win or lose clip; it only forwards to LoadLevel.
	/// </summary>
	public static void LoadLevelGameEnd(UnityAction action)
	{
		LoadLevel(action);
	}

	public static void LoadLevel(UnityAction action)
	{
		
		if (instance == null)
		{
			GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/GUI/Transitions/FadeOutCanvas"));
		}

		// Reserves 1/fadeSpeed seconds, which is the time a fade-in from 0 to 1 takes: a third of
		// a second at the default speed of 3.
		if (TransitionsManager.TransitionFor(1/instance.fadeSpeed))
		{
			instance.onClose.AddListener(action);
			instance.gameObject.SetActive(true);
			instance.reached = false;
		}
	}

	// Use this for initialization
	void Awake()
    {
		instance = this;

		// Persists the parent object, so the whole canvas hierarchy holding this component
		// survives scene loads.
		DontDestroyOnLoad(transform.parent.gameObject);
		canvasGroup = GetComponent<CanvasGroup>();
		canvasGroup.alpha = 0;
		alpha = 0;

		if (onClose == null)
			onClose = new UnityEvent();
	}

	

	// Update is called once per frame
	void Update()
	{
		if (waitForFrames > 0)
		{
			waitForFrames--;
			return;
		}

		alpha = Mathf.MoveTowards(alpha,(reached)? 0 : 1, fadeSpeed * Time.unscaledDeltaTime);
		canvasGroup.alpha = alpha;
		// Crossing 0.999 on the way up runs the callbacks. Below 0.001 on the way down, the object
		// is hidden.
		if (alpha> .999f)
        {
			if (!reached)
			{
				onClose.Invoke();
				onClose.RemoveAllListeners();
				reached = true;
				// Holds full opacity for three frames before fading back out.
				waitForFrames = 3;

			}
		}
		else
			if (reached && alpha < .001f)
			gameObject.SetActive(false);
	}
}
