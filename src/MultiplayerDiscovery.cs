using UnityEngine;



using UnityEngine.Networking;



public class MultiplayerDiscovery : NetworkDiscovery
{
	public static MultiplayerDiscovery instance;



    public static void OnNetworkConnect()
    {
        // Hides the discovery GUI once connected; instance must have been set by Start first.
        instance.showGUI = false;
    }



    void Start ()
    {
        instance = this;
    }



    public const float timeToListenForLocalHost = 3f;

    /// <summary>
    /// Listens for a host broadcasting on the local network and joins the first one heard; when
    /// none is heard in time, this player hosts and broadcasts instead. The wait gets up to two
    /// extra random seconds so two players starting together do not both host.
    /// </summary>
    public void DoLocalConnection()
    {
        if (running)
            StopBroadcast();
        Initialize();
        StartAsClient();
        Invoke("HostLocalConnection", timeToListenForLocalHost + Random.value * 2f);
    }

    /// <summary>
    /// A search cancelled in the lobby makes its name field editable again.
    /// </summary>
    static bool SearchCancelled()
    {
        return NetworkingMenu.instance && NetworkingMenu.instance.loginMenu.lobbyField.interactable;
    }

    void HostLocalConnection()
    {
        if (!isClient || NetworkManager.singleton.isNetworkActive)
            return;
        StopBroadcast();
        if (SearchCancelled())
            return;
        Initialize();
        StartAsServer();
        NetworkManager.singleton.StartHost();
    }

    public override void OnReceivedBroadcast(string fromAddress, string data)
    {
        // Only the first broadcast heard is joined.
        if (!isClient)
            return;
        CancelInvoke("HostLocalConnection");
        StopBroadcast();
        if (SearchCancelled())
            return;
        NetworkManager.singleton.networkAddress = fromAddress;
        NetworkManager.singleton.StartClient();
    }
}
