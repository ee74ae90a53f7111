// Stand-in for the Unity engine API: UNet NetworkDiscovery (finding a game on the local network). Plain .NET code,
// not Unity: the server sends its broadcastData by UDP to the loopback broadcast address 127.255.255.255 on
// broadcastPort every broadcastInterval ms; clients listen there (several programs at once, SO_REUSEADDR), so
// programs on this machine find each other. Datagrams are read on a background thread and reported from Update.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    public struct NetworkBroadcastResult
    {
        public string serverAddress;
        public byte[] broadcastData;
    }

    [DisallowMultipleComponent]
    [AddComponentMenu("Network/NetworkDiscovery")]
    public class NetworkDiscovery : MonoBehaviour
    {
        const int k_MaxBroadcastMsgSize = 1024;
        static readonly IPAddress s_LoopbackBroadcast = IPAddress.Parse("127.255.255.255");

        [SerializeField] int m_BroadcastPort = 47777;
        [SerializeField] int m_BroadcastKey = 2222;
        [SerializeField] int m_BroadcastVersion = 1;
        [SerializeField] int m_BroadcastSubVersion = 1;
        [SerializeField] int m_BroadcastInterval = 1000;
        [SerializeField] bool m_UseNetworkManager;
        [SerializeField] string m_BroadcastData = "HELLO";
        [SerializeField] bool m_ShowGUI = true;
        [SerializeField] int m_OffsetX;
        [SerializeField] int m_OffsetY;

        [NonSerialized] int m_HostId = -1;
        [NonSerialized] bool m_Running;
        [NonSerialized] bool m_IsServer;
        [NonSerialized] bool m_IsClient;
        [NonSerialized] byte[] m_MsgOutBuffer;
        [NonSerialized] Dictionary<string, NetworkBroadcastResult> m_BroadcastsReceived;
        [NonSerialized] Socket m_Socket;
        [NonSerialized] Timer m_SendTimer;
        [NonSerialized] ConcurrentQueue<NetworkBroadcastResult> m_Received;

        public int broadcastPort { get { return m_BroadcastPort; } set { m_BroadcastPort = value; } }
        public int broadcastKey { get { return m_BroadcastKey; } set { m_BroadcastKey = value; } }
        public int broadcastVersion { get { return m_BroadcastVersion; } set { m_BroadcastVersion = value; } }
        public int broadcastSubVersion { get { return m_BroadcastSubVersion; } set { m_BroadcastSubVersion = value; } }
        public int broadcastInterval { get { return m_BroadcastInterval; } set { m_BroadcastInterval = value; } }
        public bool useNetworkManager { get { return m_UseNetworkManager; } set { m_UseNetworkManager = value; } }
        public string broadcastData { get { return m_BroadcastData; } set { m_BroadcastData = value; m_MsgOutBuffer = null; } }
        public bool showGUI { get { return m_ShowGUI; } set { m_ShowGUI = value; } }
        public int offsetX { get { return m_OffsetX; } set { m_OffsetX = value; } }
        public int offsetY { get { return m_OffsetY; } set { m_OffsetY = value; } }
        public int hostId { get { return m_HostId; } set { m_HostId = value; } }
        public bool running { get { return m_Running; } set { m_Running = value; } }
        public bool isServer { get { return m_IsServer; } set { m_IsServer = value; } }
        public bool isClient { get { return m_IsClient; } set { m_IsClient = value; } }
        public Dictionary<string, NetworkBroadcastResult> broadcastsReceived { get { return m_BroadcastsReceived; } }

        // UNet sends the string as UTF-16 bytes.
        static byte[] StringToBytes(string str)
        {
            return Encoding.Unicode.GetBytes(str ?? "");
        }

        static string BytesToString(byte[] bytes)
        {
            return Encoding.Unicode.GetString(bytes);
        }

        public bool Initialize()
        {
            if (m_BroadcastData.Length >= k_MaxBroadcastMsgSize)
            {
                Debug.LogError("NetworkDiscovery Initialize - data too large. max is " + k_MaxBroadcastMsgSize);
                return false;
            }
            if (m_UseNetworkManager && NetworkManager.singleton != null)
                m_BroadcastData = "NetworkManager:" + NetworkManager.singleton.networkAddress + ":" + NetworkManager.singleton.networkPort;
            m_MsgOutBuffer = StringToBytes(m_BroadcastData);
            m_BroadcastsReceived = new Dictionary<string, NetworkBroadcastResult>();
            m_Received = new ConcurrentQueue<NetworkBroadcastResult>();
            // hostId 0 only marks the component as initialized here, and StartAsClient and
            // StartAsServer refuse with the "already started" warning while it is -1. In Unity,
            // Initialize leaves hostId at -1, and the start calls set it to the transport host
            // they add.
            m_HostId = 0;
            return true;
        }

        // Wire format: int key, int version, int subversion, then the data bytes.
        byte[] Packet()
        {
            if (m_MsgOutBuffer == null)
                m_MsgOutBuffer = StringToBytes(m_BroadcastData);
            var packet = new byte[12 + m_MsgOutBuffer.Length];
            BitConverter.TryWriteBytes(new Span<byte>(packet, 0, 4), m_BroadcastKey);
            BitConverter.TryWriteBytes(new Span<byte>(packet, 4, 4), m_BroadcastVersion);
            BitConverter.TryWriteBytes(new Span<byte>(packet, 8, 4), m_BroadcastSubVersion);
            Array.Copy(m_MsgOutBuffer, 0, packet, 12, m_MsgOutBuffer.Length);
            return packet;
        }

        public bool StartAsClient()
        {
            if (m_HostId == -1 || m_Running)
            {
                Debug.LogWarning("NetworkDiscovery StartAsClient already started");
                return false;
            }
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            try
            {
                socket.Bind(new IPEndPoint(s_LoopbackBroadcast, m_BroadcastPort));
            }
            catch (SocketException)
            {
                try
                {
                    socket.Bind(new IPEndPoint(IPAddress.Loopback, m_BroadcastPort));
                }
                catch (SocketException e)
                {
                    Debug.LogError("NetworkDiscovery StartAsClient - addHost failed: " + e.Message);
                    socket.Close();
                    return false;
                }
            }
            m_Socket = socket;
            int key = m_BroadcastKey, version = m_BroadcastVersion, subVersion = m_BroadcastSubVersion;
            var queue = m_Received;
            new Thread(() => ReceiveLoop(socket, queue, key, version, subVersion)) { IsBackground = true, Name = "NetworkDiscovery" }.Start();
            m_Running = true;
            m_IsClient = true;
            return true;
        }

        static void ReceiveLoop(Socket socket, ConcurrentQueue<NetworkBroadcastResult> queue, int key, int version, int subVersion)
        {
            var buffer = new byte[k_MaxBroadcastMsgSize * 2 + 12];
            EndPoint from = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                int n;
                try
                {
                    n = socket.ReceiveFrom(buffer, ref from);
                }
                catch (Exception)
                {
                    return;
                }
                if (n < 12 || BitConverter.ToInt32(buffer, 0) != key || BitConverter.ToInt32(buffer, 4) != version || BitConverter.ToInt32(buffer, 8) != subVersion)
                    continue;
                var data = new byte[n - 12];
                Array.Copy(buffer, 12, data, 0, data.Length);
                queue.Enqueue(new NetworkBroadcastResult { serverAddress = ((IPEndPoint)from).Address.ToString(), broadcastData = data });
            }
        }

        public bool StartAsServer()
        {
            if (m_HostId == -1 || m_Running)
            {
                Debug.LogWarning("NetworkDiscovery StartAsServer already started");
                return false;
            }
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.EnableBroadcast = true;
            m_Socket = socket;
            var packet = Packet();
            var target = new IPEndPoint(s_LoopbackBroadcast, m_BroadcastPort);
            m_SendTimer = new Timer(_ =>
            {
                try { socket.SendTo(packet, target); } catch (Exception) { }
            }, null, 0, Math.Max(10, m_BroadcastInterval));
            m_Running = true;
            m_IsServer = true;
            return true;
        }

        public void StopBroadcast()
        {
            if (m_HostId == -1)
            {
                Debug.LogError("NetworkDiscovery StopBroadcast not initialized");
                return;
            }
            if (!m_Running)
            {
                Debug.LogWarning("NetworkDiscovery StopBroadcast not started");
                return;
            }
            if (m_SendTimer != null)
            {
                m_SendTimer.Dispose();
                m_SendTimer = null;
            }
            if (m_Socket != null)
            {
                m_Socket.Close();
                m_Socket = null;
            }
            m_Running = false;
            m_IsServer = false;
            m_IsClient = false;
            m_MsgOutBuffer = null;
            m_BroadcastsReceived = null;
            // Because -1 means "not initialized" in this stub, Initialize must run again before
            // the next StartAsClient or StartAsServer succeeds.
            m_HostId = -1;
        }

        void Update()
        {
            if (m_HostId == -1 || m_IsServer || m_Received == null)
                return;
            NetworkBroadcastResult result;
            while (m_Received.TryDequeue(out result))
            {
                if (m_BroadcastsReceived != null)
                    m_BroadcastsReceived[result.serverAddress] = result;
                OnReceivedBroadcast(result.serverAddress, BytesToString(result.broadcastData));
            }
        }

        void OnDestroy()
        {
            if (m_IsServer && m_Running && m_HostId != -1)
                StopBroadcast();
            if (m_IsClient && m_Running && m_HostId != -1)
                StopBroadcast();
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data)
        {
        }
    }
}
