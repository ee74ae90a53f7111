/*
 * Runs a chain of alpha fades on this object's CanvasGroup, and can freeze or resume gameplay.
 * Each FadeSession gives a duration and a target alpha. Update interpolates from the alpha the
 * session began with and, once the duration has passed, invokes that session's OnReach, which may
 * call NextTransition to start the next session. Timing uses unscaled time, so fades keep running
 * at a time scale of zero. The static freeze pair share allRabbits: freezing deactivates and
 * records every active BunnyAgeHandler, and unfreezing reactivates the recorded ones and
 * re-enables camera and unit control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.AI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class FadingCanvas : MonoBehaviour
{
    [Serializable]
    public class FadeSession
    {
        public float timeToFade = 1;
        public float targetAlpha;
        public UnityEvent OnReach;
    }

    public static BunnyAgeHandler[] allRabbits;
    [SerializeField] private GameObject skipButtonCanvas;
    [SerializeField] private List<FadeSession> fadeSessions;
    [HideInInspector] private int index;
    [HideInInspector] private CanvasGroup canvasGroup;
    [HideInInspector] private float fadeStart;
    [HideInInspector] private float fadeLength;
    [HideInInspector] private float beginAlpha;
    [HideInInspector] private float endAlpha;

    public static void StaticCallFreeze()
    {
        // Rabbits from an earlier freeze are restored first, because FindObjectsOfType skips
        // inactive objects and would otherwise drop them from allRabbits.
        StaticUnFreeze();
        allRabbits = FindObjectsOfType<BunnyAgeHandler>();
        foreach(BunnyAgeHandler rabbit in allRabbits)
        {
            rabbit.gameObject.SetActive(false);
        }

        CameraScript.instance.enabled = false;
        UnitControl.instance.enabled = false;
    }

    public static void StaticUnFreeze()
    {
        try
        {
            if (allRabbits != null)
            {
                foreach(BunnyAgeHandler rabbit in allRabbits)
                {
                    // Rabbits destroyed while frozen compare equal to null and are skipped.
                    if (rabbit == null) continue;
                    rabbit.gameObject.SetActive(true);
                    // Awake and Start are called by hand to reinitialise each rabbit after
                    // reactivation.
                    rabbit.Awake();
                    rabbit.Start();
                }
            }

            Game.Audio.StoryTeller.Intrupt();
        }
        catch(Exception)
        {
        }
        // Any exception from the rabbits or the narrator is swallowed above, so these two lines
        // still run.
        CameraScript.instance.enabled = true;
        UnitControl.instance.enabled = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // The parent is kept across scene loads so a fade can cover a level change; the skip
        // button canvas sits outside that hierarchy and is kept separately.
        DontDestroyOnLoad(transform.parent.gameObject);
        if (skipButtonCanvas != null)
        {
            DontDestroyOnLoad(skipButtonCanvas);
        }
        if (fadeSessions.Count > 0)
        {
            SetFadeSession(fadeSessions[0]);
        }
    }

    private void OnDestroy()
    {
        // The separately kept canvas would otherwise outlive this object.
        if (Application.isPlaying && skipButtonCanvas != null)
        {
            Destroy(skipButtonCanvas);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (index >= fadeSessions.Count)
        {
            return;
        }
        // index is captured because OnReach may call SetFadeSession, which moves index; the
        // clearing below then targets the session that fired.
        int current = index;
        // Example: a 2 second session checked 1.5 seconds after it began gives progress 0.75; Lerp
        // clamps past 1, so the alpha then rests at the target.
        float progress = Time.unscaledTime - fadeStart;
        progress /= fadeLength;
        canvasGroup.alpha = Mathf.Lerp(beginAlpha, endAlpha, progress);

        // A session not found in the list sets index to -1; it still fades but never fires events.
        if (progress > 1 && current >= 0 && fadeSessions[index].OnReach != null)
        {
            fadeSessions[current].OnReach.Invoke();
            // Clearing makes OnReach fire at most once per session.
            fadeSessions[current].OnReach = null;
        }
    }

    public void EnableFarmerTutorial()
    {
        FarmerTutorial.enableTutorial = true;
    }
    public void EnableSoldierTutorial()
    {
        SoldierTutorial.enableTutorial = true;
    }

    public void DestroySkipButton()
    {
        Destroy(skipButtonCanvas);
    }

    public void NextTransition()
    {
        // Must not be called while the last session is current, because index + 1 would be out of
        // range.
        SetFadeSession(fadeSessions[index + 1]);
    }

    public void FreezeGame(bool wait)
    {
        StartCoroutine(CallFreezeWithWait());
    }

    IEnumerator CallFreezeWithWait()
    {
        // Waits while the current level is anything other than MainLevel, then freezes.
        yield return new WaitWhile(InGame);
        CallFreeze();
    }

    bool InGame()
    {
        return LevelLoader.currentLevel != LevelLoader.LevelName.MainLevel;
    }

    private void CallFreeze()
    {
        StaticCallFreeze();
    }

    public void UnFreeze()
    {
        StaticUnFreeze();
    }
    

    public void SetFadeSession(FadeSession session)
    {
        fadeStart = Time.unscaledTime;
        fadeLength = session.timeToFade;
        // Starting from the present alpha lets a new fade continue from wherever the previous one
        // stopped.
        beginAlpha = canvasGroup.alpha;
        endAlpha = session.targetAlpha;

        index = fadeSessions.IndexOf(session);
    }

    public void LoadLevel()
    {
        LevelLoader.LoadLevel(LevelLoader.LevelName.MainLevel);
    }

    public void LoadStartScren()
    {
        LevelLoader.LoadLevel(LevelLoader.LevelName.StartScreen);
    }

    public void LoadStory()
    {
        LevelLoader.LoadLevel(LevelLoader.LevelName.Map);
    }

    public void LoadAndDestroy()
    {
        // Unfreezing first restores rabbits and controls before the level loads; the persistent
        // parent is then destroyed.
        UnFreeze();
        Game.Audio.StoryTeller.Intrupt();
        LevelLoader.LoadLevel(LevelLoader.LevelName.MainLevel);

        Destroy(transform.parent.gameObject);
    }

    public void DestroyObject(GameObject obj)
    {
        Destroy(obj);
    }
}
