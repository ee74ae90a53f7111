// Stand-in for the Unity engine API: UNet NetworkManager (starts/stops host, server and client, creates players,
// talks to the matchmaker). Plain .NET code, not Unity. With a match, the host listens directly on networkPort and
// the client connects to the address and port the matchmaker answered (no relay).
using System;
using System.Collections.Generic;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking
{
    public enum PlayerSpawnMethod
    {
        Random,
        RoundRobin
    }

    [AddComponentMenu("Network/NetworkManager")]
    public class NetworkManager : MonoBehaviour
    {
        [SerializeField] int m_NetworkPort = 7777;
        [SerializeField] bool m_ServerBindToIP;
        [SerializeField] string m_ServerBindAddress = "";
        [SerializeField] string m_NetworkAddress = "localhost";
        [SerializeField] bool m_DontDestroyOnLoad = true;
        [SerializeField] bool m_RunInBackground = true;
        /// <summary>
        /// Nothing in this stub reads scriptCRCCheck or maxDelay. Unity's StartServer applies them
        /// to the script CRC check and to the server's maximum send delay.
        /// </summary>
        [SerializeField] bool m_ScriptCRCCheck = true;
        [SerializeField] float m_MaxDelay = 0.01f;
        [SerializeField] LogFilter.FilterLevel m_LogLevel = LogFilter.FilterLevel.Info;
        [SerializeField] GameObject m_PlayerPrefab;
        [SerializeField] bool m_AutoCreatePlayer = true;
        [SerializeField] PlayerSpawnMethod m_PlayerSpawnMethod;
        [SerializeField] List<GameObject> m_SpawnPrefabs = new List<GameObject>();
        /// <summary>
        /// customConfig and maxConnections are never read when starting: only a config passed
        /// explicitly to StartServer, StartHost or StartClient is applied. Unity configures the
        /// server and client from these fields when customConfig is set.
        /// </summary>
        [SerializeField] bool m_CustomConfig;
        [SerializeField] int m_MaxConnections = 4;
        /// <summary>
        /// Unity defaults to its hosted matchmaking service on port 443, while this stub defaults
        /// to a local address. StartMatchMaker picks https only when the port is 443.
        /// </summary>
        [SerializeField] string m_MatchHost = "127.0.0.1";
        [SerializeField] int m_MatchPort = 8090;
        [SerializeField] public string matchName = "default";
        [SerializeField] public uint matchSize = 4u;

        [NonSerialized] public bool isNetworkActive;
        [NonSerialized] public NetworkClient client;
        [NonSerialized] public MatchInfo matchInfo;
        [NonSerialized] public NetworkMatch matchMaker;
        [NonSerialized] public List<MatchInfoSnapshot> matches;
        [NonSerialized] bool m_ClientLoadedScene;

        public static NetworkManager singleton;
        public static string networkSceneName = "";
        static readonly List<Transform> s_StartPositions = new List<Transform>();
        static int s_StartPositionIndex;

        public int networkPort { get { return m_NetworkPort; } set { m_NetworkPort = value; } }
        public bool serverBindToIP { get { return m_ServerBindToIP; } set { m_ServerBindToIP = value; } }
        public string serverBindAddress { get { return m_ServerBindAddress; } set { m_ServerBindAddress = value; } }
        public string networkAddress { get { return m_NetworkAddress; } set { m_NetworkAddress = value; } }
        public bool dontDestroyOnLoad { get { return m_DontDestroyOnLoad; } set { m_DontDestroyOnLoad = value; } }
        public bool runInBackground { get { return m_RunInBackground; } set { m_RunInBackground = value; } }
        public bool scriptCRCCheck { get { return m_ScriptCRCCheck; } set { m_ScriptCRCCheck = value; } }
        public float maxDelay { get { return m_MaxDelay; } set { m_MaxDelay = value; } }
        public LogFilter.FilterLevel logLevel { get { return m_LogLevel; } set { m_LogLevel = value; LogFilter.currentLogLevel = (int)value; } }
        public GameObject playerPrefab { get { return m_PlayerPrefab; } set { m_PlayerPrefab = value; } }
        public bool autoCreatePlayer { get { return m_AutoCreatePlayer; } set { m_AutoCreatePlayer = value; } }
        public PlayerSpawnMethod playerSpawnMethod { get { return m_PlayerSpawnMethod; } set { m_PlayerSpawnMethod = value; } }
        public List<GameObject> spawnPrefabs { get { return m_SpawnPrefabs; } }
        public List<Transform> startPositions { get { return s_StartPositions; } }
        public bool customConfig { get { return m_CustomConfig; } set { m_CustomConfig = value; } }
        public int maxConnections { get { return m_MaxConnections; } set { m_MaxConnections = value; } }
        public string matchHost { get { return m_MatchHost; } set { m_MatchHost = value; } }
        public int matchPort { get { return m_MatchPort; } set { m_MatchPort = value; } }
        public bool clientLoadedScene { get { return m_ClientLoadedScene; } set { m_ClientLoadedScene = value; } }

        public int numPlayers
        {
            get
            {
                int amount = 0;
                foreach (var conn in NetworkServer.connections)
                {
                    if (conn == null)
                        continue;
                    foreach (var pc in conn.playerControllers)
                        if (pc.IsValid)
                            amount += 1;
                }
                return amount;
            }
        }

        // ----- per-frame work (Unity messages; NATTraversal.NetworkManager calls these from its overrides) -----

        void Awake()
        {
            NetworkManagerAwake();
        }

        void Update()
        {
            NetworkManagerUpdate();
        }

        internal void NetworkManagerAwake()
        {
            InitializeSingleton();
        }

        internal void NetworkManagerUpdate()
        {
            // Unity's Update also drives NetworkServer and the clients and completes pending scene
            // changes. Here the per-frame work is this poll alone.
            NetworkTransportLoop.Poll();
        }

        void InitializeSingleton()
        {
            if (singleton != null && singleton == this)
                return;
            LogFilter.currentLogLevel = (int)m_LogLevel;
            if (m_DontDestroyOnLoad)
            {
                if (singleton != null)
                {
                    Debug.Log("Multiple NetworkManagers detected in the scene. Only one NetworkManager can exist at a time. The duplicate NetworkManager will not be used.");
                    Destroy(gameObject);
                    return;
                }
                singleton = this;
                DontDestroyOnLoad(gameObject);
            }
            else
                singleton = this;
        }

        // ----- start / stop -----

        public bool StartServer()
        {
            return StartServer(null, -1);
        }

        public bool StartServer(ConnectionConfig config, int maxConnections)
        {
            InitializeSingleton();
            OnStartServer();
            if (m_RunInBackground)
                Application.runInBackground = true;
            if (config != null)
                NetworkServer.Configure(config, maxConnections);

            bool ok;
            if (m_ServerBindToIP && !string.IsNullOrEmpty(m_ServerBindAddress))
                ok = NetworkServer.Listen(m_ServerBindAddress, m_NetworkPort);
            else
                ok = NetworkServer.Listen(m_NetworkPort);
            if (!ok)
            {
                Debug.LogError("StartServer listen failed.");
                return false;
            }
            m_NetworkPort = NetworkServer.listenPort;

            RegisterServerMessages();
            isNetworkActive = true;
            NetworkServer.SpawnObjects();
            return true;
        }

        public bool StartServer(MatchInfo info)
        {
            matchInfo = info;
            return StartServer();
        }

        public virtual NetworkClient StartHost()
        {
            OnStartHost();
            if (StartServer())
            {
                var localClient = ConnectLocalClient();
                OnStartClient(localClient);
                return localClient;
            }
            return null;
        }

        public virtual NetworkClient StartHost(MatchInfo info)
        {
            matchInfo = info;
            return StartHost();
        }

        public virtual NetworkClient StartHost(ConnectionConfig config, int maxConnections)
        {
            OnStartHost();
            if (StartServer(config, maxConnections))
            {
                var localClient = ConnectLocalClient();
                OnStartClient(localClient);
                return localClient;
            }
            return null;
        }

        NetworkClient ConnectLocalClient()
        {
            client = ClientScene.ConnectLocalServer();
            RegisterClientMessages(client);
            return client;
        }

        public NetworkClient StartClient()
        {
            return StartClient(null, null, 0);
        }

        public NetworkClient StartClient(MatchInfo matchInfo)
        {
            return StartClient(matchInfo, null, 0);
        }

        public NetworkClient StartClient(MatchInfo info, ConnectionConfig config)
        {
            return StartClient(info, config, 0);
        }

        public NetworkClient StartClient(MatchInfo info, ConnectionConfig config, int hostPort)
        {
            InitializeSingleton();
            matchInfo = info;
            if (m_RunInBackground)
                Application.runInBackground = true;
            isNetworkActive = true;

            client = new NetworkClient();
            client.hostPort = hostPort;
            if (config != null)
                client.Configure(config, 1);
            RegisterClientMessages(client);

            if (matchInfo != null)
                client.Connect(matchInfo);
            else
            {
                if (string.IsNullOrEmpty(m_NetworkAddress))
                {
                    Debug.LogError("Must set the Network Address field in the manager");
                    return null;
                }
                client.Connect(m_NetworkAddress, m_NetworkPort);
            }
            OnStartClient(client);
            return client;
        }

        public void StopHost()
        {
            OnStopHost();
            StopServer();
            StopClient();
        }

        public void StopServer()
        {
            if (!NetworkServer.active)
                return;
            OnStopServer();
            NetworkServer.Shutdown();
            StopMatchMaker();
        }

        public void StopClient()
        {
            OnStopClient();
            isNetworkActive = false;
            if (client != null)
            {
                client.Disconnect();
                client.Shutdown();
                client = null;
            }
            StopMatchMaker();
            ClientScene.DestroyAllClientObjects();
        }

        public void StartMatchMaker()
        {
            matchMaker = gameObject.AddComponent<NetworkMatch>();
            matchMaker.baseUri = new Uri((m_MatchPort == 443 ? "https://" : "http://") + m_MatchHost + ":" + m_MatchPort);
        }

        public void StopMatchMaker()
        {
            if (matchMaker != null && matchInfo != null && matchInfo.networkId != NetworkID.Invalid && matchInfo.nodeId != NodeID.Invalid)
                matchMaker.DropConnection(matchInfo.networkId, matchInfo.nodeId, matchInfo.domain, OnDropConnection);
            if (matchMaker != null)
            {
                Destroy(matchMaker);
                matchMaker = null;
            }
            matchInfo = null;
            matches = null;
        }

        public void SetMatchHost(string newHost, int port, bool https)
        {
            if (matchMaker == null)
                matchMaker = gameObject.AddComponent<NetworkMatch>();
            string prefix = https ? "https://" : "http://";
            if (newHost.StartsWith("http://"))
                newHost = newHost.Replace("http://", "");
            if (newHost.StartsWith("https://"))
                newHost = newHost.Replace("https://", "");
            m_MatchHost = newHost;
            m_MatchPort = port;
            matchMaker.baseUri = new Uri(prefix + m_MatchHost + ":" + m_MatchPort);
        }

        public static void RegisterStartPosition(Transform start)
        {
            s_StartPositions.Add(start);
        }

        public static void UnRegisterStartPosition(Transform start)
        {
            s_StartPositions.Remove(start);
        }

        public Transform GetStartPosition()
        {
            s_StartPositions.RemoveAll(t => t == null);
            if (s_StartPositions.Count == 0)
                return null;
            if (m_PlayerSpawnMethod == PlayerSpawnMethod.Random)
                return s_StartPositions[Random.Range(0, s_StartPositions.Count)];
            if (s_StartPositionIndex >= s_StartPositions.Count)
                s_StartPositionIndex = 0;
            return s_StartPositions[s_StartPositionIndex++];
        }

        public static void Shutdown()
        {
            if (singleton == null)
                return;
            s_StartPositions.Clear();
            s_StartPositionIndex = 0;
            singleton.StopHost();
            singleton = null;
        }

        // ----- message registration -----

        internal void RegisterServerMessages()
        {
            NetworkServer.RegisterHandler(MsgType.Connect, OnServerConnectInternal);
            NetworkServer.RegisterHandler(MsgType.Disconnect, OnServerDisconnectInternal);
            NetworkServer.RegisterHandler(MsgType.Ready, OnServerReadyMessageInternal);
            NetworkServer.RegisterHandler(MsgType.AddPlayer, OnServerAddPlayerMessageInternal);
            NetworkServer.RegisterHandler(MsgType.RemovePlayer, OnServerRemovePlayerMessageInternal);
            NetworkServer.RegisterHandler(MsgType.Error, OnServerErrorInternal);
        }

        /// <summary>
        /// Unlike Unity, no handler for scene-change messages is registered, because this stub has
        /// no online or offline scene switching.
        /// </summary>
        internal void RegisterClientMessages(NetworkClient client)
        {
            client.RegisterHandler(MsgType.Connect, OnClientConnectInternal);
            client.RegisterHandler(MsgType.Disconnect, OnClientDisconnectInternal);
            client.RegisterHandler(MsgType.NotReady, OnClientNotReadyMessageInternal);
            client.RegisterHandler(MsgType.Error, OnClientErrorInternal);

            if (m_PlayerPrefab != null)
                ClientScene.RegisterPrefab(m_PlayerPrefab);
            foreach (var prefab in m_SpawnPrefabs)
                if (prefab != null)
                    ClientScene.RegisterPrefab(prefab);
        }

        void OnServerConnectInternal(NetworkMessage netMsg)
        {
            OnServerConnect(netMsg.conn);
        }

        void OnServerDisconnectInternal(NetworkMessage netMsg)
        {
            OnServerDisconnect(netMsg.conn);
        }

        void OnServerReadyMessageInternal(NetworkMessage netMsg)
        {
            OnServerReady(netMsg.conn);
        }

        void OnServerAddPlayerMessageInternal(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<AddPlayerMessage>();
            if (msg.msgSize != 0)
                OnServerAddPlayer(netMsg.conn, msg.playerControllerId, new NetworkReader(msg.msgData));
            else
                OnServerAddPlayer(netMsg.conn, msg.playerControllerId);
        }

        void OnServerRemovePlayerMessageInternal(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<RemovePlayerMessage>();
            PlayerController player;
            netMsg.conn.GetPlayerController(msg.playerControllerId, out player);
            OnServerRemovePlayer(netMsg.conn, player);
            netMsg.conn.RemovePlayerController(msg.playerControllerId);
        }

        void OnServerErrorInternal(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ErrorMessage>();
            OnServerError(netMsg.conn, msg.errorCode);
        }

        void OnClientConnectInternal(NetworkMessage netMsg)
        {
            // Unity holds OnClientConnect back until a configured online scene has loaded. With no
            // scenes here, OnClientConnect always runs at once, and clientLoadedScene stays false
            // unless something sets it through the public setter.
            m_ClientLoadedScene = false;
            OnClientConnect(netMsg.conn);
        }

        void OnClientDisconnectInternal(NetworkMessage netMsg)
        {
            if (matchMaker != null && matchInfo != null && matchInfo.networkId != NetworkID.Invalid && matchInfo.nodeId != NodeID.Invalid)
                matchMaker.DropConnection(matchInfo.networkId, matchInfo.nodeId, matchInfo.domain, OnDropConnection);
            OnClientDisconnect(netMsg.conn);
        }

        void OnClientNotReadyMessageInternal(NetworkMessage netMsg)
        {
            ClientScene.HandleClientDisconnect(netMsg.conn);
            OnClientNotReady(netMsg.conn);
        }

        void OnClientErrorInternal(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ErrorMessage>();
            OnClientError(netMsg.conn, msg.errorCode);
        }

        // ----- server callbacks -----

        public virtual void OnServerConnect(NetworkConnection conn)
        {
        }

        public virtual void OnServerDisconnect(NetworkConnection conn)
        {
            NetworkServer.DestroyPlayersForConnection(conn);
            if (conn.lastError != NetworkError.Ok)
                Debug.LogError("ServerDisconnected due to error: " + conn.lastError);
        }

        public virtual void OnServerReady(NetworkConnection conn)
        {
            NetworkServer.SetClientReady(conn);
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId, NetworkReader extraMessageReader)
        {
            OnServerAddPlayerInternal(conn, playerControllerId);
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            OnServerAddPlayerInternal(conn, playerControllerId);
        }

        void OnServerAddPlayerInternal(NetworkConnection conn, short playerControllerId)
        {
            if (m_PlayerPrefab == null)
            {
                Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object.");
                return;
            }
            if (m_PlayerPrefab.GetComponent<NetworkIdentity>() == null)
            {
                Debug.LogError("The PlayerPrefab does not have a NetworkIdentity. Please add a NetworkIdentity to the player prefab.");
                return;
            }
            if (playerControllerId < conn.playerControllers.Count && conn.playerControllers[playerControllerId].IsValid && conn.playerControllers[playerControllerId].gameObject != null)
            {
                Debug.LogError("There is already a player at that playerControllerId for this connections.");
                return;
            }

            GameObject player;
            Transform startPos = GetStartPosition();
            if (startPos != null)
                player = (GameObject)Instantiate(m_PlayerPrefab, startPos.position, startPos.rotation);
            else
                player = (GameObject)Instantiate(m_PlayerPrefab, Vector3.zero, Quaternion.identity);
            NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        }

        public virtual void OnServerRemovePlayer(NetworkConnection conn, PlayerController player)
        {
            if (player != null && player.gameObject != null)
                NetworkServer.Destroy(player.gameObject);
        }

        public virtual void OnServerError(NetworkConnection conn, int errorCode)
        {
        }

        // ----- client callbacks -----

        public virtual void OnClientConnect(NetworkConnection conn)
        {
            if (!clientLoadedScene)
            {
                ClientScene.Ready(conn);
                if (m_AutoCreatePlayer)
                    ClientScene.AddPlayer(0);
            }
        }

        public virtual void OnClientDisconnect(NetworkConnection conn)
        {
            StopClient();
            if (conn.lastError != NetworkError.Ok)
                Debug.LogError("ClientDisconnected due to error: " + conn.lastError);
        }

        public virtual void OnClientError(NetworkConnection conn, int errorCode)
        {
        }

        public virtual void OnClientNotReady(NetworkConnection conn)
        {
        }

        // ----- start/stop callbacks -----

        public virtual void OnStartHost() { }
        public virtual void OnStartServer() { }
        public virtual void OnStartClient(NetworkClient client) { }
        public virtual void OnStopServer() { }
        public virtual void OnStopClient() { }
        public virtual void OnStopHost() { }

        // ----- matchmaker callbacks -----

        public virtual void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo)
        {
            if (success)
                StartHost(matchInfo);
        }

        public virtual void OnMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matchList)
        {
            matches = matchList;
        }

        public virtual void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo)
        {
            if (success)
                StartClient(matchInfo);
        }

        public virtual void OnDestroyMatch(bool success, string extendedInfo)
        {
        }

        public virtual void OnDropConnection(bool success, string extendedInfo)
        {
        }

        public virtual void OnSetMatchAttributes(bool success, string extendedInfo)
        {
        }
    }
}
