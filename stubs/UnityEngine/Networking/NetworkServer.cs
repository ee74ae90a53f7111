// Stand-in for the Unity engine API: UNet NetworkServer (listens for clients, spawns networked objects, routes
// commands, sends RPCs and state updates). Plain .NET code, not Unity: a TCP listener on the loopback interface.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
    public sealed class NetworkServer
    {
        static bool s_Active;
        static bool s_LocalClientActive;
        static bool s_DontListen;
        static TcpListenerHost s_Listener;
        static int s_ListenPort;
        static int s_NextConnectionId = 1;
        static readonly List<NetworkConnection> s_Connections = new List<NetworkConnection>();
        static readonly List<NetworkConnection> s_LocalConnectionsFakeList = new List<NetworkConnection>();
        static ULocalConnectionToClient s_LocalConnection;
        static readonly Dictionary<short, NetworkMessageDelegate> s_MessageHandlers = new Dictionary<short, NetworkMessageDelegate>();
        static readonly Dictionary<NetworkInstanceId, NetworkIdentity> s_Objects = new Dictionary<NetworkInstanceId, NetworkIdentity>();

        NetworkServer() { }

        public static bool active { get { return s_Active; } }
        public static bool localClientActive { get { return s_LocalClientActive; } }
        public static int listenPort { get { return s_ListenPort; } }
        public static int serverHostId { get { return s_Active ? 0 : -1; } }
        public static bool dontListen { get { return s_DontListen; } set { s_DontListen = value; } }
        /// <summary>
        /// Only stored in this stub, so Listen never opens a WebSocket host; UNet opens one when
        /// this is set.
        /// </summary>
        public static bool useWebSockets { get; set; }
        /// <summary>
        /// Only stored here and starts at 0; UNet starts at 0.1 seconds and passes a new value on
        /// to its connections.
        /// </summary>
        public static float maxDelay { get; set; }
        /// <summary>
        /// Fixed at 1 in this stub; UNet reports the channel count of the configured host
        /// topology's default config.
        /// </summary>
        public static int numChannels { get { return 1; } }
        public static HostTopology hostTopology { get; private set; }
        /// <summary>
        /// Always NetworkConnection here; UNet returns the type last given to
        /// SetNetworkConnectionClass.
        /// </summary>
        public static Type networkConnectionClass { get { return typeof(NetworkConnection); } }

        // Indexed by connectionId; unused slots are null (slot 0 is the host's own client).
        public static ReadOnlyCollection<NetworkConnection> connections { get { return new ReadOnlyCollection<NetworkConnection>(s_Connections); } }
        public static List<NetworkConnection> localConnections { get { return s_LocalConnectionsFakeList; } }
        public static Dictionary<short, NetworkMessageDelegate> handlers { get { return s_MessageHandlers; } }
        public static Dictionary<NetworkInstanceId, NetworkIdentity> objects { get { return s_Objects; } }

        public static bool Configure(ConnectionConfig config, int maxConnections)
        {
            hostTopology = new HostTopology(config, maxConnections);
            return true;
        }

        public static bool Configure(HostTopology topology)
        {
            hostTopology = topology;
            return true;
        }

        public static bool Listen(int serverPort)
        {
            return InternalListen(IPAddress.Loopback, serverPort);
        }

        public static bool Listen(string ipAddress, int serverPort)
        {
            IPAddress address;
            if (string.IsNullOrEmpty(ipAddress) || ipAddress == "localhost" || !IPAddress.TryParse(ipAddress, out address))
                address = IPAddress.Loopback;
            return InternalListen(address, serverPort);
        }

        static bool InternalListen(IPAddress address, int serverPort)
        {
            if (s_Listener != null)
            {
                s_Listener.Stop();
                s_Listener = null;
            }
            RegisterMessageHandlers();
            if (!s_DontListen)
            {
                try
                {
                    s_Listener = new TcpListenerHost(address, serverPort, OnAccept);
                }
                catch (SocketException e)
                {
                    Debug.LogError("StartServer listen failed on " + address + ":" + serverPort + " (" + e.Message + ")");
                    return false;
                }
                s_ListenPort = s_Listener.port;
            }
            else
                s_ListenPort = serverPort;
            s_Active = true;
            return true;
        }

        // Accept thread: the connection joins the server on the main thread when its Connect event is handled.
        static NetworkConnection OnAccept(Socket socket)
        {
            var conn = new NetworkConnection();
            var ep = socket.RemoteEndPoint as IPEndPoint;
            conn.Initialize(ep != null ? ep.Address.ToString() : "", 0, Interlocked.Increment(ref s_NextConnectionId) - 1, hostTopology);
            conn.m_Connected = true;
            conn.m_OnConnect = HandleConnect;
            conn.m_OnDisconnect = HandleDisconnect;
            conn.m_Link = new TcpLink(socket, conn);
            // Connect is queued before anything the client sends.
            NetworkTransportLoop.Post(conn, NetEventType.Connect, null);
            conn.m_Link.Start();
            return conn;
        }

        static void HandleConnect(NetworkConnection conn)
        {
            if (!s_Active)
            {
                conn.Dispose();
                return;
            }
            SetConnectionAtIndex(conn);
            conn.SetHandlers(s_MessageHandlers);
            conn.InvokeHandlerNoData(MsgType.Connect);
        }

        static void HandleDisconnect(NetworkConnection conn)
        {
            conn.m_Connected = false;
            conn.InvokeHandlerNoData(MsgType.Disconnect);
            foreach (var uv in s_Objects.Values)
                if (uv != null) uv.RemoveObserver(conn);
            RemoveConnection(conn.connectionId);
            conn.Dispose();
        }

        static void SetConnectionAtIndex(NetworkConnection conn)
        {
            while (s_Connections.Count <= conn.connectionId)
                s_Connections.Add(null);
            s_Connections[conn.connectionId] = conn;
        }

        static bool RemoveConnection(int connectionId)
        {
            if (connectionId < 0 || connectionId >= s_Connections.Count || s_Connections[connectionId] == null)
                return false;
            s_Connections[connectionId] = null;
            return true;
        }

        static void RegisterMessageHandlers()
        {
            // Only Ready, Command and RemovePlayer get built-in handlers in this stub; UNet also
            // registers server handlers for its built-in transform and animator messages, among
            // others.
            RegisterHandlerSafe(MsgType.Ready, OnClientReadyMessage);
            RegisterHandlerSafe(MsgType.Command, OnCommandMessage);
            RegisterHandlerSafe(MsgType.RemovePlayer, OnRemovePlayerMessage);
        }

        static void RegisterHandlerSafe(short msgType, NetworkMessageDelegate handler)
        {
            if (!s_MessageHandlers.ContainsKey(msgType))
                s_MessageHandlers[msgType] = handler;
        }

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            s_MessageHandlers[msgType] = handler;
        }

        public static void UnregisterHandler(short msgType)
        {
            s_MessageHandlers.Remove(msgType);
        }

        public static void ClearHandlers()
        {
            s_MessageHandlers.Clear();
        }

        public static void ClearSpawners()
        {
            ClientScene.ClearSpawners();
        }

        // Closes the listener and every connection (clients see the socket close), forgets the spawned objects.
        public static void Shutdown()
        {
            if (s_Listener != null)
            {
                s_Listener.Stop();
                s_Listener = null;
            }
            foreach (var conn in s_Connections.ToArray())
            {
                if (conn != null)
                {
                    conn.Disconnect();
                    conn.Dispose();
                }
            }
            s_Connections.Clear();
            s_LocalConnectionsFakeList.Clear();
            s_LocalConnection = null;
            s_LocalClientActive = false;
            s_DontListen = false;
            s_Active = false;
            s_Objects.Clear();
            s_NextConnectionId = 1;
        }

        public static void Reset()
        {
            Shutdown();
            s_MessageHandlers.Clear();
            NetworkIdentity.ResetNextNetworkId();
        }

        public static void DisconnectAll()
        {
            foreach (var conn in s_Connections.ToArray())
            {
                if (conn == null)
                    continue;
                conn.Disconnect();
                if (conn is ULocalConnectionToClient)
                    continue;
                RemoveConnection(conn.connectionId);
                conn.Dispose();
            }
            s_Active = false;
            s_LocalClientActive = false;
        }

        // ----- the host's own client -----

        internal static int AddLocalClient(LocalClient localClient)
        {
            if (s_LocalConnectionsFakeList.Count != 0)
            {
                Debug.LogError("Local Connection already exists");
                return -1;
            }
            s_LocalConnection = new ULocalConnectionToClient(localClient);
            s_LocalConnection.connectionId = 0;
            s_LocalConnection.hostId = 0;
            s_LocalConnection.SetHandlers(s_MessageHandlers);
            SetConnectionAtIndex(s_LocalConnection);
            s_LocalConnectionsFakeList.Add(s_LocalConnection);
            s_LocalClientActive = true;
            s_LocalConnection.InvokeHandlerNoData(MsgType.Connect);
            return 0;
        }

        internal static void RemoveLocalClient(NetworkConnection localClientConnection)
        {
            s_LocalConnectionsFakeList.Clear();
            if (s_LocalConnection != null)
            {
                RemoveConnection(0);
                s_LocalConnection = null;
            }
            s_LocalClientActive = false;
        }

        internal static bool InvokeBytesFromLocalClient(byte[] bytes)
        {
            if (s_LocalConnection == null)
                return false;
            s_LocalConnection.TransportReceive(bytes, bytes.Length, Channels.DefaultReliable);
            return true;
        }

        // ----- sending -----

        public static bool SendToAll(short msgType, MessageBase msg)
        {
            bool result = true;
            foreach (var conn in s_Connections.ToArray())
                if (conn != null)
                    result &= conn.Send(msgType, msg);
            return result;
        }

        public static bool SendByChannelToAll(short msgType, MessageBase msg, int channelId)
        {
            bool result = true;
            foreach (var conn in s_Connections.ToArray())
                if (conn != null)
                    result &= conn.SendByChannel(msgType, msg, channelId);
            return result;
        }

        public static bool SendUnreliableToAll(short msgType, MessageBase msg)
        {
            return SendByChannelToAll(msgType, msg, Channels.DefaultUnreliable);
        }

        public static bool SendToReady(GameObject contextObj, short msgType, MessageBase msg)
        {
            return SendByChannelToReady(contextObj, msgType, msg, Channels.DefaultReliable);
        }

        public static bool SendByChannelToReady(GameObject contextObj, short msgType, MessageBase msg, int channelId)
        {
            var writer = new NetworkWriter();
            writer.StartMessage(msgType);
            msg.Serialize(writer);
            writer.FinishMessage();
            SendWriterToReady(contextObj, writer, channelId);
            // Always true here, while UNet, given a context object, returns whether every send to
            // its observers succeeded.
            return true;
        }

        public static bool SendUnreliableToReady(GameObject contextObj, short msgType, MessageBase msg)
        {
            return SendByChannelToReady(contextObj, msgType, msg, Channels.DefaultUnreliable);
        }

        public static void SendWriterToReady(GameObject contextObj, NetworkWriter writer, int channelId)
        {
            SendBytesToReady(contextObj, writer.AsArray(), writer.Length, channelId);
        }

        public static void SendBytesToReady(GameObject contextObj, byte[] buffer, int numBytes, int channelId)
        {
            // contextObj is ignored in this stub, so every ready connection gets the bytes; UNet
            // sends only to the context object's observers when one is given, and to all ready
            // connections only when it is null.
            foreach (var conn in s_Connections.ToArray())
                if (conn != null && conn.isReady)
                    conn.SendBytes(buffer, numBytes, channelId);
        }

        public static void SendBytesToPlayer(GameObject player, byte[] buffer, int numBytes, int channelId)
        {
            foreach (var conn in s_Connections.ToArray())
            {
                if (conn == null)
                    continue;
                foreach (var pc in conn.playerControllers)
                {
                    if (pc.IsValid && pc.gameObject == player)
                    {
                        conn.SendBytes(buffer, numBytes, channelId);
                        return;
                    }
                }
            }
        }

        public static void SendToClient(int connectionId, short msgType, MessageBase msg)
        {
            if (connectionId >= 0 && connectionId < s_Connections.Count && s_Connections[connectionId] != null)
            {
                s_Connections[connectionId].Send(msgType, msg);
                return;
            }
            Debug.LogError("Failed to send message to connection ID '" + connectionId + ", not found in connection list");
        }

        public static void SendToClientOfPlayer(GameObject player, short msgType, MessageBase msg)
        {
            foreach (var conn in s_Connections.ToArray())
            {
                if (conn == null)
                    continue;
                foreach (var pc in conn.playerControllers)
                {
                    if (pc.IsValid && pc.gameObject == player)
                    {
                        conn.Send(msgType, msg);
                        return;
                    }
                }
            }
            Debug.LogError("Failed to send message to player object '" + player.name + ", not found in connection list");
        }

        // ----- per frame -----

        internal static void Update()
        {
            if (!s_Active)
                return;
            foreach (var uv in s_Objects.Values.ToArray())
            {
                if (uv == null)
                    continue;
                try { uv.UNetUpdate(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ----- handlers for system messages -----

        static void OnClientReadyMessage(NetworkMessage netMsg)
        {
            SetClientReady(netMsg.conn);
        }

        static void OnRemovePlayerMessage(NetworkMessage netMsg)
        {
            short playerControllerId = netMsg.ReadMessage<RemovePlayerMessage>().playerControllerId;
            PlayerController player;
            netMsg.conn.GetPlayerController(playerControllerId, out player);
            if (player != null)
            {
                netMsg.conn.RemovePlayerController(playerControllerId);
                Destroy(player.gameObject);
            }
            else
                Debug.LogError("Received remove player message but could not find the player ID: " + playerControllerId);
        }

        static void OnCommandMessage(NetworkMessage netMsg)
        {
            int cmdHash = (int)netMsg.reader.ReadPackedUInt32();
            var netId = netMsg.reader.ReadNetworkId();

            var cmdObject = FindLocalObject(netId);
            if (cmdObject == null)
            {
                Debug.LogWarning("Instance not found when handling Command message [netId=" + netId + "]");
                return;
            }
            var uv = cmdObject.GetComponent<NetworkIdentity>();
            if (uv == null)
            {
                Debug.LogWarning("NetworkIdentity deleted when handling Command message [netId=" + netId + "]");
                return;
            }

            // Commands can be for player objects, OR other objects with client-authority
            bool foundOwner = false;
            foreach (var pc in netMsg.conn.playerControllers)
            {
                if (pc.gameObject != null && pc.gameObject.GetComponent<NetworkIdentity>().netId == uv.netId)
                {
                    foundOwner = true;
                    break;
                }
            }
            if (!foundOwner && uv.clientAuthorityOwner != netMsg.conn)
            {
                Debug.LogWarning("Command for object without authority [netId=" + netId + "]");
                return;
            }
            uv.HandleCommand(cmdHash, netMsg.reader);
        }

        // ----- ready state -----

        public static void SetClientReady(NetworkConnection conn)
        {
            if (conn.isReady)
                return;
            conn.isReady = true;

            // Both branches here make the connection an observer of every object that still has a
            // game object; UNet adds it only where the object's OnCheckObserver returns true, and
            // for remote clients also skips inactive objects.
            if (conn is ULocalConnectionToClient)
            {
                // The host's client shares the server's objects.
                foreach (var uv in s_Objects.Values.ToArray())
                {
                    if (uv == null || uv.gameObject == null)
                        continue;
                    uv.AddObserver(conn);
                    if (!uv.isClient)
                        uv.OnStartClient();
                }
                return;
            }

            var msg = new ObjectSpawnFinishedMessage { state = 0 };
            conn.Send(MsgType.SpawnFinished, msg);
            foreach (var uv in s_Objects.Values.ToArray())
            {
                if (uv == null || uv.gameObject == null || uv.serverOnly)
                    continue;
                uv.AddObserver(conn);
                SendSpawnMessage(uv, conn);
            }
            msg.state = 1;
            conn.Send(MsgType.SpawnFinished, msg);
        }

        public static void SetClientNotReady(NetworkConnection conn)
        {
            if (!conn.isReady)
                return;
            conn.isReady = false;
            foreach (var uv in s_Objects.Values)
                if (uv != null) uv.RemoveObserver(conn);
            conn.Send(MsgType.NotReady, new NotReadyMessage());
        }

        public static void SetAllClientsNotReady()
        {
            foreach (var conn in s_Connections.ToArray())
                if (conn != null)
                    SetClientNotReady(conn);
        }

        // ----- objects -----

        public static GameObject FindLocalObject(NetworkInstanceId netId)
        {
            NetworkIdentity uv;
            if (s_Objects.TryGetValue(netId, out uv) && uv != null)
                return uv.gameObject;
            return null;
        }

        internal static void SetLocalObjectOnServer(NetworkInstanceId netId, GameObject obj)
        {
            s_Objects[netId] = obj.GetComponent<NetworkIdentity>();
        }

        static bool VerifyCanSpawn(GameObject obj)
        {
            if (obj == null)
            {
                Debug.LogError("SpawnObject object is null");
                return false;
            }
            if (!s_Active)
            {
                Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server.");
                return false;
            }
            return true;
        }

        public static void Spawn(GameObject obj)
        {
            if (!VerifyCanSpawn(obj))
                return;
            SpawnObject(obj);
        }

        public static void Spawn(GameObject obj, NetworkHash128 assetId)
        {
            if (!VerifyCanSpawn(obj))
                return;
            var uv = obj.GetComponent<NetworkIdentity>();
            if (uv != null)
                uv.SetDynamicAssetId(assetId);
            SpawnObject(obj);
        }

        public static bool SpawnWithClientAuthority(GameObject obj, GameObject player)
        {
            var uv = player.GetComponent<NetworkIdentity>();
            if (uv == null)
            {
                Debug.LogError("SpawnWithClientAuthority player object has no NetworkIdentity");
                return false;
            }
            if (uv.connectionToClient == null)
            {
                Debug.LogError("SpawnWithClientAuthority player object is not a player.");
                return false;
            }
            return SpawnWithClientAuthority(obj, uv.connectionToClient);
        }

        public static bool SpawnWithClientAuthority(GameObject obj, NetworkConnection conn)
        {
            if (!conn.isReady)
            {
                Debug.LogError("SpawnWithClientAuthority NetworkConnection is not ready!");
                return false;
            }
            Spawn(obj);
            var uv = obj.GetComponent<NetworkIdentity>();
            if (uv == null || !uv.isServer)
                return false;
            return uv.AssignClientAuthority(conn);
        }

        public static bool SpawnWithClientAuthority(GameObject obj, NetworkHash128 assetId, NetworkConnection conn)
        {
            Spawn(obj, assetId);
            var uv = obj.GetComponent<NetworkIdentity>();
            if (uv == null || !uv.isServer)
                return false;
            return uv.AssignClientAuthority(conn);
        }

        internal static void SpawnObject(GameObject obj)
        {
            var objNetworkIdentity = obj.GetComponent<NetworkIdentity>();
            if (objNetworkIdentity == null)
            {
                Debug.LogError("SpawnObject " + obj + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj);
                return;
            }
            objNetworkIdentity.OnStartServer(false);
            objNetworkIdentity.RebuildObservers(true);
            // This stub sends the spawn message to every ready remote connection itself; in UNet,
            // RebuildObservers adds the observers and each one gets its spawn message as it is
            // added.
            SendSpawnMessage(objNetworkIdentity, null);
        }

        // conn null: to every ready connection (the host's own client already has the object).
        internal static void SendSpawnMessage(NetworkIdentity uv, NetworkConnection conn)
        {
            if (uv.serverOnly)
                return;
            // An object with a scene id still goes out as ObjectSpawn with its assetId here; UNet
            // sends such objects as a scene-spawn message carrying the scene id instead.
            var msg = new ObjectSpawnMessage();
            msg.netId = uv.netId;
            msg.assetId = uv.assetId;
            msg.position = uv.transform.position;
            msg.rotation = uv.transform.rotation;
            var payload = new NetworkWriter();
            uv.OnSerializeAllSafely(payload, true);
            msg.payload = payload.ToArray();

            if (conn != null)
            {
                conn.Send(MsgType.ObjectSpawn, msg);
                return;
            }
            // With conn null this stub sends to every ready remote connection and adds each as an
            // observer; UNet sends only to the object's current observers.
            foreach (var c in s_Connections.ToArray())
            {
                if (c == null || !c.isReady || c is ULocalConnectionToClient)
                    continue;
                uv.AddObserver(c);
                c.Send(MsgType.ObjectSpawn, msg);
            }
        }

        internal static void SendClientAuthority(NetworkConnection conn, NetworkIdentity uv, bool authority)
        {
            var msg = new ClientAuthorityMessage { netId = uv.netId, authority = authority };
            conn.Send(MsgType.LocalClientAuthority, msg);
        }

        public static void Destroy(GameObject obj)
        {
            DestroyObject(obj, true);
        }

        public static void UnSpawn(GameObject obj)
        {
            DestroyObject(obj, false);
        }

        static void DestroyObject(GameObject obj, bool destroyServerObject)
        {
            if (obj == null)
                return;
            var uv = obj.GetComponent<NetworkIdentity>();
            if (uv == null)
                return;
            DestroyObject(uv, destroyServerObject);
        }

        internal static void DestroyObject(NetworkIdentity uv, bool destroyServerObject)
        {
            // An object missing from the table, or a different identity under its netId, is at
            // most destroyed locally in this stub, with no destroy message or observer cleanup;
            // UNet carries out the full teardown either way.
            if (!s_Objects.ContainsKey(uv.netId) || s_Objects[uv.netId] != uv)
            {
                if (destroyServerObject && uv != null)
                    Object.Destroy(uv.gameObject);
                return;
            }
            s_Objects.Remove(uv.netId);
            if (uv.clientAuthorityOwner != null)
                uv.clientAuthorityOwner.RemoveOwnedObject(uv);

            var msg = new ObjectDestroyMessage { netId = uv.netId };
            foreach (var c in s_Connections.ToArray())
                if (c != null && c.isReady && !(c is ULocalConnectionToClient))
                    c.Send(MsgType.ObjectDestroy, msg);
            uv.ClearObservers();

            if (NetworkClient.active && s_LocalClientActive)
            {
                uv.OnNetworkDestroy();
                ClientScene.SetLocalObject(uv.netId, null);
            }
            if (destroyServerObject)
                Object.Destroy(uv.gameObject);
            uv.MarkForReset();
        }

        public static void DestroyPlayersForConnection(NetworkConnection conn)
        {
            if (conn.playerControllers.Count == 0)
                return;
            if (conn.clientOwnedObjects != null)
            {
                foreach (var netId in new HashSet<NetworkInstanceId>(conn.clientOwnedObjects))
                {
                    var obj = FindLocalObject(netId);
                    if (obj != null)
                        Destroy(obj);
                }
            }
            foreach (var player in conn.playerControllers)
            {
                if (player.IsValid && player.unetView != null)
                    DestroyObject(player.unetView, true);
            }
            conn.playerControllers.Clear();
        }

        // ----- players -----

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            var playerNetworkIdentity = player.GetComponent<NetworkIdentity>();
            if (playerNetworkIdentity == null)
            {
                Debug.Log("AddPlayer: playerGameObject has no NetworkIdentity. Please add a NetworkIdentity to " + player);
                return false;
            }
            if (playerNetworkIdentity.netId.IsEmpty())
                playerNetworkIdentity.ResetState();

            PlayerController existing;
            if (conn.GetPlayerController(playerControllerId, out existing) && existing.gameObject != null)
            {
                Debug.Log("AddPlayer: player object already exists for playerControllerId of " + playerControllerId);
                return false;
            }

            // playerControllerId is not range-checked and the connection is not made ready in this
            // stub; UNet rejects a negative or too-large id and calls SetClientReady before
            // spawning the player.
            var newPlayerController = new PlayerController(player, playerControllerId);
            conn.SetPlayerController(newPlayerController);
            playerNetworkIdentity.SetConnectionToClient(conn, newPlayerController.playerControllerId);

            if (conn is ULocalConnectionToClient)
            {
                var localConnection = (ULocalConnectionToClient)conn;
                if (playerNetworkIdentity.netId.IsEmpty())
                    playerNetworkIdentity.OnStartServer(true);
                playerNetworkIdentity.RebuildObservers(true);
                SendSpawnMessage(playerNetworkIdentity, null);
                localConnection.localClient.AddLocalPlayer(newPlayerController);
                playerNetworkIdentity.SetClientOwner(conn);
                playerNetworkIdentity.ForceAuthority(true);
                playerNetworkIdentity.SetLocalPlayer(newPlayerController.playerControllerId);
                return true;
            }

            // A remote player is never given a client owner here; UNet calls SetClientOwner for it
            // when the identity has localPlayerAuthority.
            if (playerNetworkIdentity.netId.IsEmpty())
                Spawn(player);
            var owner = new OwnerMessage { netId = playerNetworkIdentity.netId, playerControllerId = playerControllerId };
            conn.Send(MsgType.Owner, owner);
            return true;
        }

        public static bool ReplacePlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            PlayerController previous;
            if (conn.GetPlayerController(playerControllerId, out previous))
            {
                // The old player object keeps its local-player and owner state in this stub; UNet
                // clears both before the replacement is added.
                conn.RemovePlayerController(playerControllerId);
            }
            return AddPlayerForConnection(conn, player, playerControllerId);
        }

        // Scene objects with a scene id are spawned when the server starts.
        public static bool SpawnObjects()
        {
            if (!s_Active)
                return true;
            foreach (var uv in Object.FindObjectsOfType<NetworkIdentity>())
            {
                if (uv.sceneId.IsEmpty() || !uv.netId.IsEmpty())
                    continue;
                if (!uv.gameObject.activeSelf)
                    uv.gameObject.SetActive(true);
                // UNet also calls ForceAuthority(true) on each scene object it spawns; this stub
                // does not.
                Spawn(uv.gameObject);
            }
            return true;
        }
    }
}
