/*
 * Keeps a global pause flag. Outside multiplayer, its setter freezes Time.timeScale on pause and
 * restores the saved scale on unpause, then raises the static OnPauseChange event. Each instance
 * subscribes in Awake and forwards the state to its own onPause or onUnPause. Escape toggles the
 * pause through SetPause, which checks CanPause first.
 */
using UnityEngine;
using UnityEngine.Events;

public class PauseScript : MonoBehaviour
{
	public const float fixedDeltaTime = 1f / 50f;

    public static UnityEvent OnPauseChange;
    public static float timeScaleBeforePause;

    //dynamic pausing data
    public static bool _Pause = false;
    public static bool Paused
    {
        get
        {
            return _Pause;
        }
        set
        {
            if(_Pause == value)//if updating for no reason, dont bother
                return;
            // In multiplayer only the flag and the event change, and the time scale keeps running.
            if (!MultiplayerManager.isActive)
            {
                if (value)
                {
                    // Pausing outside a game returns before the flag is set, so it stays false and
                    // no event fires.
                    if (!PlayerScript.inGame)
                        return;
                    if (!_Pause)//save time scale
                        timeScaleBeforePause = Time.timeScale;
                    // Example: a scale of 0.5 is saved, held at 0 while paused, and restored to
                    // 0.5 on unpause.
                    Time.timeScale = 0f;
                }
                else
                    Time.timeScale = timeScaleBeforePause;
            }

            _Pause = value;
            if (OnPauseChange != null)
                OnPauseChange.Invoke();
        }
    }

    public UnityEvent onPause;
    public UnityEvent onUnPause;

    //pause menu instantiation
    public bool intializeMenu = true;
    public static bool CanPause()
    {
        // All three conditions must hold; the middle one passes on the pregame screen's permission
        // or after one second of game time.
        bool a = PlayerScript.inGame && //in a game 
            (PreGameScreen.PauseAllowed() || PlayerScript.gameTime > 1f) && //time has past since the game has begun and all flags on pregame screen are complete
            DialogueSystem.canPause;//dialogue allows pause
        return a;
    }

    public static void AddOnPauseChange(UnityAction func)
    {
        if (OnPauseChange == null)
            OnPauseChange = new UnityEvent();
        OnPauseChange.AddListener(func);
    }

    public static void RemoveOnPauseChange(UnityAction func)
    {
        if (OnPauseChange != null)
            OnPauseChange.RemoveListener(func);
    }

    public void Awake()
    {
        AddOnPauseChange(PauseChanged);
    }

    private void OnDestroy()
    {
        RemoveOnPauseChange(PauseChanged);
    }

    public void Start()
    {
        // Raises the matching event at once, since the instance may be created while the game is
        // already paused.
        if (Paused)
            onPause.Invoke();
        else
            onUnPause.Invoke();

        if (intializeMenu)
            PauseMenu.Intialize();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            AlternatePause();
    }

    public void SetPause(bool pause)
    {
        // The same check gates unpausing, so when it fails the pause cannot be lifted here either.
        if (!CanPause())
            return;
        UnitControl.instance.Release();
        Paused = pause;
    }
    public void AlternatePause()
    {
        SetPause(!Paused);
        // The button sound plays even when SetPause refuses the change.
        Game.Audio.OtherSFX.PlayUIButton();
    }

    public void PauseChanged()
    {
        if (Paused)
        {
            onPause.Invoke();
        }
        else
        {
            onUnPause.Invoke();
        }
    }
}
