/*
 * Runs the singleton pause menu that lives in the additively loaded UI scene. Awake subscribes it
 * to PauseScript, and OnPauseChange shows the menu only while paused, returning it to the main
 * panel and turning credits off on unpause. The panel methods switch between the main and
 * confirmation panels. Restart, LoadMap and LoadLoginScreen end the current game and then run
 * their loading steps inside a circle transition callback.
 */
using Game.Difficulty;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour {

    public const string PauseMenuScene = "PauseUI";

    public static PauseMenu instance;

    public bool enableUIButton;

    public RectTransform MainPanel;
    public RectTransform RestartPanel;
    public RectTransform MainMenuPanel;

    [HideInInspector] public DifficultySetter difficultySetter;

    /// <summary>
    /// Loads the UI scene additively only when no menu exists yet; the menu then registers itself
    /// in Awake.
    /// </summary>
    public static void Intialize() {
        if (instance == null) {
            SceneManager.LoadScene(LevelLoader.LevelStringName(LevelLoader.LevelName.UI), LoadSceneMode.Additive);
        }
    }

    void Awake() {
        if (instance != null) {
            var parentScene = transform;
            // A duplicate climbs to its root object and destroys the whole hierarchy, leaving the
            // first menu in place.
            while (parentScene.parent != null) {
                parentScene = parentScene.parent;
            }

            Destroy(parentScene.gameObject);
            return;
        }

        difficultySetter = GetComponentInChildren<DifficultySetter>(true);

        instance = this;
        PauseScript.AddOnPauseChange(OnPauseChange);
        // Called once right away, so the menu starts hidden or shown to match the current pause
        // state.
        OnPauseChange();
    }

    public void Update() {
        if (Input.GetKeyDown(KeyCode.Space)) {
            SettingsMenu.ToggleSettingsMenu();
        }
    }

    public void MainState() {
        MainPanel.gameObject.SetActive(true);
        // The other two panels are optional here, but RestartYouSureState and MainMenuYouSureState
        // use all three.
        if (RestartPanel) {
            RestartPanel.gameObject.SetActive(false);
        }

        if (MainMenuPanel) {
            MainMenuPanel.gameObject.SetActive(false);
        }

    }

    public void RestartYouSureState() {
        MainPanel.gameObject.SetActive(false);
        RestartPanel.gameObject.SetActive(true);
        MainMenuPanel.gameObject.SetActive(false);
    }

    public void MainMenuYouSureState() {
        MainPanel.gameObject.SetActive(false);
        RestartPanel.gameObject.SetActive(false);
        MainMenuPanel.gameObject.SetActive(true);
    }

    void OnPauseChange() {

        // A callback arriving after the menu is gone unsubscribes itself.
        if (instance == null) {
            PauseScript.OnPauseChange.RemoveListener(OnPauseChange);
            return;
        }

        if (!PauseScript.Paused) {
            MainState();
            SetCredits(false);
        }

        instance.gameObject.SetActive(PauseScript.Paused);
        SettingsMenu.HideSettingsMenu();
    }

    public void SetPause(bool pauseState) {

        PauseScript.Paused = pauseState;
        // Sets the pause flag before the click sound and then shows or hides the menu directly;
        // SetPauseSilent does the same without the sound.
        Game.Audio.OtherSFX.PlayUIButton();

        instance.gameObject.SetActive(pauseState);
    }

    public void SetPauseSilent(bool pauseState) {

        PauseScript.Paused = pauseState;
        instance.gameObject.SetActive(pauseState);
    }

    public void ReloadLevel() {
        Restart();
    }

    public void Restart() {
        PauseScript.Paused = false;
        // Time scale is put back to 1 here, so the transition and reload run at normal speed even
        // if something had frozen time.
        Time.timeScale = 1;
        Game.Audio.OtherSFX.PlayUIButton();

        PlayerScript.EndGame(PlayerScript.GameEndReason.Restart);



        // The level load runs inside the circle transition's callback, after EndGame has been
        // called.
        CircleTransitionScript.LoadLevel(() => {
            LevelManager.currentLevel.LoadLevel(false);
        }, true);
    }

    public void LoadMap() {
        Game.Audio.OtherSFX.PlayUIButton();

        PlayerScript.EndGame(PlayerScript.GameEndReason.Restart);
        CircleTransitionScript.LoadLevel(() => {
            // Records the current level's name for LevelSelectionBook before the map loads, and
            // clears the pregame screen and the pause quietly first.
            LevelSelectionBook.levelToLoad = LevelManager.currentLevel.levelName;
            PreGameScreen.SilentRelease();
            SetPauseSilent(false);
            LevelLoader.LoadLevel(LevelLoader.LevelName.Map);
        }, true);
    }

    public void LoadLoginScreen() {
        Game.Audio.OtherSFX.PlayUIButton();

        PlayerScript.EndGame(PlayerScript.GameEndReason.Restart);
        CircleTransitionScript.LoadLevel(() => {
            PreGameScreen.SilentRelease();
            SetPauseSilent(false);
            LevelLoader.LoadLevel(LevelLoader.LevelName.LoginScreen);
        }, true);
    }

    public void SetCredits(bool on) {
        Credits.CreditsState(on, true);
    }

    public void QuitGame() {

        Application.Quit();
    }

    public void ShowSettingsMenu() {
        SettingsMenu.ShowSettingsMenu();
    }

    public void SurrenderMultiplayer() {
        // Unpauses with the click sound and then shows the game-over screen with the surrender
        // reason.
        SetPause(false);
        PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.Surrender);
    }
}
