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



    /// <summary>
    /// Empty; it does nothing.
    /// </summary>
    public void DoLocalConnection()
    {
    }
}
