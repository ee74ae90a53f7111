/*
 * Drives the end-screen sequence. PopEndScreen additively loads the end-screen scene unless an
 * instance already exists, and hides the bottom UI. The loaded instance registers itself in Awake
 * and, in Start, plays a cinematic toward pointOfInterest when one was set. After timePreVictory
 * unscaled seconds, Update shows either the singleplayer or the multiplayer end-screen root, then
 * disables itself so this happens only once. The static timing values are shared with the
 * slow-motion component and can be overwritten through EndScreenSettings.Set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Game.EndScreen;
using Game.Audio;
using Game;

public class BadgePerson : MonoBehaviour
{
    [System.Serializable]
    public class EndScreenSettings
    {
        public float timePreVictory; 
        public float timePreSlowMo; 
        public void Set()
        {
            BadgePerson.timePreSlowMo = timePreSlowMo;
            BadgePerson.timePreVictory = timePreVictory;
            Debug.Log("Set");
        }
    }
    /// <summary>
    /// NaN means no point is set. Start consumes the value and resets it to NaN so a later load
    /// does not reuse it.
    /// </summary>
    public static float pointOfInterest = float.NaN;

    public static float timePreVictory = 1f;
    public static float timePreSlowMo = 1f;

    public static BadgePerson instance; 

    public Transform singleplayerEndScreen;
    public Transform multiplayerEndScreen;
    [HideInInspector]
    public float waitTill;
    [HideInInspector]
    public CinematicsDirector cinDirector;

    public static void PopEndScreen()
    {
        Debug.Log("Popup requested");
        if (instance == null)
        {
            SceneManager.LoadScene("EndScreenPerson", LoadSceneMode.Additive);
        }
        BottomUI.HideUIFor(999999f);
    }

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        cinDirector = GetComponent<CinematicsDirector>();
        if (cinDirector && !float.IsNaN(pointOfInterest))
        {
            cinDirector.cinematicPoints[0].endPos = pointOfInterest;
            pointOfInterest = float.NaN;
            // waitTill stays zero when no cinematic plays, so Update shows the end screen on its
            // first frame.
            waitTill = Time.unscaledTime + timePreVictory;
            cinDirector.PlayCinematic(0);
        }
    }
    public void Update()
    {
        if (waitTill <= Time.unscaledTime)
        {
            enabled = false;
            // The multiplayer layout is chosen while multiplayer is active, or if it was active
            // within the last 3 seconds of real time.
            if(MultiplayerManager.isActive || Mathf.Abs(MultiplayerManager.timeOfLastMultiplayerActive - Time.realtimeSinceStartup) < 3)
            {
                singleplayerEndScreen.gameObject.SetActive(false);
                multiplayerEndScreen.gameObject.SetActive(true);
                
            }
            else
            {
                singleplayerEndScreen.gameObject.SetActive(true);
                multiplayerEndScreen.gameObject.SetActive(false);
            }
        }
    }  

    public void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
    {
        if(loadMode == LoadSceneMode.Single)
        {
            Destroy(gameObject);
        }
    }
}
