// Stand-in for the Unity engine API: UNet NetworkConnection (one end of a link between a client and the server),
// with the local connections a host uses between its server and its own client. Plain .NET code, not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkConnection : IDisposable
    {
        public int hostId = -1;
        public int connectionId = -1;
        public bool isReady;
        public string address;
        public float lastMessageTime;
        public bool logNetworkMessages;

        List<PlayerController> m_PlayerControllers = new List<PlayerController>();
        HashSet<NetworkIdentity> m_VisList = new HashSet<NetworkIdentity>();
        HashSet<NetworkInstanceId> m_ClientOwnedObjects;
        Dictionary<short, NetworkMessageDelegate> m_MessageHandlersDict;

        internal TcpLink m_Link;
        internal bool m_Disposed;
        internal Action<NetworkConnection> m_OnConnect;
        internal Action<NetworkConnection> m_OnDisconnect;
        internal bool m_Connected;

        public NetworkError lastError { get; internal set; }

        public List<PlayerController> playerControllers { get { return m_PlayerControllers; } }
        public HashSet<NetworkInstanceId> clientOwnedObjects { get { return m_ClientOwnedObjects; } }
        internal HashSet<NetworkIdentity> visList { get { return m_VisList; } }

        /// <summary>
        /// Unity checks only hostId != -1 here; this stub also requires that the link is connected
        /// and not disposed.
        /// </summary>
        public bool isConnected { get { return hostId != -1 && m_Connected && !m_Disposed; } }

        public NetworkConnection()
        {
        }

        /// <summary>
        /// hostTopology is ignored in this stub; Unity builds the connection's channel buffers from
        /// it.
        /// </summary>
        public virtual void Initialize(string networkAddress, int networkHostId, int networkConnectionId, HostTopology hostTopology)
        {
            address = networkAddress;
            hostId = networkHostId;
            connectionId = networkConnectionId;
        }

        internal void SetHandlers(Dictionary<short, NetworkMessageDelegate> handlers)
        {
            m_MessageHandlersDict = handlers;
        }

        public void Disconnect()
        {
            address = "";
            isReady = false;
            m_Connected = false;
            if (m_Link != null)
            {
                m_Link.Close();
                m_Link = null;
            }
        }

        public void Dispose()
        {
            m_Disposed = true;
            if (m_Link != null)
            {
                m_Link.Close();
                m_Link = null;
            }
        }

        public bool CheckHandler(short msgType)
        {
            return m_MessageHandlersDict != null && m_MessageHandlersDict.ContainsKey(msgType);
        }

        public bool InvokeHandlerNoData(short msgType)
        {
            return InvokeHandler(msgType, null, 0);
        }

        public bool InvokeHandler(short msgType, NetworkReader reader, int channelId)
        {
            NetworkMessageDelegate handler;
            if (m_MessageHandlersDict != null && m_MessageHandlersDict.TryGetValue(msgType, out handler))
            {
                var msg = new NetworkMessage { msgType = msgType, conn = this, reader = reader, channelId = channelId };
                handler(msg);
                return true;
            }
            return false;
        }

        public bool InvokeHandler(NetworkMessage netMsg)
        {
            NetworkMessageDelegate handler;
            if (m_MessageHandlersDict != null && m_MessageHandlersDict.TryGetValue(netMsg.msgType, out handler))
            {
                handler(netMsg);
                return true;
            }
            return false;
        }

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            if (m_MessageHandlersDict == null)
                m_MessageHandlersDict = new Dictionary<short, NetworkMessageDelegate>();
            m_MessageHandlersDict[msgType] = handler;
        }

        public void UnregisterHandler(short msgType)
        {
            if (m_MessageHandlersDict != null)
                m_MessageHandlersDict.Remove(msgType);
        }

        internal void SetPlayerController(PlayerController player)
        {
            while (player.playerControllerId >= m_PlayerControllers.Count)
                m_PlayerControllers.Add(new PlayerController());
            m_PlayerControllers[player.playerControllerId] = player;
        }

        internal void RemovePlayerController(short playerControllerId)
        {
            for (int i = m_PlayerControllers.Count - 1; i >= 0; i--)
            {
                if (m_PlayerControllers[i].playerControllerId == playerControllerId)
                {
                    m_PlayerControllers[i] = new PlayerController();
                    return;
                }
            }
        }

        internal bool GetPlayerController(short playerControllerId, out PlayerController playerController)
        {
            playerController = null;
            if (playerControllers.Count > 0)
            {
                for (int i = 0; i < playerControllers.Count; i++)
                {
                    if (playerControllers[i].IsValid && playerControllers[i].playerControllerId == playerControllerId)
                    {
                        playerController = playerControllers[i];
                        return true;
                    }
                }
            }
            return false;
        }

        internal void AddOwnedObject(NetworkIdentity obj)
        {
            if (m_ClientOwnedObjects == null)
                m_ClientOwnedObjects = new HashSet<NetworkInstanceId>();
            m_ClientOwnedObjects.Add(obj.netId);
        }

        internal void RemoveOwnedObject(NetworkIdentity obj)
        {
            if (m_ClientOwnedObjects != null)
                m_ClientOwnedObjects.Remove(obj.netId);
        }

        public virtual bool Send(short msgType, MessageBase msg)
        {
            return SendByChannel(msgType, msg, Channels.DefaultReliable);
        }

        public virtual bool SendUnreliable(short msgType, MessageBase msg)
        {
            return SendByChannel(msgType, msg, Channels.DefaultUnreliable);
        }

        public virtual bool SendByChannel(short msgType, MessageBase msg, int channelId)
        {
            var writer = new NetworkWriter();
            writer.StartMessage(msgType);
            msg.Serialize(writer);
            writer.FinishMessage();
            return SendWriter(writer, channelId);
        }

        public virtual bool SendBytes(byte[] bytes, int numBytes, int channelId)
        {
            byte error;
            return TransportSend(bytes, numBytes, channelId, out error);
        }

        public virtual bool SendWriter(NetworkWriter writer, int channelId)
        {
            return SendBytes(writer.AsArray(), writer.Length, channelId);
        }

        public virtual bool TransportSend(byte[] bytes, int numBytes, int channelId, out byte error)
        {
            error = 0;
            if (m_Link == null || m_Disposed)
            {
                error = (byte)NetworkError.WrongConnection;
                return false;
            }
            // channelId is ignored in this stub: every send goes down the one TCP stream in order,
            // whereas Unity sends on the chosen transport channel.
            m_Link.Send(bytes, numBytes);
            return true;
        }

        // One whole UNet message: ushort payload size, short msgType, payload.
        public virtual void TransportReceive(byte[] bytes, int numBytes, int channelId)
        {
            if (numBytes < 4)
                return;
            // Only the first message is read here, and its size field is skipped; Unity's version
            // loops over every message packed into the buffer.
            short msgType = (short)(bytes[2] | (bytes[3] << 8));
            lastMessageTime = Time.time;
            var reader = new NetworkReader(bytes, 4);
            if (logNetworkMessages)
                Debug.Log("ConnectionRecv con:" + connectionId + " msgType:" + msgType);
            if (!InvokeHandler(msgType, reader, channelId))
            {
                if (LogFilter.logError)
                    Debug.LogError("Unknown message ID " + msgType + " connId:" + connectionId);
            }
        }

        public override string ToString()
        {
            return string.Format("hostId: {0} connectionId: {1} isReady: {2} channel count: {3}", hostId, connectionId, isReady, 1);
        }
    }

    // The host's server-side connection to its own client: messages are queued for the local client.
    internal class ULocalConnectionToClient : NetworkConnection
    {
        readonly LocalClient m_LocalClient;

        public LocalClient localClient { get { return m_LocalClient; } }

        public ULocalConnectionToClient(LocalClient localClient)
        {
            address = "localClient";
            m_LocalClient = localClient;
            m_Connected = true;
        }

        public override bool TransportSend(byte[] bytes, int numBytes, int channelId, out byte error)
        {
            error = 0;
            var copy = new byte[numBytes];
            Array.Copy(bytes, copy, numBytes);
            if (m_LocalClient.connection != null)
                NetworkTransportLoop.Post(m_LocalClient.connection, NetEventType.Data, copy);
            return true;
        }
    }

    // The host's client-side connection to its own server: messages are handled by the server at once.
    internal class ULocalConnectionToServer : NetworkConnection
    {
        public ULocalConnectionToServer()
        {
            address = "localServer";
            m_Connected = true;
        }

        public override bool TransportSend(byte[] bytes, int numBytes, int channelId, out byte error)
        {
            error = 0;
            var copy = new byte[numBytes];
            Array.Copy(bytes, copy, numBytes);
            return NetworkServer.InvokeBytesFromLocalClient(copy);
        }
    }

    // Only carried around; the stand-in transport needs no configuration.
    public class ConnectionConfig
    {
        readonly List<QosType> m_Channels = new List<QosType>();
        public ConnectionConfig() { }
        public byte AddChannel(QosType value) { m_Channels.Add(value); return (byte)(m_Channels.Count - 1); }
        public int ChannelCount { get { return m_Channels.Count; } }
        public QosType GetChannel(byte idx) { return m_Channels[idx]; }
    }

    public class HostTopology
    {
        public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections)
        {
            DefaultConfig = defaultConfig;
            MaxDefaultConnections = maxDefaultConnections;
        }
        public ConnectionConfig DefaultConfig { get; private set; }
        public int MaxDefaultConnections { get; private set; }
    }
}
