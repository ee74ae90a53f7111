/*
 * Runs a two-player session on top of a NAT-traversal network manager and exposes it through
 * static members. Awake keeps the first instance, Start finds the discovery component, and Update
 * records the time whenever both players are present and enabled. EnemyLeft and KillMultiplayer
 * stop the session. Before stopping it, they record the request time and the on-purpose flag.
 * Connect callbacks clear the break reason and set the flag to true. Disconnect callbacks set the
 * flag to false and tell the menu.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;

public class MultiplayerManager : NATTraversal.NetworkManager
{
    public static MultiplayerManager instance;

    public static float timeOfLastMultiplayerActive = 0f; // The main time this is stored is to determine how long we desync'd.
    public static bool isActive
    {
        get
        {
            // Unity's object truthiness makes destroyed players count as missing. Clearing either
            // player reference also makes this false.
            return NetworkManager.singleton && NetworkingPlayer.localPlayer && NetworkingPlayer.otherPlayer && NetworkingPlayer.localPlayer.isActiveAndEnabled && NetworkingPlayer.otherPlayer.isActiveAndEnabled;
        }
    }
    public static NetworkConnection otherPlayer;
    public static MultiplayerDiscovery networkDiscovery;

    public static UnityEvent onConnectionEstablished;
    public static void AddOnConnectionEstablished(UnityAction action)
	{
        if (onConnectionEstablished == null)
            onConnectionEstablished = new UnityEvent();

        // Removing before adding means registering the same action twice still runs it only once
        // per connection.
        onConnectionEstablished.RemoveListener(action);
        onConnectionEstablished.AddListener(action);
    }

    public static string overrideReasonForConnectionBreak;
    public static float timeOfLastDisconnectRequest;

    public static bool onPurposeDisconnect = false;

    public static void EnemyLeft()
	{
        if (NetworkManager.singleton == null)
            return;

        onPurposeDisconnect = false;
        timeOfLastDisconnectRequest = Time.unscaledTime;

        // A host runs both server and client, so StopHost is used when a server is active;
        // otherwise only the client is stopped.
        if (NetworkServer.active)
            instance.StopHost();
        else
            instance.StopClient();

        NetworkingMenu.OnNetworkDisconnect();

        // With both references null, isActive turns false and timeOfLastMultiplayerActive stops
        // advancing.
        NetworkingPlayer.localPlayer = null;
        NetworkingPlayer.otherPlayer = null;
    }

    // Should be friendly for calls.
    public static void KillMultiplayer(bool onPurpose)
    {
        if (NetworkManager.singleton == null)
            return;

        // Unlike EnemyLeft, this keeps the caller's flag and does not notify the menu or clear the
        // players.
        onPurposeDisconnect = onPurpose;
        timeOfLastDisconnectRequest = Time.unscaledTime;

        if (NetworkServer.active)
            instance.StopHost();
        else
            instance.StopClient();
    }

    public override void Awake()
    {
        base.Awake();

        // Later instances still run base Awake but never replace the stored reference.
        if (instance == null)
            instance = this;
    }

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();

        networkDiscovery = GetComponent<MultiplayerDiscovery>();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        if (isActive)
            timeOfLastMultiplayerActive = Time.realtimeSinceStartup;
    }

    // Server stuff.

    public override void OnServerConnect(NetworkConnection conn)
    {
        base.OnServerConnect(conn);

        // Only one connection is kept, and a later connect overwrites it.
        otherPlayer = conn;

        overrideReasonForConnectionBreak = string.Empty;
        onPurposeDisconnect = true;

        // Listeners fire only here on the server; OnClientConnect does not invoke them.
        if (onConnectionEstablished != null)
            onConnectionEstablished.Invoke();
    }

    // Client stuff.

    // Client connect.
    public override void OnClientConnect(NetworkConnection conn)
    {
        base.OnClientConnect(conn);

        overrideReasonForConnectionBreak = string.Empty;
        onPurposeDisconnect = true;
    }

    // Called on client when disconnect.
    public override void OnClientDisconnect(NetworkConnection conn)
    {
        base.OnClientDisconnect(conn);

        onPurposeDisconnect = false;

        NetworkingMenu.OnNetworkDisconnect();
    }

    // Disconnect.
    public override void OnServerDisconnect(NetworkConnection conn)
    {
        base.OnServerDisconnect(conn);

        onPurposeDisconnect = false;

        NetworkingMenu.OnNetworkDisconnect();
    }
}
