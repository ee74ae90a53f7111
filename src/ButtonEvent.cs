/*
 * Extends the offset button with a UnityEvent fired on release, plus public scene-navigation
 * methods that can be wired to it: map, start game, multiplayer login, start screen, quit,
 * settings, links, and network restart or exit. Local scene changes go through
 * CircleTransitionScript.LoadLevel with a callback that calls LevelLoader.LoadLevel, so the switch
 * happens as part of the transition. An optional highlight text turns white while the pointer is
 * over the button and returns to the color captured in Awake.
 */
using Game.Audio;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonEvent : ButtonWithTextOffset
{
    public UnityEvent onClick;
    public Text highlightText;

    Color originalColor;

    public override void Awake()
    {
        base.Awake();
        // Prepared here so the UI click sound played in OnRelease has its audio manager set up.
        Game.Audio.AudioManager.Intialize();
        alphaOnNonInteractable = true;
        // The color is cached only when a highlight text is assigned, and MouseOver checks the
        // same field before restoring it.
        if (highlightText)
            originalColor = highlightText.color;
    }

    public override void OnRelease()
    {
        base.OnRelease();
        // Listeners run after the base release handling and before the click sound plays.
        onClick.Invoke();
        OtherSFX.PlayUIButton();
    }

    public void OpenMap()
    {
        CircleTransitionScript.LoadLevel(delegate
        {
            LevelLoader.LoadLevel(LevelLoader.LevelName.Map);
        }, false);
    }

    public void StartGame()
    {
        // Once the first level has been won, starting goes straight to the map. Otherwise level 0
        // is loaded directly through its own LoadLevel, without the circle transition.
        if (LevelManager.levels[0].alreadyWon)
        {
            CircleTransitionScript.LoadLevel(delegate
            {
                LevelLoader.LoadLevel(LevelLoader.LevelName.Map);
            }, false);
        }
        else
        {
            LevelManager.levels[0].LoadLevel(true);
        }
    }

    public void StartMultiplayer()
    {
        CircleTransitionScript.LoadLevel(delegate
        {
            LevelLoader.LoadLevel(LevelLoader.LevelName.LoginScreen);
        }, false);
    }

    public void StartScreen()
    {
        CircleTransitionScript.LoadLevel(delegate
        {
            LevelLoader.LoadLevel(LevelLoader.LevelName.StartScreen);
        }, false);
    }

    public override void MouseOver(bool mousingOver)
    {
        base.MouseOver(mousingOver);
        if (highlightText)
            highlightText.color = mousingOver ? Color.white : originalColor;
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void NetworkRestart()
    {
        // Unpauses and ends the current game with NoReason before restarting. The restart itself
        // only runs when a local networking player exists.
        PauseScript.Paused = false;
        PlayerScript.EndGame(PlayerScript.GameEndReason.NoReason);
        if (NetworkingPlayer.localPlayer)
            NetworkingPlayer.localPlayer.Restart(true);
    }

    public void NetworkLoginScreen()
    {
        PauseScript.Paused = false;
        PlayerScript.EndGame(PlayerScript.GameEndReason.NoReason);
        // This reads NetworkingUI.localPlayer rather than NetworkingPlayer and loads the login
        // scene by its string name.
        if (NetworkingUI.localPlayer)
            NetworkingUI.localPlayer.LoadScene(LevelLoader.LevelStringName(LevelLoader.LevelName.LoginScreen));
    }
    public void NetworkingStartScreen()
    {
        PauseScript.Paused = false;
        PlayerScript.EndGame(PlayerScript.GameEndReason.NoReason);
        // Both host and client are stopped, so whichever role this instance held is shut down
        // before the start screen loads through the circle transition.
        NetworkManager.singleton.StopHost();
        NetworkManager.singleton.StopClient();
        CircleTransitionScript.LoadLevel(delegate
        {
            LevelLoader.LoadLevel(LevelLoader.LevelName.StartScreen);
        }, false);


    }

    public void ShowSettings()
    {
        SettingsMenu.ShowSettingsMenu();
    }

    /// <summary>
    /// Hands the given url to the platform's default handler.
    /// </summary>
    public void OpenLink(string url)
    {
        Application.OpenURL(url);
    }
}
