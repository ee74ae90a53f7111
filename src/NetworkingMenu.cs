/*
 * Drives the multiplayer menu scene, which has two screens. On the login screen the player enters
 * a name and then searches the match maker for a random opponent, hosts or joins a four-digit
 * custom match code, or looks for a game on the local network. On the level-selection screen two
 * connected players choose a level, mark ready and count down to the game. Networking code calls
 * the static instance through OnNetworkConnect, OnNetworkDisconnect and SetLevel. Update polls the
 * NetworkingPlayer objects every frame to sync ready visuals, timers and the game start.
 * FixedUpdate slides the camera to whichever screen is showing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using System.Collections.Generic;
using Game.Audio;

public class NetworkingMenu : MonoBehaviour
{
    public const int listenPort = 14500;

    //static
    public static NetworkingMenu instance;
    /// <summary>
    /// OnNetworkDisconnect shows this message once and then clears it back to empty, so a stale
    /// reason never appears on a later disconnect.
    /// </summary>
    public static string reasonForDisconnect = string.Empty;

    public static string playerName;
    /// <summary>
    /// Set by UpdateNoobMatchStatus: true if the local save marks this player as a noob or the
    /// other player reports isNoob. It limits random picks and locks levels.
    /// </summary>
    public static bool noobMatch = false;
    public static bool beenToLoginScreen = false;
    /// <summary>
    /// Written only by SetLevelLocked. Update reads it every frame to keep the ready button
    /// disabled while a locked level is shown.
    /// </summary>
    public static bool unavailableLevelBecauseOfNoobiness = false;
    /// <summary>
    /// Starts far from any real screen position, so the first FixedUpdate always triggers a slide.
    /// </summary>
    float previousCamTarget = -5000;

    [System.Serializable]
    public struct LoginMenu
    {
        public GameObject loginScreen;
        public InputField lobbyField;
        public Button customLobbyButton;
        public GameObject startLobbyButton;
        public GameObject stopLobbyButton;
        public Button backButton;
        public Button findLocalButton;
        public Button previousPortraitButton;
        public Button nextPortraitButton;
        public LoopedPartAnimation loadingIndicator;

        /// <summary>
        /// Toggles the login controls together while a search is running.
        /// </summary>
        public void SetInteractive(bool interactive)
        {
            lobbyField.interactable = interactive;

            backButton.SetIntractable(interactive);
            backButton.SetIntractable(interactive);
            findLocalButton.SetIntractable(interactive);
        }
    }
    public LoginMenu loginMenu;

    [System.Serializable]
    public struct CustomMatchMenu
    {
        public GameObject customLoginScreen;
        public InputField customLobbyField;
        public Button copyMatchCodeButton;
    }
    public CustomMatchMenu customMatchMenu;

    [System.Serializable]
    public struct LevelSelectionMenu
    {
        public GameObject levelSelectionMenu;
        public Text levelNameDisplayer;
        public Text timer, finalTimer;
        public Text player1Name;
        public Text player2Name;
        /// <summary>
        /// Countdown length in seconds. SetLevel adds one extra second when it restarts the
        /// countdown.
        /// </summary>
        public float timeForGameStart;

        public Sprite levelFallBackSprite;
        public SpriteRenderer levelDisplayer;

        public Button readyButton;
        public Button unReadyButton;

        public Sprite notReadySprite;
        public LoopedPartAnimation p1ReadyVines, p2ReadyVines;
        public ButtonEvent backButton;
        public ButtonEvent skipButton;
        public Text skipButtonDescription;
        public ButtonEvent prevLevelButton;
        public ButtonEvent nextLevelButton;
        public GameObject noobMatchIndicator;
        public NetworkLoadingScreen loadingScreen;
        public Material lockedLevelSpriteMaterial;
        public Material levelSpriteMaterial;
        public Text levelLockedText;

        [HideInInspector]
        public bool enemyReady;

        [HideInInspector]
        public float timeForStart;

        //static index
        public static int levelIndex = 0;
    }

    public LevelSelectionMenu levelSelectionMenu;
    [HideInInspector]
    public List<string> createdIDs;
    public List<string> noobLevels = new List<string>();
    
    public List<string> levels = new List<string>();
    [HideInInspector]
    public Sprite[] levelSprites;
    //sprites correlating to levels
    [HideInInspector]
    public Color[] levelTints;
    //colour correlating to levels. This is for levels without sprites

    bool searching;

    //This is static because i need it for next/prev portrait in multiplayer
    public static int portraitIndex = 0;
    /// <summary>
    /// Whether the shuffle button may be used. In random mode RandomLevel clears it after one use,
    /// matching the "Shuffle 1x" label.
    /// </summary>
    static bool canRandomLevel = false;

    private void Awake()
    {
        instance = this;
        searching = false;

        // Both arrays are sized from levels before the reorder below. The reorder only moves
        // entries, so the count stays the same.
        levelSprites = new Sprite[levels.Count];
        levelTints = new Color[levels.Count];
        createdIDs = new List<string>();

        portraitIndex = GameSave.MultiplayerGetPlayerPortrait();

        Sprite[] allLevelSprites = Resources.LoadAll<Sprite>("Sprites/LevelSelection/LevelPics");

        //move all the noob levels to top
        List<string> noobLevelsOrdered = new List<string>();
        // Walks levels backwards so RemoveAt does not shift indices still to be visited. Each
        // level is moved at most once, because of the break after its first matching noob prefix.
        for (int a = levels.Count - 1; a >= 0; a--)
        {
            for (int b = noobLevels.Count - 1; b >= 0; b--)
            {
                if (levels[a].StartsWith(noobLevels[b]))
                {
                    noobLevelsOrdered.Add(levels[a]);
                    levels.RemoveAt(a);
                    break;
                }
            }
        }
        // Inserting each collected level at index 0 reverses the backwards collection order, so
        // the original relative order returns. Example: [A, N1, B, N2] collects N2 then N1, and
        // the result is [N1, N2, A, B].
        for (int a = 0; a < noobLevelsOrdered.Count; a++)
        {
            levels.Insert(0, noobLevelsOrdered[a]);
        }


        // A level keeps the first sprite whose name starts with the level name, with a white tint.
        // Until a match is found it holds the fallback sprite and a tint graded by position. With
        // 4 levels, index 1 gets the colour (0.25, 0.75, 0.5).
        for (int a = 0; a < levels.Count; a++)
        {
            for (int b = 0; b < allLevelSprites.Length; b++)
            {
                if (allLevelSprites[b].name.StartsWith(levels[a]))
                {
                    levelSprites[a] = allLevelSprites[b];
                    levelTints[a] = Color.white;
                    break;
                }
                levelTints[a] = new Color(a / (float)levels.Count, 1 - a / (float)levels.Count, 0.5f);
                levelSprites[a] = levelSelectionMenu.levelFallBackSprite;
            }
        }
        loginMenu.lobbyField.text = GameSave.MultiplayerGetPlayerName();
    }
    // Use this for initialization
    void Start()
    {
        // If either player object is missing there is no live match, so the match maker is started
        // and custom mode is turned off. Otherwise the scene is being re-entered from a running
        // match and keeps the current mode.
        if (!NetworkingPlayer.serverPlayer || !NetworkingPlayer.clientPlayer)
        {
            NetworkManager.singleton.StartMatchMaker();
            CustomMatchMode(false);
        }
        else
        {
            CustomMatchMode(customMatchMode);
        }

        if (MultiplayerManager.isActive)
        {
            // On return to this scene the local player is marked not ready before level selection
            // is shown.
            NetworkingPlayer.localPlayer.readyStatus = false;
            SetLevelSelection();
        }
        else
        {
            SetLoginMenu();
        }
        beenToLoginScreen = true;
    }

    /// <summary>
    /// Picks a response by context. If the final screen exists it reports the enemy leaving. In a
    /// game, the local player wins by surrender. Anywhere else it shows a bubble message, returns
    /// to the login screen and stops hosting.
    /// </summary>
    public static void OnNetworkDisconnect()
    {
        PauseScript.Paused = false;

        NetworkServer.Reset();


        if (FinalMultiplayerScreenManager.instance != null)
        {
            FinalMultiplayerScreenManager.EnemyDisconnected();
        }
        else if (PlayerScript.inGame)
        {
            if (NetworkingUI.localPlayer != null)
            {
                NetworkingPlayer.otherPlayer.ExecuteGameOver(true, "The enemy disconnected", PlayerScript.GameEndReason.Surrender, NetworkingRoundSystem.bestOf);
            }
        }
        else
        {
            if (!MultiplayerManager.onPurposeDisconnect)
            {
                // Message priority: a non-empty override from MultiplayerManager comes first, then
                // the generic broken-connection text when no reason was stored, then the stored
                // reason. No bubble appears for an intentional disconnect.
                if (MultiplayerManager.overrideReasonForConnectionBreak != null && MultiplayerManager.overrideReasonForConnectionBreak.Length > 0)
                {
                    BubbleMessage.SendBubbleMessage(MultiplayerManager.overrideReasonForConnectionBreak);
                }
                else if (reasonForDisconnect == string.Empty)
                {
                    BubbleMessage.SendBubbleMessage("Hmmmm... It seems that the connection was broken");
                }
                else
                {
                    BubbleMessage.SendBubbleMessage(reasonForDisconnect);
                    reasonForDisconnect = string.Empty;
                }
            }
            if (instance)
            {
                instance.CancelSearch(false);
                instance.SetLoginMenu();
                LevelLoader.LoadLevel(LevelLoader.LevelName.LoginScreen);
            }
            else
            {
                LevelLoader.LoadLevel(LevelLoader.LevelName.LoginScreen);
            }

            MultiplayerManager.instance.StopHost();
        }
    }

    public static void OnNetworkConnect()
    {
        if (instance)
        {
            instance.SetLevelSelection();

            // Only the server pushes its level index, so the client takes the host's choice rather
            // than the other way round.
            if (NetworkingUI.localPlayer == NetworkingUI.serverPlayer)
            {
                NetworkingUI.localPlayer.CallCmdSetlevel(LevelSelectionMenu.levelIndex);
            }
            if (NetworkingPlayer.otherPlayer != null)
            {
                NetworkingPlayer.otherPlayer.RequestSetNameAndPortrait();
            }

            // Each new connection starts with this player not ready.
            instance.SetReady(false);

            EndScreenAudio.PlayCarrotAppearingSound();
        }
    }
    public static void OnMatchAttributesSet()
    {

    }
    public static void UpdateNoobMatchStatus()
    {
        noobMatch = GameSave.MultiplayerPlayerIsNoob();

        if (NetworkingPlayer.otherPlayer && NetworkingPlayer.otherPlayer.isNoob)
        {
            noobMatch = true;
        }
    }
    /// <summary>
    /// Entry point for level changes, including those sent over the network. It updates the name,
    /// sprite and tint, resets ready, and restarts the countdown. With timeForGameStart 20, the
    /// countdown restarts at 21 seconds.
    /// </summary>
    public static void SetLevel(int lvl)
    {
        if (instance)
        {
            UpdateNoobMatchStatus();

            LevelSelectionMenu.levelIndex = lvl;
            instance.levelSelectionMenu.levelNameDisplayer.text = instance.levels[lvl];
            instance.levelSelectionMenu.levelDisplayer.sprite = instance.levelSprites[lvl];
            instance.levelSelectionMenu.levelDisplayer.color = instance.levelTints[lvl];

            if (NetworkingPlayer.localPlayer)
            {
                instance.SetReady(false);
            }

            if (!customMatchMode)
            {
                instance.levelSelectionMenu.timeForStart = Time.time + instance.levelSelectionMenu.timeForGameStart + 1;
            }

            LevelBadgeManager.SetLevel(instance.levels[lvl]);

            // Treats indices below noobLevels.Count as noob levels. This works because Awake moved
            // matching levels to the front. A level is locked only in a noob match and only
            // outside that front block.
            instance.SetLevelLocked(noobMatch && !(LevelSelectionMenu.levelIndex < instance.noobLevels.Count));
        }
    }

    public void StartGame()
    {
        // Destroying this component stops Update from running again. Later SetReady calls then
        // return early through the destroyed-object check.
        Destroy(this);
        UnitControl.instance.enabled = false;
        NetworkingUI.localPlayer.LoadScene(levels[LevelSelectionMenu.levelIndex]);
    }

    public void SetReady(bool ready)
    {
        // `!this` is true once the component has been destroyed. During the final countdown the
        // ready state is frozen.
        if (!this || finalTimerOnline)
            return;

        if (NetworkingPlayer.localPlayer != null)
        {
            float remTime = Mathf.Max(0f, levelSelectionMenu.timeForStart - Time.time);
            // The branch sound plays only on a real change of state, and only when more than one
            // second of countdown remains.
            if (NetworkingPlayer.localPlayer.readyStatus != ready && remTime > 1)
            {
                if (ready)
                {
                    OtherSFX.PlayReadyBranchesIn(CameraScript.instance.transform.position.x);
                }
                else
                {
                    OtherSFX.PlayReadyBranchesOut(CameraScript.instance.transform.position.x);
                }
            }

            NetworkingPlayer.localPlayer.readyStatus = ready;
        }

        // While ready, level navigation and back are locked. When unready, shuffle is re-enabled
        // only if canRandomLevel still allows it.
        if (ready)
        {
            levelSelectionMenu.readyButton.gameObject.SetActive(false);
            levelSelectionMenu.unReadyButton.gameObject.SetActive(true);

            levelSelectionMenu.backButton.SetIntractable(false);
            if (levelSelectionMenu.skipButton != null)
                levelSelectionMenu.skipButton.SetIntractable(false);
            levelSelectionMenu.prevLevelButton.SetIntractable(false);
            levelSelectionMenu.nextLevelButton.SetIntractable(false);
        }
        else
        {
            levelSelectionMenu.readyButton.gameObject.SetActive(true);
            levelSelectionMenu.unReadyButton.gameObject.SetActive(false);

            levelSelectionMenu.backButton.SetIntractable(true);
            if (levelSelectionMenu.skipButton != null)
                levelSelectionMenu.skipButton.SetIntractable(canRandomLevel);
            levelSelectionMenu.prevLevelButton.SetIntractable(true);
            levelSelectionMenu.nextLevelButton.SetIntractable(true);
        }
    }

    public void SetLoginMenu()
    {
        loginMenu.loginScreen.SetActive(true);
        levelSelectionMenu.levelSelectionMenu.SetActive(false);
    }

    public void SetLevelSelection()
    {
        // Re-arms StartQuittingProtocol for this new session.
        quittingProtocolStarted = false;

        if (enabled)
        {
            if (!customMatchMode)
            {
                SetLevel(0);
            }
            else
            {
                SetLevel(LevelSelectionMenu.levelIndex);
            }

            // In random mode the server rolls a level. Any other case reapplies the current index.
            if (NetworkingPlayer.serverPlayer == NetworkingPlayer.localPlayer && !customMatchMode)
            {
                RandomLevel(false);
            }
            else
            {
                SetLevel(LevelSelectionMenu.levelIndex);
            }


            if (!customMatchMode)
                canRandomLevel = true;
            loginMenu.loginScreen.SetActive(false);

            // This reset happens after RandomLevel has already sent its roll, so it changes only
            // the local static index.
            if (!customMatchMode)
                LevelSelectionMenu.levelIndex = 0;
            levelSelectionMenu.levelSelectionMenu.SetActive(true);

            // Custom matches get an effectively endless countdown. Players start them by both
            // marking ready rather than by the timer.
            levelSelectionMenu.timeForStart = customMatchMode ? 999999 : Time.time + levelSelectionMenu.timeForGameStart;

            SkipBubbleManager.HideBubbles();
        }
    }

    public void StartSearch()
    {
        // The lobby field's interactable flag acts as the "not already searching" guard.
        // StartLocalGame uses the same guard.
        if (!loginMenu.lobbyField.interactable)
            return;

        loginMenu.lobbyField.interactable = false;
        loginMenu.lobbyField.textComponent.color = new Color(1f, 1f, 1f, 0.5f);
        loginMenu.customLobbyButton.SetIntractable(false);
        loginMenu.loadingIndicator.SetSpeedMulti(2);

        searching = true;

        Connect();
    }

    /// <summary>
    /// Restores the login controls, reverses the loading animation and tears down multiplayer.
    /// onPurpose is passed on, so an intentional cancel can be told apart from a lost connection.
    /// </summary>
    public void CancelSearch(bool onPurpose)
    {
        SetLoginMenu();

        loginMenu.lobbyField.interactable = true;
        loginMenu.lobbyField.textComponent.color = new Color(1f, 1f, 1f, 1f);
        loginMenu.customLobbyButton.SetIntractable(true);
        loginMenu.loadingIndicator.SetSpeedMulti(-4);

        searching = false;

        MultiplayerManager.KillMultiplayer(onPurpose);
    }

    /// <summary>
    /// Like StartSearch, but looks for a player on the local network instead of the match maker.
    /// </summary>
    public void StartLocalGame()
    {
        if (!loginMenu.lobbyField.interactable)
            return;

        loginMenu.lobbyField.interactable = false;
        loginMenu.lobbyField.textComponent.color = new Color(1f, 1f, 1f, 0.5f);
        loginMenu.customLobbyButton.SetIntractable(false);
        loginMenu.loadingIndicator.SetSpeedMulti(2);

        searching = true;

        MultiplayerManager.networkDiscovery.DoLocalConnection();
    }

    /// <summary>
    /// Wraps around at the end. With a live player the index goes through CallCmdSetlevel so both
    /// sides agree; offline it is applied directly.
    /// </summary>
    public void NextLevel()
    {
        LevelSelectionMenu.levelIndex++;

        if (LevelSelectionMenu.levelIndex >= levels.Count)
        {
            LevelSelectionMenu.levelIndex = 0;
        }

        if (NetworkingUI.localPlayer != null)
        {

            NetworkingUI.localPlayer.CallCmdSetlevel(LevelSelectionMenu.levelIndex);
        }
        else
        {
            SetLevel(LevelSelectionMenu.levelIndex);
        }
    }
    /// <summary>
    /// Mirror of NextLevel: moving below 0 wraps to the last level.
    /// </summary>
    public void PreviousLevel()
    {
        LevelSelectionMenu.levelIndex--;

        if (LevelSelectionMenu.levelIndex < 0)
        {
            LevelSelectionMenu.levelIndex = levels.Count - 1;
        }

        if (NetworkingUI.localPlayer != null)
        {
            NetworkingUI.localPlayer.CallCmdSetlevel(LevelSelectionMenu.levelIndex);
        }
        else
        {
            SetLevel(LevelSelectionMenu.levelIndex);
        }
    }
    /// <summary>
    /// Wraps around the portrait count and saves the choice at once.
    /// </summary>
    public void NextPortrait()
    {
        portraitIndex++;

        if (portraitIndex >= Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetMultiplayerPortraits().Length)
        {
            portraitIndex = 0;
        }

        GameSave.MultiplayerMarkPlayerPortrait(portraitIndex);
    }
    public void PreviousPortrait()
    {
        portraitIndex--;

        if (portraitIndex < 0)
        {
            portraitIndex = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetMultiplayerPortraits().Length - 1;
        }

        GameSave.MultiplayerMarkPlayerPortrait(portraitIndex);
    }
    /// <summary>
    /// The roll range is noobLevels.Count in a noob match and levels.Count otherwise, with the
    /// upper bound exclusive. Example: with 3 noob levels, a noob match rolls 0, 1 or 2.
    /// </summary>
    public void RandomLevel(bool withBubbles = true)
    {
        UpdateNoobMatchStatus();

        if (!customMatchMode)
            canRandomLevel = false;

        // The skip button stays usable only in custom mode. Random mode allows one shuffle.
        if (levelSelectionMenu.skipButton != null)
            levelSelectionMenu.skipButton.SetIntractable(customMatchMode);

        LevelSelectionMenu.levelIndex = Random.Range(0, noobMatch ? noobLevels.Count : levels.Count);


        if (NetworkingUI.localPlayer != null)
        {
            NetworkingUI.localPlayer.StartRoll(LevelSelectionMenu.levelIndex, withBubbles);
        }
    }

    public void SetLevelLocked(bool locked)
    {
        unavailableLevelBecauseOfNoobiness = locked;

        // The locked state shows the noob indicator, disables ready and swaps to the locked sprite
        // material.
        instance.levelSelectionMenu.noobMatchIndicator.gameObject.SetActive(unavailableLevelBecauseOfNoobiness);
        instance.levelSelectionMenu.readyButton.SetIntractable(!unavailableLevelBecauseOfNoobiness);

        instance.levelSelectionMenu.levelDisplayer.material = locked ? instance.levelSelectionMenu.lockedLevelSpriteMaterial : instance.levelSelectionMenu.levelSpriteMaterial;

        instance.levelSelectionMenu.levelLockedText.text = "You need " + GameSave.MultiplayerGetNoobLevelsRemaining() + " matches to unlock";
    }

    bool finalTimerOnline = false; //this is for the FINAL TIMER >:(( i need to make sure that the only time the final timer isnt wobblinn is when the game is ready :D

    // Update is called once per frame
    void Update()
    {
        // Nothing in the shown code reads this value.
        float rngVal = Random.value;

        if (levelSelectionMenu.levelSelectionMenu.activeSelf)
        {
            UpdateNoobMatchStatus();

            // Seconds left, clamped at 0. Below 6 the final-countdown phase begins: the final
            // timer shows and the controls are locked.
            float remTime = Mathf.Max(0, levelSelectionMenu.timeForStart - Time.time);

            bool bothPlayersConnected = NetworkingPlayer.clientPlayer != null && NetworkingPlayer.serverPlayer != null;
            finalTimerOnline = remTime < 6f;

            levelSelectionMenu.readyButton.SetIntractable(bothPlayersConnected && !unavailableLevelBecauseOfNoobiness);

            if (bothPlayersConnected)
            {
                // Plays the branch sound only when the opponent's ready state changes, and only
                // while more than one second remains.
                if (levelSelectionMenu.enemyReady != NetworkingPlayer.otherPlayer.readyStatus)
                {
                    levelSelectionMenu.enemyReady = NetworkingPlayer.otherPlayer.readyStatus;

                    if (remTime > 1)
                    {
                        if (NetworkingPlayer.otherPlayer.readyStatus)
                        {
                            OtherSFX.PlayReadyBranchesIn(CameraScript.instance.transform.position.x);
                        }
                        else
                        {
                            OtherSFX.PlayReadyBranchesOut(CameraScript.instance.transform.position.x);
                        }
                    }
                }

                // The && binds before ||, so this is true when both players are ready, or whenever
                // the final countdown is already running.
                bool checkToStart = NetworkingPlayer.clientPlayer.readyStatus && NetworkingPlayer.serverPlayer.readyStatus || finalTimerOnline;
                if (NetworkingPlayer.localPlayer.readyStatus)
                {
                    levelSelectionMenu.p1ReadyVines.SetSpeedMulti(1);
                }
                else
                {
                    // A negative multiplier plays the vines animation backwards, which retracts
                    // them for a player who is not ready.
                    levelSelectionMenu.p1ReadyVines.SetSpeedMulti(-2);
                }
                if (NetworkingPlayer.otherPlayer.readyStatus)
                {
                    levelSelectionMenu.p2ReadyVines.SetSpeedMulti(1);
                }
                else
                {
                    levelSelectionMenu.p2ReadyVines.SetSpeedMulti(-2);
                }

                if (checkToStart)
                {
                    levelSelectionMenu.p1ReadyVines.SetSpeedMulti(1);
                    levelSelectionMenu.p2ReadyVines.SetSpeedMulti(1);
                    // Only the server starts the final timer, and only while more than 6.4 s
                    // remain.
                    if (remTime > 6.4f && NetworkingUI.localPlayer != null && NetworkingUI.localPlayer.isServer)
                    {
                        NetworkingUI.localPlayer.StartFinalTimer();
                    }
                }

                // Only the server triggers StartGame, once the countdown runs out.
                if (NetworkingUI.localPlayer != null && NetworkingUI.localPlayer.isServer && remTime < 0.01f)
                {
                    levelSelectionMenu.p1ReadyVines.SetSpeedMulti(1);
                    levelSelectionMenu.p2ReadyVines.SetSpeedMulti(1);
                    StartGame();
                    return;//no need for this but going to put it incase i add things ater
                }

                levelSelectionMenu.player1Name.text = NetworkingPlayer.localPlayer.playerName;
                levelSelectionMenu.player2Name.text = NetworkingPlayer.otherPlayer.playerName;

                if (customMatchMode)
                {
                    // Level arrows show only in custom mode, and only while canRandomLevel allows
                    // it.
                    levelSelectionMenu.nextLevelButton.gameObject.SetActive(canRandomLevel);
                    levelSelectionMenu.prevLevelButton.gameObject.SetActive(canRandomLevel);
                }
                else
                {
                    levelSelectionMenu.nextLevelButton.gameObject.SetActive(false);
                    levelSelectionMenu.prevLevelButton.gameObject.SetActive(false);
                }
            }
            else
            {
                // While waiting alone, the second name slot shows the custom match code.
                levelSelectionMenu.player1Name.text = loginMenu.lobbyField.text;
                levelSelectionMenu.player2Name.text = "Code: " + customMatchLobbyName;
            }


            if (customMatchMode)
            {
                levelSelectionMenu.timer.text = string.Empty;
            }
            else
            {
                // The countdown is shown truncated to whole seconds. 7.8 s left displays as "7".
                levelSelectionMenu.timer.text = Mathf.Max(0, (int)(levelSelectionMenu.timeForStart - Time.time)).ToString();
            }
            // Starts the one-time initialisation once all four player references exist.
            // gameIntialized prevents the coroutine from starting again.
            if (!gameIntialized && NetworkingPlayer.localPlayer && NetworkingPlayer.otherPlayer && NetworkingPlayer.clientPlayer && NetworkingPlayer.serverPlayer)
            {
                customMatchMenu.copyMatchCodeButton.gameObject.SetActive(false);
                StartCoroutine(IntializeGame());
            }


            if (remTime > 6f)
            {
                levelSelectionMenu.timer.gameObject.SetActive(true);
                levelSelectionMenu.finalTimer.gameObject.SetActive(false);
            }
            else
            {
                levelSelectionMenu.timer.gameObject.SetActive(false);
                levelSelectionMenu.finalTimer.gameObject.SetActive(true);

                levelSelectionMenu.readyButton.SetIntractable(false);
                levelSelectionMenu.unReadyButton.SetIntractable(false);
                levelSelectionMenu.skipButton.SetIntractable(false);
                levelSelectionMenu.backButton.SetIntractable(false);

            }
        }
        else
        {
            // Leaving level selection re-arms initialisation for the next match.
            gameIntialized = false;
        }

        playerName = loginMenu.lobbyField.text;
    }

    bool gameIntialized = false;

    /// <summary>
    /// Sends the local name and portrait twice, 0.2 s apart in real time. The checks at the top
    /// repeat the caller's conditions in case this coroutine is started elsewhere.
    /// </summary>
    IEnumerator IntializeGame()
    {
        if (!NetworkingPlayer.localPlayer || !NetworkingPlayer.otherPlayer || !NetworkingPlayer.clientPlayer || !NetworkingPlayer.serverPlayer)
            yield break;

        if (gameIntialized) //stop trying to intialize if its intialized...
            yield break;
        gameIntialized = true;

        NetworkingPlayer.localPlayer.RequestSetNameAndPortrait();


        yield return new WaitForSecondsRealtime(0.2f);
        NetworkingPlayer.localPlayer.RequestSetNameAndPortrait();
    }

    void FixedUpdate()
    {
        // Camera target priority: the level-selection screen, then the custom login screen, then
        // the sliding guide, then the plain login screen.
        float targetCamPos =
        levelSelectionMenu.levelSelectionMenu.activeSelf ? levelSelectionMenu.levelSelectionMenu.transform.position.x :
        customMatchMode ? customMatchMenu.customLoginScreen.transform.position.x :
        SlidingMultiplayerGuide.guideEnabled ? SlidingMultiplayerGuide.xPos :
        loginMenu.loginScreen.transform.position.x;


        // A slide is requested only when the target moves by more than one unit, not every physics
        // step.
        if (Mathf.Abs(previousCamTarget - targetCamPos) > 1)
        {
            previousCamTarget = targetCamPos;
            LoginScreenSlideManager.SlideToPos(targetCamPos);
        }
    }

    //Current match-making
    public const string _matchMakingSearchStart = "RMM";
    public static string matchMakingSearchStart
    {
        get { return _matchMakingSearchStart; }
    }
    public const string _customMatchMakingSearchStart = "CUST";
    public const int matchMakingRequestDomain = 0;


    /// <summary>
    /// Saves the typed name when the component is destroyed, but only while the application is
    /// playing.
    /// </summary>
    public void OnDestroy()
    {
        //Game is being killed... Don't evaluate anything e.g. string, floats e.g.
        if (UnityEngine.Application.isPlaying)
        {
            GameSave.MultiplayerMarkPlayerName(loginMenu.lobbyField.text);

        }
    }

    //Match-making systern :D
    public static float timeForNextLookup = 0f;
    public static string lobbyName;

    public void Connect()
    {
        NetworkServer.Reset();

        myMatch = null;

        if (NetworkManager.singleton.matchMaker == null)
        {
            NetworkManager.singleton.StartMatchMaker();
        }


        float searchTime = 10;//10 seconds is the time between lobby lookups

        timeForNextLookup = Time.unscaledTime + searchTime;

        // Requests the first page of up to 100 matches. OnMatchList receives the result.
        NetworkManager.singleton.matchMaker.ListMatches(0, 100, string.Empty, false, 0, 0, OnMatchList);
    }

    public void Disconnect()
    {
        myMatch = null;
        MultiplayerManager.KillMultiplayer(true);
        NetworkServer.Reset();
    }

    bool quittingProtocolStarted = false;

    /// <summary>
    /// Guarded by quittingProtocolStarted, so repeated calls start only one RequestQuit.
    /// </summary>
    public void StartQuittingProtocol()
    {
        if (quittingProtocolStarted)
            return;
        StartCoroutine(RequestQuit());
    }

    public IEnumerator RequestQuit()
    {
        quittingProtocolStarted = true;

        if (NetworkingPlayer.localPlayer != null)
        {
            NetworkingPlayer.localPlayer.LeavingMatchDisconnect();
        }

        // Waits one real-time second after announcing the leave before tearing down, which gives
        // the disconnect time to go out.
        yield return new WaitForSecondsRealtime(1f);

        CancelSearch(true);
    }

    MatchInfo myMatch;



    public void OnMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matches)
    {
        // A random search cancelled before the listing arrived neither joins nor hosts.
        if (!searching && !customMatchMode)
            return;
        // Random lobbies are named "RMM-", then the lower-cased player name, then a number from 0
        // to 9999. Example: "RMM-bob42".
        lobbyName = matchMakingSearchStart + "-" + loginMenu.lobbyField.text.ToLower() + Random.Range(0, 10000);
        timeForNextLookup = Time.unscaledTime + Random.Range(4, 7);//MAX lookups is 30/m


        if (customMatchMode)
        {
            // In custom mode the name is replaced by "CUST-" plus the typed code.
            lobbyName = _customMatchMakingSearchStart + "-" + customMatchMenu.customLobbyField.text;
        }

        // Scans from the last match to the first. Custom mode joins the first name starting with
        // the code. Random mode joins the first "RMM-" match that was not created by this client.
        for (int i = matches.Count - 1; i >= 0; i--)
        {
            if (customMatchMode)
            {
                if (matches[i].name.StartsWith(lobbyName))
                {
                    MultiplayerManager.instance.StartClientAll(matches[i], null, string.Empty, 0, 0);
                    CustomMatchBubble.HideBubble();

                    levelSelectionMenu.skipButton.SetIntractable(false);
                    canRandomLevel = false;
                    customMatchJoiner = true;

                    return;
                }
                else
                {
                    CustomMatchBubble.SetExplenationText("Code not found :(");
                }

            }
            else
            {
                bool isOldMatch = false;
                foreach (string idToAvoid in createdIDs)
                {
                    if (matches[i].name.StartsWith(idToAvoid))
                    {
                        isOldMatch = true;
                        break;
                    }
                }

                if (isOldMatch)
                    continue;

                if (matches[i].name.StartsWith(matchMakingSearchStart) && matches[i].name[matchMakingSearchStart.Length] == '-')
                {
                    timeForNextLookup = 8;

                    MultiplayerManager.instance.StartClientAll(matches[i], null, string.Empty, 0, 0);
                    return;
                }
            }
        }
        // Reached only when nothing was joined. Random mode then hosts its own lobby and records
        // the name so it won't try to join it later.
        CustomMatchBubble.SetExplenationText("Code not found :(");

        if (!customMatchMode && myMatch == null)
        {
            //if you couldn't find a match -> then move to creating one
            createdIDs.Add(lobbyName);


            MultiplayerManager.instance.StartHostAll(lobbyName, 2, true, string.Empty, 0, 0, 0);
        }
    }

    public void OnMatchJoin(bool sucessful, string extendedInfo, MatchInfo matchInfo)
    {
        if (sucessful)
        {
            Debug.Log("Created sucessfuly");
        }
        else
        {
            Debug.LogError("Match join failed: \n" + extendedInfo);
        }
    }

    //----------------------------------------------------------------------------------
    #region Custom Lobby stuff
    //custom lobby stuff
    //------------------------------------------------------------------------------------


    public static bool customMatchJoiner = false;
    public static bool customMatchMode;
    public static string customMatchLobbyName;

    #endregion
    //----------------------------------------------------------------------------------

    public void AlternateCustomMatchMode()
    {
        CustomMatchMode(!customMatchMode);
    }
    public void CustomMatchMode(bool enable)
    {
        // A player who joined someone else's custom match cannot shuffle or pick levels.
        canRandomLevel = !customMatchJoiner;

        customMatchMode = enable;
        customMatchMenu.copyMatchCodeButton.gameObject.SetActive(enable);

        // The label matches the rule: custom mode shuffles freely, while random mode allows one
        // shuffle.
        levelSelectionMenu.skipButtonDescription.text = customMatchMode ? "Shuffle" : "Shuffle 1x";
        levelSelectionMenu.skipButton.SetIntractable(!customMatchJoiner);
    }

    public void StartJoinCustomMatch()
    {
        CustomMatchBubble.Drop();
    }
    /// <summary>
    /// Sets the joiner flag before the listing returns, so OnMatchList and the later mode setup see
    /// this client as a joiner.
    /// </summary>
    public void JoinCustomMatch()
    {
        customMatchJoiner = true;
        Connect();
    }

    public void CopyCustomMatchNumber()
    {
        GameMath.CopyToClipboard(customMatchLobbyName);
    }

    /// <summary>
    /// Hosts a custom match. It opens level selection, rolls a noob level and makes a four-digit
    /// code.
    /// </summary>
    public void StartCreateMatch()
    {
        canRandomLevel = true;
        customMatchJoiner = false;
        SetLevelSelection();
        SetLevel(Random.Range(0, noobLevels.Count));
        SetReady(false);

        // maxNum is 10^4 = 10000, so the code is 0..9999. It is padded to four digits: 42 becomes
        // "0042", and the lobby name becomes "CUST-0042".
        int maxNum = (int)Mathf.Pow(10, 4);
        string newCustMatchLobbyName = Random.Range(0, maxNum).ToString();
        newCustMatchLobbyName = newCustMatchLobbyName.PadLeft(4, '0');
        customMatchLobbyName = newCustMatchLobbyName;


        lobbyName = _customMatchMakingSearchStart + "-" + newCustMatchLobbyName;
        createdIDs.Add(lobbyName);
        MultiplayerManager.instance.StartHostAll(lobbyName, 2, true, string.Empty, 0, 0, 0);

        levelSelectionMenu.skipButton.SetIntractable(true);
    }




}
