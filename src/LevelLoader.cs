using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by level name and tells listeners about it: pre-level listeners run before a load
/// is asked for, level-change listeners after a single-mode scene has loaded, and next-scene-start
/// listeners once, after the next single-mode load only. Additive loads (UI, background, end
/// screen person) are not level changes.
/// </summary>
public static class LevelLoader
{
    public enum LevelName
    {
        StartScreen,
        Map,
        LoginScreen,
        MainLevel,
        UI,
        LevelBackground,
        EndScreen
    }

    /// <summary>
    /// The level of the last single-mode scene loaded; a scene whose name is none of the named
    /// levels is a playable level, MainLevel.
    /// </summary>
    public static LevelName currentLevel;

    static UnityEvent preLevelChange = new UnityEvent();
    static UnityEvent onLevelChange = new UnityEvent();
    static UnityEvent onNextSceneStart = new UnityEvent();

    /// <summary>
    /// MainLevel is the first playable level, the one a new game starts with.
    /// </summary>
    public static string LevelStringName(LevelName levelName)
    {
        switch (levelName)
        {
            case LevelName.MainLevel:
                return LevelManager.levels[0].levelName;
            case LevelName.EndScreen:
                return "EndScreenPerson";
            default:
                return levelName.ToString();
        }
    }

    public static void LoadLevel(LevelName levelToLoad)
    {
        LoadLevel(LevelStringName(levelToLoad));
    }

    public static void LoadLevel(string levelName)
    {
        Hook();
        preLevelChange.Invoke();
        SceneManager.LoadScene(levelName);
    }

    public static void AddPreLevelChange(UnityAction action)
    {
        Hook();
        preLevelChange.AddListener(action);
    }

    public static void AddOnLevelChange(UnityAction action)
    {
        Hook();
        onLevelChange.AddListener(action);
    }

    public static void AddOnNextSceneStart(UnityAction action)
    {
        Hook();
        onNextSceneStart.AddListener(action);
    }

    /// <summary>
    /// Subscribes to sceneLoaded once; taking the handler off first keeps it from being added twice.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void Hook()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    static void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
    {
        if (loadMode != LoadSceneMode.Single)
        {
            return;
        }

        currentLevel = LevelName.MainLevel;
        foreach (LevelName levelName in System.Enum.GetValues(typeof(LevelName)))
        {
            if (levelName != LevelName.MainLevel && LevelStringName(levelName) == scene.name)
            {
                currentLevel = levelName;
            }
        }

        onLevelChange.Invoke();

        // Swapped out before the calls, so a listener that adds itself again waits for the scene
        // after this one.
        UnityEvent nextSceneStart = onNextSceneStart;
        onNextSceneStart = new UnityEvent();
        nextSceneStart.Invoke();
    }
}
