// Stand-in for the Unity engine API: UNet NetworkClient and the host's LocalClient. Plain .NET code, not Unity:
// the client connects over TCP on a background thread; the Connect/Disconnect/data events are handled on the
// main thread.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine.Networking.Match;

namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        enum ConnectState
        {
            None,
            Resolving,
            Resolved,
            Connecting,
            Connected,
            Disconnected,
            Failed
        }

        static readonly List<NetworkClient> s_Clients = new List<NetworkClient>();
        static bool s_IsActive;

        string m_ServerIp = "";
        int m_ServerPort;
        int m_HostPort;
        ConnectState m_AsyncConnect = ConnectState.None;
        protected NetworkConnection m_Connection;
        readonly Dictionary<short, NetworkMessageDelegate> m_MessageHandlers = new Dictionary<short, NetworkMessageDelegate>();

        public static List<NetworkClient> allClients { get { return s_Clients; } }
        public static bool active { get { return s_IsActive; } }

        public string serverIp { get { return m_ServerIp; } }
        public int serverPort { get { return m_ServerPort; } }
        public NetworkConnection connection { get { return m_Connection; } }
        public Dictionary<short, NetworkMessageDelegate> handlers { get { return m_MessageHandlers; } }
        /// <summary>
        /// Fixed at 1 in this stub, whatever was configured; in Unity this is the channel count of
        /// the client's host topology.
        /// </summary>
        public int numChannels { get { return 1; } }
        public HostTopology hostTopology { get; private set; }
        public int hostPort { get { return m_HostPort; } set { m_HostPort = value; } }
        public bool isConnected { get { return m_AsyncConnect == ConnectState.Connected; } }
        /// <summary>
        /// Always NetworkConnection in this stub; in Unity, SetNetworkConnectionClass can make the
        /// client create a subclass instead.
        /// </summary>
        public Type networkConnectionClass { get { return typeof(NetworkConnection); } }

        public NetworkClient()
        {
            AddClient(this);
        }

        public NetworkClient(NetworkConnection conn)
        {
            AddClient(this);
            SetActive(true);
            m_Connection = conn;
            m_AsyncConnect = ConnectState.Connected;
            conn.SetHandlers(m_MessageHandlers);
            RegisterSystemHandlers(false);
        }

        internal static void AddClient(NetworkClient client)
        {
            s_Clients.Add(client);
        }

        internal static bool RemoveClient(NetworkClient client)
        {
            return s_Clients.Remove(client);
        }

        internal static void SetActive(bool state)
        {
            s_IsActive = state;
        }

        public bool Configure(ConnectionConfig config, int maxConnections)
        {
            hostTopology = new HostTopology(config, maxConnections);
            return true;
        }

        public bool Configure(HostTopology topology)
        {
            hostTopology = topology;
            return true;
        }

        internal void RegisterSystemHandlers(bool localClient)
        {
            ClientScene.RegisterSystemHandlers(this, localClient);
        }

        public void Connect(MatchInfo matchInfo)
        {
            Connect(matchInfo.address, matchInfo.port);
        }

        public void Connect(string serverIp, int serverPort)
        {
            PrepareForConnect();
            m_ServerPort = serverPort;
            m_ServerIp = serverIp;
            m_AsyncConnect = ConnectState.Connecting;

            var conn = new NetworkConnection();
            conn.Initialize(serverIp, 0, 1, hostTopology);
            conn.SetHandlers(m_MessageHandlers);
            conn.m_OnConnect = OnTransportConnect;
            conn.m_OnDisconnect = OnTransportDisconnect;
            m_Connection = conn;

            string host = serverIp;
            // This stub opens a TCP socket on a background thread and returns at once; Unity's
            // UNet connects through its UDP-based NetworkTransport.
            new Thread(() => ConnectThread(conn, host, serverPort)) { IsBackground = true, Name = "UNet connect" }.Start();
        }

        static IPAddress ResolveAddress(string host)
        {
            IPAddress address;
            if (string.IsNullOrEmpty(host) || host == "localhost")
                return IPAddress.Loopback;
            if (IPAddress.TryParse(host, out address))
                return address;
            foreach (var a in Dns.GetHostAddresses(host))
                if (a.AddressFamily == AddressFamily.InterNetwork)
                    return a;
            return IPAddress.Loopback;
        }

        static void ConnectThread(NetworkConnection conn, string host, int port)
        {
            try
            {
                var address = ResolveAddress(host);
                var socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                socket.Connect(new IPEndPoint(address, port));
                if (conn.m_Disposed)
                {
                    socket.Close();
                    return;
                }
                conn.m_Connected = true;
                conn.m_Link = new TcpLink(socket, conn);
                // Connect is queued before anything the server sends.
                NetworkTransportLoop.Post(conn, NetEventType.Connect, null);
                conn.m_Link.Start();
            }
            catch (Exception)
            {
                // Every failure here, whether a DNS lookup or a refused connection, is reported as
                // Timeout in this stub; Unity's transport can report other error codes.
                conn.lastError = NetworkError.Timeout;
                NetworkTransportLoop.Post(conn, NetEventType.Disconnect, null);
            }
        }

        void PrepareForConnect()
        {
            SetActive(true);
            RegisterSystemHandlers(false);
        }

        void OnTransportConnect(NetworkConnection conn)
        {
            if (conn != m_Connection)
                return;
            m_AsyncConnect = ConnectState.Connected;
            conn.InvokeHandlerNoData(MsgType.Connect);
        }

        void OnTransportDisconnect(NetworkConnection conn)
        {
            if (conn != m_Connection)
                return;
            bool wasConnected = m_AsyncConnect == ConnectState.Connected;
            m_AsyncConnect = wasConnected ? ConnectState.Disconnected : ConnectState.Failed;
            conn.m_Connected = false;
            ClientScene.HandleClientDisconnect(conn);
            conn.InvokeHandlerNoData(MsgType.Disconnect);
        }

        public virtual void Disconnect()
        {
            m_AsyncConnect = ConnectState.Disconnected;
            ClientScene.HandleClientDisconnect(m_Connection);
            if (m_Connection != null)
            {
                m_Connection.Disconnect();
                m_Connection.Dispose();
                m_Connection = null;
            }
        }

        public bool Send(short msgType, MessageBase msg)
        {
            if (m_Connection == null || (m_AsyncConnect != ConnectState.Connected && !(this is LocalClient)))
            {
                Debug.LogError("NetworkClient Send when not connected to a server");
                return false;
            }
            return m_Connection.Send(msgType, msg);
        }

        public bool SendWriter(NetworkWriter writer, int channelId)
        {
            if (m_Connection == null || (m_AsyncConnect != ConnectState.Connected && !(this is LocalClient)))
            {
                Debug.LogError("NetworkClient SendWriter when not connected to a server");
                return false;
            }
            return m_Connection.SendWriter(writer, channelId);
        }

        public bool SendBytes(byte[] data, int numBytes, int channelId)
        {
            if (m_Connection == null || (m_AsyncConnect != ConnectState.Connected && !(this is LocalClient)))
            {
                Debug.LogError("NetworkClient SendBytes when not connected to a server");
                return false;
            }
            return m_Connection.SendBytes(data, numBytes, channelId);
        }

        public bool SendUnreliable(short msgType, MessageBase msg)
        {
            return SendByChannel(msgType, msg, Channels.DefaultUnreliable);
        }

        public bool SendByChannel(short msgType, MessageBase msg, int channelId)
        {
            if (m_Connection == null || (m_AsyncConnect != ConnectState.Connected && !(this is LocalClient)))
            {
                Debug.LogError("NetworkClient SendByChannel when not connected to a server");
                return false;
            }
            return m_Connection.SendByChannel(msgType, msg, channelId);
        }

        public void Shutdown()
        {
            if (m_Connection != null)
            {
                m_Connection.Disconnect();
                m_Connection.Dispose();
                m_Connection = null;
            }
            m_AsyncConnect = ConnectState.None;
            RemoveClient(this);
            if (s_Clients.Count == 0)
                SetActive(false);
        }

        public static void ShutdownAll()
        {
            while (s_Clients.Count != 0)
                s_Clients[0].Shutdown();
            s_Clients.Clear();
            s_IsActive = false;
            ClientScene.Shutdown();
        }

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            m_MessageHandlers[msgType] = handler;
        }

        internal void RegisterHandlerSafe(short msgType, NetworkMessageDelegate handler)
        {
            if (!m_MessageHandlers.ContainsKey(msgType))
                m_MessageHandlers[msgType] = handler;
        }

        public void UnregisterHandler(short msgType)
        {
            m_MessageHandlers.Remove(msgType);
        }

        public bool ReconnectToNewHost(string serverIp, int serverPort)
        {
            if (m_Connection != null)
            {
                m_Connection.Disconnect();
                m_Connection.Dispose();
                m_Connection = null;
            }
            Connect(serverIp, serverPort);
            return true;
        }

        internal void SetConnectedForLocal(NetworkConnection conn)
        {
            m_Connection = conn;
            m_AsyncConnect = ConnectState.Connected;
        }
    }

    // The host's own client: talks to the server of the same program without sockets.
    internal sealed class LocalClient : NetworkClient
    {
        bool m_Connected;

        internal void InternalConnectLocalServer(bool generateConnectMsg)
        {
            var conn = new ULocalConnectionToServer();
            conn.connectionId = 0;
            conn.hostId = 0;
            conn.SetHandlers(handlers);
            conn.m_OnConnect = c => c.InvokeHandlerNoData(MsgType.Connect);
            SetConnectedForLocal(conn);
            SetActive(true);
            RegisterSystemHandlers(true);

            if (generateConnectMsg)
                NetworkTransportLoop.Post(conn, NetEventType.Connect, null);
            m_Connected = true;
            NetworkServer.AddLocalClient(this);
        }

        public override void Disconnect()
        {
            ClientScene.HandleClientDisconnect(connection);
            if (m_Connected)
            {
                NetworkServer.RemoveLocalClient(connection);
                m_Connected = false;
            }
            if (connection != null)
                connection.Dispose();
            SetConnectedForLocal(null);
        }

        internal void AddLocalPlayer(PlayerController localPlayer)
        {
            localPlayer.unetView.SetConnectionToServer(connection);
            ClientScene.InternalAddPlayer(localPlayer.unetView, localPlayer.playerControllerId);
        }
    }
}
