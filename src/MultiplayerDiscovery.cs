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
    /// none is heard in time, this player hosts and broadcasts instead.
    /// </summary>
    public void DoLocalConnection()
    {
        if (running)
            StopBroadcast();
        Initialize();
        StartAsClient();
        Invoke("HostLocalConnection", timeToListenForLocalHost);
    }

    void HostLocalConnection()
    {
        if (!isClient || NetworkManager.singleton.isNetworkActive)
            return;
        StopBroadcast();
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
        NetworkManager.singleton.networkAddress = fromAddress;
        NetworkManager.singleton.StartClient();
    }
}
