/*
 * Runs the screen between multiplayer rounds. It shows bestOf crowns per player, lit by each
 * score, and counts down to the next round. When the timer runs out, the server's local player
 * restarts. Reaching bestOf wins, or losing the multiplayer session, switches to the final end
 * screen instead. StartEndScreen and restartInitiated are shared between Update and outside
 * callers, so the final screen opens only once and no restart follows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetworkingRoundSystem : MonoBehaviour
{
    public static NetworkingRoundSystem instance;

    public Transform roundsEndscreen;
    public Transform finalEndscreen;

    [HideInInspector] public bool finalEndscreenEnabled;



    public CrownSignSettings crownSignSettings;
    [System.Serializable]
    public class CrownSignSettings
    {
        public LoopedAnimation p1RefrenceCrown;
        public LoopedAnimation p2RefrenceCrown;
        public Color inactiveCrownColor;
        public float distanceBetweenSigns = 4;
        public Text p1Name;
        public Text p2Name;
    }
    /// <summary>
    /// Both the number of crowns per player and the score that ends the match.
    /// </summary>
    public static int bestOf = 2;

    [HideInInspector] public LoopedAnimation[] p1VictorySigns;
    [HideInInspector] public LoopedAnimation[] p2VictorySigns;

    
    public RestartSettings restartSettings;
    [System.Serializable]
    public class RestartSettings
    {
        public Text timerDisplayer;
        public int timeForNextRound = 7;
    }
    [HideInInspector] public float startTime;


    [HideInInspector] public bool restartInitiated;

    /// <summary>
    /// Ignored when no round system exists.
    /// </summary>
    public static void EnemyDisconnected()
    {
        if (instance)
        {
            instance.StartEndScreen();
        }
    }

    void Awake()
    {
        instance = this;
        finalEndscreenEnabled = false;
    }

    /// <summary>
    /// Builds the crown rows. The reference crowns fill slot 0 and clones fill the rest. Every
    /// crown in both rows gets the p1 reference's x plus i spacing; with x 10, spacing 4 and bestOf
    /// 3 the crowns sit at 10, 14 and 18.
    /// </summary>
    void Start()
    {
        restartInitiated = false;
        p1VictorySigns = new LoopedAnimation[bestOf];
        p2VictorySigns = new LoopedAnimation[bestOf];
        float xPos = crownSignSettings.p1RefrenceCrown.transform.position.x;
        p1VictorySigns[0] = crownSignSettings.p1RefrenceCrown;
        p2VictorySigns[0] = crownSignSettings.p2RefrenceCrown;
        for (int i = 1; i < bestOf; i++)
        {
            p1VictorySigns[i] = Instantiate(crownSignSettings.p1RefrenceCrown.gameObject, crownSignSettings.p1RefrenceCrown.transform.parent).GetComponent<LoopedAnimation>();
            p2VictorySigns[i] = Instantiate(crownSignSettings.p2RefrenceCrown.gameObject, crownSignSettings.p2RefrenceCrown.transform.parent).GetComponent<LoopedAnimation>();
            p1VictorySigns[i].spriteRend.color = Color.white;
            p2VictorySigns[i].spriteRend.color = Color.white;
        }
        for (int i = 0; i < bestOf; i++)
        {
            p1VictorySigns[i].transform.SetX(xPos + i * crownSignSettings.distanceBetweenSigns);
            p2VictorySigns[i].transform.SetX(xPos + i * crownSignSettings.distanceBetweenSigns);
        }

        startTime = Time.unscaledTime;

        crownSignSettings.p1Name.text = NetworkingPlayer.localPlayer.playerName;
        crownSignSettings.p2Name.text = NetworkingPlayer.otherPlayer.playerName;

        // Plays the win or loss clip according to the last round's result.
        if (PlayerScript.EndGameInformation.won)
        {
            Game.Audio.EndScreenAudio.PlayWinningMultiplayerClip();
        }
        else
        {
            Game.Audio.EndScreenAudio.PlayLosingMultiplayerClip();
        }
    }

    bool p1ScoreChanged;
    bool p2ScoreChanged;

    void Update()
    {
        // Once a restart or the final screen has begun, the timer text is blanked and nothing else
        // updates.
        if (restartInitiated)
        {
            restartSettings.timerDisplayer.text = string.Empty;
            return;
        }
        for (int i = 0; i < p1VictorySigns.Length; i++)
        {
            // Lights crown i when the score is above i. A score of 1 with bestOf 2 lights the
            // first crown and greys the second.
            if (NetworkingUI.thisPlayerScore > i)
            {
                p1VictorySigns[i].enabled = true;
                p1VictorySigns[i].spriteRend.color = Color.white;
            }
            else
            {
                p1VictorySigns[i].spriteRend.color = crownSignSettings.inactiveCrownColor;
            }
            if (NetworkingUI.otherPlayerScore > i)
            {
                p2VictorySigns[i].enabled = true;
                p2VictorySigns[i].spriteRend.color = Color.white;
            }
            else
            {
                p2VictorySigns[i].spriteRend.color = crownSignSettings.inactiveCrownColor;
            }
        }

        // Reaching bestOf, or the other player having left, ends the match and shows the final
        // screen instead of counting down to another round.
        if (NetworkingUI.thisPlayerScore >= bestOf || NetworkingUI.otherPlayerScore >= bestOf || !MultiplayerManager.isActive)
        {
            // Because restartInitiated is now set, the countdown below cannot also trigger a
            // restart this frame.
            restartInitiated = true;
            StartEndScreen();
        }

        // Rounds elapsed time up, so after 2.3 seconds a timeForNextRound of 7 shows 4.
        int timeSinceStart = Mathf.CeilToInt(Time.unscaledTime - startTime);
        int remainingTime = restartSettings.timeForNextRound - timeSinceStart;
        restartSettings.timerDisplayer.text = Mathf.Max(0, remainingTime).ToString();

        if (!restartInitiated && remainingTime <= 0)
        {
            restartInitiated = true;
            // Only the server's local player sends the restart; the other client just stops
            // counting.
            if (NetworkingPlayer.serverPlayer == NetworkingPlayer.localPlayer)
            {
                NetworkingPlayer.localPlayer.Restart(false);
            }
        }

        // Runs once per component lifetime. It plays the appearing sound once per point gained,
        // and each pass enables the scale animation on the crown for the newest score, clamped
        // into the array.
        if (!p1ScoreChanged && NetworkingUI.thisPlayerScore > NetworkingUI.thisPlayerPreviousScore)
        {
            p1ScoreChanged = true;
            for (int i = NetworkingUI.thisPlayerPreviousScore; i < NetworkingUI.thisPlayerScore; i++)
            {
                ScaleOverTime scale = p1VictorySigns[Mathf.Clamp(NetworkingUI.thisPlayerScore - 1, 0, p1VictorySigns.Length - 1)].GetComponent<ScaleOverTime>();
                Game.Audio.EndScreenAudio.PlayCarrotAppearingSound();

                if (scale != null)
                    scale.enabled = true;
            }
        }
        if (!p2ScoreChanged && NetworkingUI.otherPlayerScore > NetworkingUI.otherPlayerPreviousScore)
        {
            p2ScoreChanged = true;
            for (int i = NetworkingUI.otherPlayerPreviousScore; i < NetworkingUI.otherPlayerScore; i++)
            {
                ScaleOverTime scale = p2VictorySigns[Mathf.Clamp(NetworkingUI.otherPlayerScore - 1, 0, p2VictorySigns.Length - 1)].GetComponent<ScaleOverTime>();
                Game.Audio.EndScreenAudio.PlayCarrotAppearingSound();

                if (scale != null)
                    scale.enabled = true;
            }
        }
    }

    /// <summary>
    /// Guarded so a disconnect and a match end arriving together open the final screen and count
    /// the game only once.
    /// </summary>
    public void StartEndScreen()
    {
        if (finalEndscreenEnabled)
            return;

        finalEndscreenEnabled = true;
        restartInitiated = true;
        finalEndscreen.gameObject.SetActive(true);
        GameSave.MultiplayerIncrementGamesPlayed();

        startTime = -5000;
    }

    /// <summary>
    /// Restarts from the local player directly, without the server check that Update applies.
    /// </summary>
    public void DoRestart()
    {
        NetworkingPlayer.localPlayer.Restart(false);
    }
}
