/*
 * Keeps both players' menus in step over Unity's legacy networking by relaying each request as a
 * command from the caller's player object to the server, which replays it as a client RPC on every
 * copy of that object. The RPC bodies do the local work: setting or rolling the level, starting
 * the lobby countdown, loading scenes behind a wait-for-both gate and recording end-screen
 * choices. Static fields hold the local, remote and host player objects and the scores, so menu
 * code can reach them from any scene. Each public entry point only sends; its effect, including on
 * the caller's own machine, arrives through the RPC.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// What a player picked on the final multiplayer screen.
/// </summary>
public enum EndScreenDecision
{
    /// <summary>
    /// Members travel as their numeric value in a packed uint, so both builds must keep the same
    /// order.
    /// </summary>
    leaveMatch,
    rematch,
    newLevel,
    dontMakeDecisionYet
}

/// <summary>
/// The player object's menu side: level choice and roll, the final countdown, scene loads on both
/// players, the crowns of the current match and the end-screen decisions. The Call*/Invoke*/k*
/// members are what the UNet weaver generates.
/// </summary>
public class NetworkingUI : NetworkBehaviour
{
    /// <summary>
    /// Set on each machine by OnStartLocalPlayer and Start, not synchronised: on the host
    /// serverPlayer is the local object, on the client it is the remote one.
    /// </summary>
    public static NetworkingUI localPlayer;
    public static NetworkingUI otherPlayer;
    public static NetworkingUI serverPlayer;

    /// <summary>
    /// Static so the scores outlive scene loads. The shown code only clears them, on a new local
    /// player and on every load of the login screen.
    /// </summary>
    public static int thisPlayerScore;
    public static int otherPlayerScore;
    public static int thisPlayerPreviousScore;
    public static int otherPlayerPreviousScore;

    /// <summary>
    /// Kept in step through the end-screen RPC; every single-mode scene load clears it.
    /// </summary>
    [HideInInspector]
    public EndScreenDecision currentEndscreenDecision = EndScreenDecision.dontMakeDecisionYet;

    /// <summary>
    /// The player object survives scene loads, so the static references and the sceneLoaded handler
    /// stay valid across rounds.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Paired with OnDisable so the static sceneLoaded event never holds a disabled or destroyed
    /// instance.
    /// </summary>
    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Runs only on the owning machine; isServer is true here just for the host's own player.
    /// </summary>
    public override void OnStartLocalPlayer()
    {
        localPlayer = this;
        if (isServer)
            serverPlayer = this;

        // A new connection is a new match.
        ResetScores();
    }

    /// <summary>
    /// The remote player's copy lands here. On a pure client the remote player is the host, so it
    /// also becomes serverPlayer.
    /// </summary>
    void Start()
    {
        if (isLocalPlayer)
            return;

        otherPlayer = this;
        if (!NetworkServer.active)
            serverPlayer = this;
    }

    /// <summary>
    /// Additive loads leave the pending decision untouched.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Every new round starts without a decision.
        if (mode == LoadSceneMode.Single)
            currentEndscreenDecision = EndScreenDecision.dontMakeDecisionYet;
    }

    public static void ResetScores()
    {
        thisPlayerScore = 0;
        otherPlayerScore = 0;
        thisPlayerPreviousScore = 0;
        otherPlayerPreviousScore = 0;
    }

    // ----- level selection -----

    [Command]
    void CmdSetlevel(int levelIndex)
    {
        CallRpcSetlevel(levelIndex);
    }

    /// <summary>
    /// Runs on every client on the copy of the player that asked, including the asker's own
    /// machine.
    /// </summary>
    [ClientRpc]
    void RpcSetlevel(int levelIndex)
    {
        NetworkingMenu.SetLevel(levelIndex);
    }

    /// <summary>
    /// Both players watch the same roll, which lands on levelIndex. The skip bubble shows on the
    /// side of the player who asked.
    /// </summary>
    public void StartRoll(int levelIndex, bool withBubbles)
    {
        // The roll reaches this machine too only through the round trip, not through a direct
        // local call.
        CallCmdStartRoll(levelIndex, withBubbles);
    }

    [Command]
    void CmdStartRoll(int levelIndex, bool withBubbles)
    {
        CallRpcStartRoll(levelIndex, withBubbles);
    }

    [ClientRpc]
    void RpcStartRoll(int levelIndex, bool withBubbles)
    {
        // isLocalPlayer is false when the other player asked, which puts the bubble on the right.
        LevelRoll.rightPlayerRequested = !isLocalPlayer;
        // With no roll object in the scene, the level is set without the animation.
        if (LevelRoll.instance)
            LevelRoll.instance.StartRoll(levelIndex, withBubbles);
        else
            NetworkingMenu.SetLevel(levelIndex);
    }

    /// <summary>
    /// Server only: both lobbies jump to the last NetworkingFinalTimer.realFinalTimerLength seconds
    /// before the start.
    /// </summary>
    public void StartFinalTimer()
    {
        CallRpcStartFinalTimer();
    }

    [ClientRpc]
    void RpcStartFinalTimer()
    {
        // Each client adds the length to its own Time.time, so both count down from the moment the
        // RPC arrives, not from one shared clock.
        if (NetworkingMenu.instance)
            NetworkingMenu.instance.levelSelectionMenu.timeForStart = Time.time + NetworkingFinalTimer.realFinalTimerLength;
    }

    // ----- scene loads -----

    /// <summary>
    /// Loads sceneName on both players. The screen stays closed (the lobby's loading gates, or the
    /// circle transition elsewhere) until both have loaded it.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        // On the host this runs CmdLoadScene straight away; a client serialises the name and sends
        // it.
        CallCmdLoadScene(sceneName);
    }

    [Command]
    void CmdLoadScene(string sceneName)
    {
        // The decision is carried out: a late click on the closing final screen can't run it again.
        localPlayer.currentEndscreenDecision = otherPlayer.currentEndscreenDecision = EndScreenDecision.dontMakeDecisionYet;
        // Cleared on the server before the broadcast, which each client's OnSceneLoaded repeats
        // after the single-mode load.
        CallRpcLoadScene(sceneName);
    }

    [ClientRpc]
    void RpcLoadScene(string sceneName)
    {
        // Notified before the gate is built, since BothPlayersLoadingReady is the condition that
        // opens it.
        NetworkingPlayer.OnSceneLoadStarted();

        // Back in the lobby the match is over.
        if (sceneName == LevelLoader.LevelStringName(LevelLoader.LevelName.LoginScreen))
            ResetScores();

        // Deferred: the lobby screen or the circle transition decides when the load actually runs.
        UnityAction load = () => LevelLoader.LoadLevel(sceneName);

        // The host's menu may already be marked for destruction by StartGame, so the field is read
        // through the plain reference.
        NetworkingMenu menu = NetworkingMenu.instance;
        NetworkLoadingScreen loadingScreen = !ReferenceEquals(menu, null) ? menu.levelSelectionMenu.loadingScreen : null;
        // Unity's bool conversion is false for a destroyed screen, so a menu on its way out falls
        // back to the circle transition.
        if (loadingScreen)
            loadingScreen.Intialize(load, NetworkingPlayer.BothPlayersLoadingReady);
        else
            CircleTransitionScript.LoadLevelWaitCondition(load, NetworkingPlayer.BothPlayersLoadingReady);
    }

    // ----- end screen -----

    /// <summary>
    /// Shown on the other player's screen; the server runs it once both picked the same.
    /// </summary>
    public void MakeEndScreenDecision(EndScreenDecision decision)
    {
        // Stored at once so the local state shows the choice before the round trip; the RPC writes
        // the same value again.
        currentEndscreenDecision = decision;
        CallCmdMakeEndScreenDecision(decision);
    }

    [Command]
    void CmdMakeEndScreenDecision(EndScreenDecision decision)
    {
        CallRpcMakeEndScreenDecision(decision);
    }

    [ClientRpc]
    void RpcMakeEndScreenDecision(EndScreenDecision decision)
    {
        currentEndscreenDecision = decision;
        // The flag tells the screen whether the change came from this machine's player or the
        // other one.
        FinalMultiplayerScreenManager.DecisionChange(isLocalPlayer, decision);
    }

    // ----- what the UNet weaver generates -----

    static int kCmdCmdSetlevel = -272901339;
    /// <summary>
    /// Message ids that the static constructor registers; sender and receiver look up the handler
    /// by the same value, so one must not change without the other.
    /// </summary>
    static int kRpcRpcSetlevel = -239454000;
    static int kCmdCmdStartRoll = 1004208540;
    static int kRpcRpcStartRoll = 2041076049;
    static int kRpcRpcStartFinalTimer = -1123501757;
    static int kCmdCmdLoadScene = 216583395;
    static int kRpcRpcLoadScene = 1253450904;
    static int kCmdCmdMakeEndScreenDecision = -1388495886;
    static int kRpcRpcMakeEndScreenDecision = -916214745;

    /// <summary>
    /// Runs once per type, before any instance exists, so the handlers are registered before the
    /// first message can arrive.
    /// </summary>
    static NetworkingUI()
    {
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingUI), kCmdCmdSetlevel, InvokeCmdCmdSetlevel);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingUI), kRpcRpcSetlevel, InvokeRpcRpcSetlevel);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingUI), kCmdCmdStartRoll, InvokeCmdCmdStartRoll);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingUI), kRpcRpcStartRoll, InvokeRpcRpcStartRoll);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingUI), kRpcRpcStartFinalTimer, InvokeRpcRpcStartFinalTimer);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingUI), kCmdCmdLoadScene, InvokeCmdCmdLoadScene);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingUI), kRpcRpcLoadScene, InvokeRpcRpcLoadScene);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingUI), kCmdCmdMakeEndScreenDecision, InvokeCmdCmdMakeEndScreenDecision);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingUI), kRpcRpcMakeEndScreenDecision, InvokeRpcRpcMakeEndScreenDecision);
    }

    public void CallCmdSetlevel(int levelIndex)
    {
        // Every call and invoke first asks NetworkingPlayer by method name and drops the message
        // silently when refused.
        if (!NetworkingPlayer.CommandAllowed("CmdSetlevel"))
            return;
        // The host is already the server, so it runs the command body directly instead of sending
        // it to itself.
        if (isServer)
        {
            CmdSetlevel(levelIndex);
            return;
        }
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Command, kCmdCmdSetlevel);
        // The int goes out as its bit pattern in a uint and is cast back on arrival, so negative
        // values survive, for example -1 becomes 4294967295 and returns as -1.
        writer.WritePackedUInt32((uint)levelIndex);
        SendCommandInternal(writer, 0, "CmdSetlevel");
    }

    /// <summary>
    /// The receiving end of the command: reads the fields in the order CallCmdSetlevel wrote them
    /// and runs the body on the object the message names.
    /// </summary>
    protected static void InvokeCmdCmdSetlevel(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeCommandAllowed("CmdSetlevel"))
            return;
        ((NetworkingUI)obj).CmdSetlevel((int)reader.ReadPackedUInt32());
    }

    public void CallRpcSetlevel(int levelIndex)
    {
        if (!NetworkingPlayer.RpcAllowed("RpcSetlevel"))
            return;
        // Unlike the command path there is no server shortcut; the host's own copy gets the RPC
        // through SendRPCInternal like every other client.
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Rpc, kRpcRpcSetlevel);
        writer.WritePackedUInt32((uint)levelIndex);
        SendRPCInternal(writer, 0, "RpcSetlevel");
    }

    protected static void InvokeRpcRpcSetlevel(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeRpcAllowed("RpcSetlevel"))
            return;
        ((NetworkingUI)obj).RpcSetlevel((int)reader.ReadPackedUInt32());
    }

    public void CallCmdStartRoll(int levelIndex, bool withBubbles)
    {
        if (!NetworkingPlayer.CommandAllowed("CmdStartRoll"))
            return;
        if (isServer)
        {
            CmdStartRoll(levelIndex, withBubbles);
            return;
        }
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Command, kCmdCmdStartRoll);
        writer.WritePackedUInt32((uint)levelIndex);
        // The bool follows the packed int, and InvokeCmdCmdStartRoll reads them back in that
        // order; changing one side alone misreads the message.
        writer.Write(withBubbles);
        SendCommandInternal(writer, 0, "CmdStartRoll");
    }

    protected static void InvokeCmdCmdStartRoll(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeCommandAllowed("CmdStartRoll"))
            return;
        ((NetworkingUI)obj).CmdStartRoll((int)reader.ReadPackedUInt32(), reader.ReadBoolean());
    }

    public void CallRpcStartRoll(int levelIndex, bool withBubbles)
    {
        if (!NetworkingPlayer.RpcAllowed("RpcStartRoll"))
            return;
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Rpc, kRpcRpcStartRoll);
        writer.WritePackedUInt32((uint)levelIndex);
        writer.Write(withBubbles);
        SendRPCInternal(writer, 0, "RpcStartRoll");
    }

    protected static void InvokeRpcRpcStartRoll(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeRpcAllowed("RpcStartRoll"))
            return;
        ((NetworkingUI)obj).RpcStartRoll((int)reader.ReadPackedUInt32(), reader.ReadBoolean());
    }

    /// <summary>
    /// The RPC carries no payload; StartCall alone writes the header.
    /// </summary>
    public void CallRpcStartFinalTimer()
    {
        if (!NetworkingPlayer.RpcAllowed("RpcStartFinalTimer"))
            return;
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Rpc, kRpcRpcStartFinalTimer);
        SendRPCInternal(writer, 0, "RpcStartFinalTimer");
    }

    protected static void InvokeRpcRpcStartFinalTimer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeRpcAllowed("RpcStartFinalTimer"))
            return;
        ((NetworkingUI)obj).RpcStartFinalTimer();
    }

    /// <summary>
    /// Same route as CallCmdSetlevel, with the scene name written as a string.
    /// </summary>
    public void CallCmdLoadScene(string sceneName)
    {
        if (!NetworkingPlayer.CommandAllowed("CmdLoadScene"))
            return;
        if (isServer)
        {
            CmdLoadScene(sceneName);
            return;
        }
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Command, kCmdCmdLoadScene);
        writer.Write(sceneName);
        SendCommandInternal(writer, 0, "CmdLoadScene");
    }

    protected static void InvokeCmdCmdLoadScene(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeCommandAllowed("CmdLoadScene"))
            return;
        ((NetworkingUI)obj).CmdLoadScene(reader.ReadString());
    }

    public void CallRpcLoadScene(string sceneName)
    {
        if (!NetworkingPlayer.RpcAllowed("RpcLoadScene"))
            return;
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Rpc, kRpcRpcLoadScene);
        writer.Write(sceneName);
        SendRPCInternal(writer, 0, "RpcLoadScene");
    }

    protected static void InvokeRpcRpcLoadScene(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeRpcAllowed("RpcLoadScene"))
            return;
        ((NetworkingUI)obj).RpcLoadScene(reader.ReadString());
    }

    /// <summary>
    /// The enum goes out as its numeric value, for example rematch as 1, and is cast back on the
    /// other side.
    /// </summary>
    public void CallCmdMakeEndScreenDecision(EndScreenDecision decision)
    {
        if (!NetworkingPlayer.CommandAllowed("CmdMakeEndScreenDecision"))
            return;
        if (isServer)
        {
            CmdMakeEndScreenDecision(decision);
            return;
        }
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Command, kCmdCmdMakeEndScreenDecision);
        writer.WritePackedUInt32((uint)decision);
        SendCommandInternal(writer, 0, "CmdMakeEndScreenDecision");
    }

    /// <summary>
    /// Any number that arrives is cast to the enum without a check before the command body runs.
    /// </summary>
    protected static void InvokeCmdCmdMakeEndScreenDecision(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeCommandAllowed("CmdMakeEndScreenDecision"))
            return;
        ((NetworkingUI)obj).CmdMakeEndScreenDecision((EndScreenDecision)reader.ReadPackedUInt32());
    }

    public void CallRpcMakeEndScreenDecision(EndScreenDecision decision)
    {
        if (!NetworkingPlayer.RpcAllowed("RpcMakeEndScreenDecision"))
            return;
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Rpc, kRpcRpcMakeEndScreenDecision);
        writer.WritePackedUInt32((uint)decision);
        SendRPCInternal(writer, 0, "RpcMakeEndScreenDecision");
    }

    /// <summary>
    /// The last hop: every client, host included, stores the decision on its copy of the sender's
    /// object and informs the end screen.
    /// </summary>
    protected static void InvokeRpcRpcMakeEndScreenDecision(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeRpcAllowed("RpcMakeEndScreenDecision"))
            return;
        ((NetworkingUI)obj).RpcMakeEndScreenDecision((EndScreenDecision)reader.ReadPackedUInt32());
    }
}
