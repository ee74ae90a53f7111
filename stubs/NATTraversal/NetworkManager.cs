// Stand-in for the NAT Traversal asset-store plugin's NetworkManager (the plugin is not available). Plain .NET
// code: there is no NAT to punch through on one machine, so StartHostAll starts the host and registers the match
// with the matchmaker under this host's loopback address and listening port, and StartClientAll joins a listed match
// and connects straight to the address and port the matchmaker answers.
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;

namespace NATTraversal
{
    public class NetworkManager : UnityEngine.Networking.NetworkManager
    {
        // Unity messages: they replace the UNet NetworkManager's own, so they run its per-frame work.
        public virtual void Awake()
        {
            NetworkManagerAwake();
        }

        public virtual void Start()
        {
        }

        public virtual void Update()
        {
            NetworkManagerUpdate();
        }

        static bool PortFree(int port)
        {
            if (port == 0)
                return true;
            try
            {
                var probe = new TcpListener(IPAddress.Loopback, port);
                probe.Start();
                probe.Stop();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void StartHostAll(string matchName, uint matchSize, bool matchAdvertise = true, string matchPassword = "", long publicClientAddress = 0, long privateClientAddress = 0, int eloScoreForMatch = 0)
        {
            if (matchMaker == null)
                StartMatchMaker();
            this.matchName = matchName;
            this.matchSize = matchSize;

            // Another program on this machine may already host on networkPort: then the system picks a free port.
            if (!PortFree(networkPort))
                networkPort = 0;
            if (StartHost() == null)
            {
                Debug.LogError("StartHostAll: the host could not start.");
                return;
            }

            string address = "127.0.0.1:" + NetworkServer.listenPort;
            matchMaker.CreateMatch(matchName, matchSize, matchAdvertise, matchPassword ?? "", address, address, eloScoreForMatch, 0, OnHostMatchCreated);
        }

        void OnHostMatchCreated(bool success, string extendedInfo, MatchInfo info)
        {
            if (!success)
            {
                Debug.LogError("StartHostAll: creating the match failed: " + extendedInfo);
                return;
            }
            // Kept so that stopping the host drops the match from the matchmaker.
            matchInfo = info;
        }

        public void StartClientAll(MatchInfoSnapshot match, string password = "", string hostExternalIP = "", int hostExternalPort = 0, int hostInternalPort = 0)
        {
            if (matchMaker == null)
                StartMatchMaker();
            matchMaker.JoinMatch(match.networkId, password ?? "", "", "", 0, 0, OnClientMatchJoined);
        }

        void OnClientMatchJoined(bool success, string extendedInfo, MatchInfo info)
        {
            if (!success)
            {
                Debug.LogError("StartClientAll: joining the match failed: " + extendedInfo);
                return;
            }
            StartClient(info);
        }
    }

    public class MsgType : UnityEngine.Networking.MsgType
    {
    }
}
