// Stand-in for the Unity engine API: the networking part of the stand-in's frame loop (what Unity's player loop does
// for UNet). Plain .NET code, not Unity: at the start of each frame, the network messages received since the last
// frame are handled and the servers' dirty state is sent; Reset drops every network session and stops keeping its
// created matches alive.
using UnityEngine.Networking;

namespace UnityEngine
{
    public static partial class Engine
    {
        static partial void NetworkPoll()
        {
            NetworkTransportLoop.Poll();
        }

        static partial void ResetNetworking()
        {
            NetworkServer.Reset();
            NetworkClient.ShutdownAll();
            ClientScene.ClearSpawners();
            NetworkTransportLoop.Reset();
            NetworkManager.singleton = null;
            UnityEngine.Networking.Match.NetworkMatch.StopKeepAlives();
        }
    }
}
