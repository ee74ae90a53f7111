/*
 * Slides an end-screen panel vertically between two heights set from the end-screen camera,
 * following an animation curve over unscaled time. Start sets a delay and, if a point of interest
 * is stored, plays a cinematic toward it. Update then moves normalizedTime forward, or backward
 * while hide is set, and places the object every frame.
 */
using UnityEngine;

using UnityEngine.SceneManagement;




public class PopUpMenu : MonoBehaviour
{
    public static PopUpMenu instance;

    [HideInInspector]
    public bool hide;
    public float yShownFromTop;
    public float yHiddeOffsetFromBot;

    public AnimationCurve movementAnimationCurve;
    public float speed;

    public float normalizedTime;

    [HideInInspector]
    public float waitTill;
    public bool hideOnStart =true;

    /// <summary>
    /// NaN means no point is set, so Start skips the cinematic.
    /// </summary>
    public static float pointOfInterest = float.NaN;
    public static float timePreVictory = 1;


    public static void PopEndScreen()
    {
        // The scene loads only if no instance has run Awake yet, so repeated calls do not stack
        // copies.
        if (instance == null)
            SceneManager.LoadScene("EndScreenPerson", LoadSceneMode.Additive);


    }

    public float yHiddenPos
    {
        get
        {
            return EndScreenCamera.camera.transform.position.y + EndScreenCamera.camera.orthographicSize + yShownFromTop;
        }
    }
    public float yShownPos
    {
        get{
            return EndScreenCamera.camera.transform.position.y - EndScreenCamera.camera.orthographicSize + yHiddeOffsetFromBot;
        }
    }
    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start ()
    {
        // Unscaled time keeps the delay running when Time.timeScale is zero. With timePreVictory
        // at 1 the wait is 1.5 s, or 2.85 s with the cinematic.
        waitTill = Time.unscaledTime + 0.5f + timePreVictory;

        CinematicsDirector cine = GetComponent<CinematicsDirector>();
        if (cine && !float.IsNaN(pointOfInterest))
        {
            cine.cinematicPoints[0].endPos = pointOfInterest;
            waitTill += 1.35f; 
            cine.PlayCinematic(0);
        }
        SetNormalizedTime();


        if (!hideOnStart)
        {
            waitTill = 0;
            normalizedTime = 1;
            SetNormalizedTime();
        }

    }

    public void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
    {
        // A non-additive load replaces the scene, so this panel removes itself.
        if (loadMode == LoadSceneMode.Single)
        {
            Destroy(gameObject);
        }
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            ScreenShake.ShakeFor(1,0.5f);
        }

        // With hideOnStart false, the panel stays where Start placed it.
        if (!hideOnStart || waitTill > Time.unscaledTime)
            return;

        normalizedTime += speed * (hide ? -Time.unscaledDeltaTime : Time.unscaledDeltaTime);

        // Clamping to 0..1 keeps the curve inside its range while hide runs it backward toward 0.
        normalizedTime = Mathf.Clamp01(normalizedTime);
        SetNormalizedTime();



    }

    void SetNormalizedTime()
    {
        float animFloat = movementAnimationCurve.Evaluate(normalizedTime);

        // A curve value of 0 gives yShownPos and 1 gives yHiddenPos. LerpUnclamped lets curve
        // values beyond that range overshoot either end.
        transform.SetY(Mathf.LerpUnclamped(yShownPos, yHiddenPos, animFloat));
    }

}
