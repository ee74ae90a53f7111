/*
 * Plays a circular wipe for scene changes through a singleton that persists across scene loads.
 * LoadLevel claims a slot from TransitionsManager, queues a callback on onClose and starts
 * closing; each frame the wipe is animated by writing the "_Along" shader value. When the close
 * finishes, the callbacks run once and are cleared. The script then waits until openCondition has
 * held on five frames before restarting the clock to animate the opening. A scene load that
 * arrives while the wipe is still closing destroys the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Game.Audio;

public class CircleTransitionScript : MonoBehaviour
{
	public static CircleTransitionScript instance;

	public AudioClip gameWin;
	public AudioClip gameLose;

	public static AudioSource transitionAudioSource;
	Material mat;

	public UnityEvent onClose;

	public Camera transitionCamera;

	public AnimationCurve closeCurve;

	public float transitionTime;
	public const float closeFor = 0;
	public const float openSize = .7073f;
	public const float closedSize = 0;

	[HideInInspector]
	public bool closing;
	[HideInInspector]
	public float timeOfTransitionStart;
	[HideInInspector]
	public int skipFrames;
	[HideInInspector]
	public OpenCondition openCondition;
	public float timeOfTransitionEnd { get { return timeOfTransitionStart + transitionTime; } }
    public delegate bool OpenCondition();

	public enum TransitionClip
	{
		GameWin,GameLose	
	}

    public static bool ReturnTrue()
    {
		return true;
    }

	public static void LoadLevelGameEnd(UnityAction action)
    {
		LoadLevel(action, true);
		if (PlayerScript.EndGameInformation.won)
			DestroyOnPlayStop.PlayClip(instance.gameWin, (AudioPlayer.mute)? 0: 1);
		else
			DestroyOnPlayStop.PlayClip(instance.gameLose, (AudioPlayer.mute) ? 0 : 1);

	}

	public static void LoadLevel(UnityAction action, bool muteSoundTrack = true)
	{
		
		if (instance == null)
		{
			// The prefab's Awake assigns instance during Instantiate, so the lines below can use
			// it.
			GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/GUI/Transitions/LevelSwitchTransition"));
		}

		// Returns false while another transition's reserved time is running, in which case this
		// request and its action are dropped.
		if (TransitionsManager.TransitionFor(instance.transitionTime))
		{
			instance.onClose.AddListener(action);
			instance.timeOfTransitionStart = Time.unscaledTime;
			instance.closing = true;
			instance.openCondition = ReturnTrue;
			if (muteSoundTrack)
				BackgroundMusic.targetVolume = 0;
		}
	}


	/// <summary>
	/// Works the same as LoadLevel, except that the opening waits on the caller's condition instead
	/// of ReturnTrue.
	/// </summary>
	public static void LoadLevelWaitCondition(UnityAction onClsoe, OpenCondition openCondition, bool muteSoundTrack = true)
	{
		
		if (instance == null)
		{
			GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/GUI/Transitions/LevelSwitchTransition"));
		}

		if (TransitionsManager.TransitionFor(instance.transitionTime))
		{
			instance.onClose.AddListener(onClsoe);
			instance.timeOfTransitionStart = Time.unscaledTime;
			instance.closing = true;
			instance.openCondition = openCondition;
			if (muteSoundTrack)
				BackgroundMusic.targetVolume = 0;
		}
	}

	// Use this for initialization
	void Awake()
    {
		instance = this;
        transitionCamera = GetComponentInChildren<Camera>();
		mat = GetComponent<MeshRenderer>().material;
		transitionAudioSource = GetComponent<AudioSource>();
		DontDestroyOnLoad(gameObject);
		openCondition = ReturnTrue;
		// Registered on every Awake of a new instance.
		SceneManager.sceneLoaded += OnSceneLoaded;

	}

	public static void OnSceneLoaded(Scene scene,LoadSceneMode loadMode)
    {
		// The object is destroyed only if the load happens mid-close. Once onClose has run,
		// closing is false and the object survives to play the opening.
		if (instance && instance.closing)
        {
			Destroy(instance.gameObject);
        }
    }

	// Update is called once per frame
	void Update()
	{

		// After a close, waits until openCondition has returned true on five frames, then resets
		// the start time so the opening animation starts from zero.
		if (skipFrames > 0)
		{
			if (openCondition())
			{
				skipFrames--;
			}
			if (skipFrames == 0)	
				timeOfTransitionStart = Time.unscaledTime;
			return;
		}


		// Scales the quad to twice the larger of the camera's half-height and half-width, so it
		// covers the view at any aspect ratio.
		transform.localScale = Vector3.one * 2 * ((transitionCamera.aspect > 1) ? transitionCamera.orthographicSize * transitionCamera.aspect : transitionCamera.orthographicSize);

		float from;
		float to;
		if (closing)
		{
			from = closedSize;
			to = openSize;
		}
		else
		{
			from = openSize;
			to = closedSize;
		}

		// This is the elapsed fraction of transitionTime in unscaled time, so a zero timeScale
		// does not stall it. For example, 0.3 s into a 0.6 s transition gives 0.5.
		float along = (Time.unscaledTime - timeOfTransitionStart) / transitionTime;

		// While closing, the value moves from openSize toward closedSize as the curve rises; while
		// opening, it moves from closedSize toward openSize.
		mat.SetFloat("_Along", Mathf.Lerp(to,from, closeCurve.Evaluate(along)));

		// The queued callbacks fire once, when progress reaches about 1.
		if (closing && along > .9999f)
		{
			onClose.Invoke();
			onClose.RemoveAllListeners();
			skipFrames = 5;
			closing = false;
		}
	}
}
