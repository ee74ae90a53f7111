/*
 * Holds a level at a frozen pre-game screen until the player releases it. Awake stops time and
 * sets up the bunny manager; Update keeps every bunny and queen at a fixed z and releases on
 * Return. Releasing restores time and default z, fires the release listeners once and destroys the
 * screen's root. OnDestroy removes the blockout and restores time in any case.
 */
using Game;
using Game.AI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PreGameScreen : MonoBehaviour {

    public static PreGameScreen instance;

    public static UnityEvent onRelease;
    SpriteRenderer pregameBlockout;

    public Text levelDescription;

    public bool keyboardRelease = true;

    [SerializeField] public bool allowPause = true;

    const float preGameBunnyZPos = -25f;
    static bool zReturnedToDefault;

    /// <summary>
    /// Unlike the minimap's registration methods, this does not remove an earlier copy, so adding
    /// an action twice subscribes it twice.
    /// </summary>
    public static void AddOnRelease(UnityAction action) {

        if (onRelease == null) {
            onRelease = new UnityEvent();
        }
        onRelease.AddListener(action);
    }

    /// <summary>
    /// With no pregame screen present, pausing is allowed.
    /// </summary>
    public static bool PauseAllowed() {
        if (instance) {
            return instance.allowPause;
        }
        return true;
    }

    public static void SilentRelease() {
        if (instance) {
            instance.SilentReleaseGame();
        }
    }

    void Awake() {
        instance = this;
        // Update still runs at time scale 0, so the Return key and the z placement keep working
        // while the game is frozen.
        Time.timeScale = 0;
        zReturnedToDefault = false;
        pregameBlockout = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPregameScreenBlockout().GetComponent<SpriteRenderer>();

        BunnyManager.Intialise();
    }

    // Use this for initialization
    void Start() {

        if (levelDescription) {
            levelDescription.text = PlayerScript.instance.levelStuff.levelDescription;
        }
    }

    // Update is called once per frame
    void Update() {

        if (keyboardRelease && Input.GetKeyDown(KeyCode.Return)) {
            SilentReleaseGame();
        }

        // Runs every frame, so bunnies that appear during the pre-game screen are also moved to
        // the pre-game z.
        SetAllBunniesZPos(preGameBunnyZPos);
    }

    public void RelaseGame() {
        SilentReleaseGame();
        Game.Audio.OtherSFX.PlayUIButton();
    }

    void OnDestroy() {
        
        if (pregameBlockout) {
            Destroy(pregameBlockout.gameObject);
        }
        // Restores normal time even when the screen is destroyed without a release.
        Time.timeScale = 1.0f;
    }

    public void SilentReleaseGame() {
        Time.timeScale = 1;
        SetAllBunniesToDefaultZ();

        if (onRelease != null) {
            onRelease.Invoke();
            // Listeners are cleared after invoking, so each one runs for a single release only.
            onRelease.RemoveAllListeners();
        }
        transform.DestroySuperParent(true);
    }

    public void PlayCarrotGetReady() {
        Game.Audio.EndScreenAudio.PlayMultiplayerRoundCountDown();
    }

    public static void SetAllBunniesZPos(float zPos) {

        // Once the bunnies have been returned to default z, further calls do nothing until the
        // next Awake resets the flag.
        if (zReturnedToDefault) {
            return;
        }

        // Inclusive bound, so the bunny at lastLivingIndex is moved too.
        for (int i = 0; i <= BunnyManager.lastLivingIndex; i++) {
            BunnyManager.bunnies[i].transform.SetZ(zPos);
        }

        if (QueenHealth.instances != null) {
            for (int i = 0; i < QueenHealth.instances.Count; i++) {
                // Queens sit 0.01 further along z than the bunnies.
                QueenHealth.instances[i].transform.SetZ(zPos + 0.01f);
            }
        }
    }

    public static void SetAllBunniesToDefaultZ() {
        zReturnedToDefault = true;

        for (int i = 0; i <= BunnyManager.lastLivingIndex; i++) {
            BunnyManager.bunnies[i].RetrunToDefaultZ();
        }

        if (QueenHealth.instances != null) {
            for (int i = 0; i < QueenHealth.instances.Count; i++) {
                QueenHealth.instances[i].RetrunToDefaultZ();
            }
        }
    }
}
