// Stand-in for the Unity engine API: UNet ClientScene (the client's view of the networked objects: ready state,
// local players, registered prefabs, spawn/destroy/RPC/state messages). Plain .NET code, not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
    public delegate GameObject SpawnDelegate(Vector3 position, NetworkHash128 assetId);
    public delegate void UnSpawnDelegate(GameObject spawned);

    public class ClientScene
    {
        static List<PlayerController> s_LocalPlayers = new List<PlayerController>();
        static NetworkConnection s_ReadyConnection;
        static bool s_IsReady;
        static bool s_IsSpawnFinished;
        static readonly Dictionary<NetworkInstanceId, NetworkIdentity> s_Objects = new Dictionary<NetworkInstanceId, NetworkIdentity>();
        static readonly Dictionary<NetworkHash128, GameObject> s_GuidToPrefab = new Dictionary<NetworkHash128, GameObject>();
        static readonly Dictionary<NetworkHash128, SpawnDelegate> s_SpawnHandlers = new Dictionary<NetworkHash128, SpawnDelegate>();
        static readonly Dictionary<NetworkHash128, UnSpawnDelegate> s_UnspawnHandlers = new Dictionary<NetworkHash128, UnSpawnDelegate>();
        static readonly Dictionary<NetworkInstanceId, short> s_PendingOwnerIds = new Dictionary<NetworkInstanceId, short>();

        public const int ReconnectIdInvalid = -1;
        public const int ReconnectIdHost = 0;

        ClientScene() { }

        public static List<PlayerController> localPlayers { get { return s_LocalPlayers; } }
        public static bool ready { get { return s_IsReady; } }
        public static NetworkConnection readyConnection { get { return s_ReadyConnection; } }
        /// <summary>
        /// reconnectId is fixed at ReconnectIdInvalid in this stub, unlike UNet, where it returns
        /// the id stored for reconnecting after host migration, which can be set to another value.
        /// </summary>
        public static int reconnectId { get { return ReconnectIdInvalid; } }
        public static Dictionary<NetworkInstanceId, NetworkIdentity> objects { get { return s_Objects; } }
        public static Dictionary<NetworkHash128, GameObject> prefabs { get { return s_GuidToPrefab; } }

        internal static void Shutdown()
        {
            s_Objects.Clear();
            s_PendingOwnerIds.Clear();
            s_LocalPlayers = new List<PlayerController>();
            s_ReadyConnection = null;
            s_IsReady = false;
            s_IsSpawnFinished = false;
        }

        // ----- players -----

        internal static void InternalAddPlayer(NetworkIdentity view, short playerControllerId)
        {
            while (playerControllerId >= s_LocalPlayers.Count)
                s_LocalPlayers.Add(new PlayerController());
            var newPlayer = new PlayerController { gameObject = view.gameObject, playerControllerId = playerControllerId, unetView = view };
            s_LocalPlayers[playerControllerId] = newPlayer;
            if (s_ReadyConnection != null)
                s_ReadyConnection.SetPlayerController(newPlayer);
        }

        public static bool AddPlayer(short playerControllerId)
        {
            return AddPlayer(null, playerControllerId);
        }

        public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId)
        {
            return AddPlayer(readyConn, playerControllerId, null);
        }

        public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId, MessageBase extraMessage)
        {
            if (playerControllerId < 0)
            {
                Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " is negative");
                return false;
            }
            if (playerControllerId > PlayerController.MaxPlayersPerClient)
            {
                Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " is too high, max is " + PlayerController.MaxPlayersPerClient);
                return false;
            }
            while (playerControllerId >= s_LocalPlayers.Count)
                s_LocalPlayers.Add(new PlayerController());

            if (readyConn == null)
            {
                if (!s_IsReady)
                {
                    Debug.LogError("Must call AddPlayer() with a connection the first time to become ready.");
                    return false;
                }
            }
            else
            {
                s_IsReady = true;
                s_ReadyConnection = readyConn;
            }

            PlayerController existing;
            if (s_ReadyConnection.GetPlayerController(playerControllerId, out existing))
            {
                if (existing.IsValid && existing.gameObject != null)
                {
                    Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " already in use.");
                    return false;
                }
            }

            var msg = new AddPlayerMessage();
            msg.playerControllerId = playerControllerId;
            if (extraMessage != null)
            {
                var writer = new NetworkWriter();
                extraMessage.Serialize(writer);
                msg.msgData = writer.ToArray();
                msg.msgSize = msg.msgData.Length;
            }
            // This stub always sends an AddPlayer message here, unlike UNet, which sends a
            // reconnect message instead while a host-migration reconnect is pending.
            s_ReadyConnection.Send(MsgType.AddPlayer, msg);
            return true;
        }

        public static bool RemovePlayer(short playerControllerId)
        {
            PlayerController playerController;
            if (s_ReadyConnection != null && s_ReadyConnection.GetPlayerController(playerControllerId, out playerController))
            {
                var msg = new RemovePlayerMessage { playerControllerId = playerControllerId };
                s_ReadyConnection.Send(MsgType.RemovePlayer, msg);
                s_ReadyConnection.RemovePlayerController(playerControllerId);
                s_LocalPlayers[playerControllerId] = new PlayerController();
                Object.Destroy(playerController.gameObject);
                return true;
            }
            Debug.LogError("Failed to find player ID " + playerControllerId);
            return false;
        }

        public static bool Ready(NetworkConnection conn)
        {
            if (s_IsReady)
            {
                Debug.LogError("A connection has already been set as ready. There can only be one.");
                return false;
            }
            if (conn != null)
            {
                conn.Send(MsgType.Ready, new ReadyMessage());
                s_IsReady = true;
                s_ReadyConnection = conn;
                s_ReadyConnection.isReady = true;
                return true;
            }
            Debug.LogError("Ready() called with invalid connection object: conn=null");
            return false;
        }

        public static NetworkClient ConnectLocalServer()
        {
            // Unlike UNet, which first activates the server's local client scene, this stub only
            // creates the LocalClient and connects it.
            var newClient = new LocalClient();
            newClient.InternalConnectLocalServer(true);
            return newClient;
        }

        internal static void HandleClientDisconnect(NetworkConnection conn)
        {
            if (s_ReadyConnection == conn && s_IsReady)
            {
                s_IsReady = false;
                s_ReadyConnection = null;
            }
        }

        // ----- prefabs -----

        public static void RegisterPrefab(GameObject prefab)
        {
            var view = prefab == null ? null : prefab.GetComponent<NetworkIdentity>();
            if (view == null)
            {
                Debug.LogError("Could not register '" + (prefab == null ? "null" : prefab.name) + "' since it contains no NetworkIdentity component");
                return;
            }
            s_GuidToPrefab[view.assetId] = prefab;
        }

        public static void RegisterPrefab(GameObject prefab, NetworkHash128 newAssetId)
        {
            var view = prefab.GetComponent<NetworkIdentity>();
            if (view == null)
                return;
            view.SetDynamicAssetId(newAssetId);
            s_GuidToPrefab[newAssetId] = prefab;
        }

        public static void RegisterPrefab(GameObject prefab, SpawnDelegate spawnHandler, UnSpawnDelegate unspawnHandler)
        {
            var view = prefab.GetComponent<NetworkIdentity>();
            if (view == null)
            {
                Debug.LogError("Could not register '" + prefab.name + "' since it contains no NetworkIdentity component");
                return;
            }
            RegisterSpawnHandler(view.assetId, spawnHandler, unspawnHandler);
        }

        public static void UnregisterPrefab(GameObject prefab)
        {
            var view = prefab.GetComponent<NetworkIdentity>();
            if (view == null)
                return;
            s_SpawnHandlers.Remove(view.assetId);
            s_UnspawnHandlers.Remove(view.assetId);
            s_GuidToPrefab.Remove(view.assetId);
        }

        public static void RegisterSpawnHandler(NetworkHash128 assetId, SpawnDelegate spawnHandler, UnSpawnDelegate unspawnHandler)
        {
            if (spawnHandler == null || unspawnHandler == null)
            {
                Debug.LogError("RegisterSpawnHandler custom spawn function null for " + assetId);
                return;
            }
            s_SpawnHandlers[assetId] = spawnHandler;
            s_UnspawnHandlers[assetId] = unspawnHandler;
        }

        public static void UnregisterSpawnHandler(NetworkHash128 assetId)
        {
            s_SpawnHandlers.Remove(assetId);
            s_UnspawnHandlers.Remove(assetId);
        }

        public static void ClearSpawners()
        {
            s_GuidToPrefab.Clear();
            s_SpawnHandlers.Clear();
            s_UnspawnHandlers.Clear();
        }

        // ----- objects -----

        public static GameObject FindLocalObject(NetworkInstanceId netId)
        {
            NetworkIdentity uv;
            if (s_Objects.TryGetValue(netId, out uv) && uv != null)
                return uv.gameObject;
            return null;
        }

        internal static void SetLocalObject(NetworkInstanceId netId, GameObject obj)
        {
            if (obj == null)
            {
                s_Objects.Remove(netId);
                return;
            }
            s_Objects[netId] = obj.GetComponent<NetworkIdentity>();
        }

        public static void DestroyAllClientObjects()
        {
            foreach (var uv in s_Objects.Values.ToArray())
            {
                if (uv == null || uv.gameObject == null)
                    continue;
                UnSpawnDelegate handler;
                if (s_UnspawnHandlers.TryGetValue(uv.assetId, out handler) && handler != null)
                {
                    handler(uv.gameObject);
                    continue;
                }
                if (uv.sceneId.IsEmpty())
                    Object.Destroy(uv.gameObject);
                else
                {
                    uv.MarkForReset();
                    uv.gameObject.SetActive(false);
                }
            }
            s_Objects.Clear();
        }

        // ----- message handlers -----

        internal static void RegisterSystemHandlers(NetworkClient client, bool localClient)
        {
            // Neither branch here registers handlers for the scene-object spawn or object-hide
            // messages, unlike UNet, which registers both for local and for remote clients.
            if (localClient)
            {
                client.RegisterHandlerSafe(MsgType.ObjectDestroy, OnLocalClientObjectDestroy);
                client.RegisterHandlerSafe(MsgType.ObjectSpawn, OnLocalClientObjectSpawn);
                client.RegisterHandlerSafe(MsgType.LocalClientAuthority, OnClientAuthority);
                client.RegisterHandlerSafe(MsgType.UpdateVars, OnDummy);
                client.RegisterHandlerSafe(MsgType.SpawnFinished, OnDummy);
            }
            else
            {
                client.RegisterHandlerSafe(MsgType.ObjectSpawn, OnObjectSpawn);
                client.RegisterHandlerSafe(MsgType.SpawnFinished, OnObjectSpawnFinished);
                client.RegisterHandlerSafe(MsgType.ObjectDestroy, OnObjectDestroy);
                client.RegisterHandlerSafe(MsgType.UpdateVars, OnUpdateVarsMessage);
                client.RegisterHandlerSafe(MsgType.Owner, OnOwnerMessage);
                client.RegisterHandlerSafe(MsgType.LocalClientAuthority, OnClientAuthority);
            }
            client.RegisterHandlerSafe(MsgType.Rpc, OnRPCMessage);
            client.RegisterHandlerSafe(MsgType.SyncEvent, OnSyncEventMessage);
        }

        static void OnDummy(NetworkMessage netMsg)
        {
        }

        static void OnLocalClientObjectDestroy(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ObjectDestroyMessage>();
            s_Objects.Remove(msg.netId);
        }

        static void OnLocalClientObjectSpawn(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ObjectSpawnMessage>();
            NetworkIdentity localObject;
            if (s_Objects.TryGetValue(msg.netId, out localObject) && localObject != null)
                localObject.OnSetLocalVisibility(true);
        }

        static void OnObjectSpawn(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ObjectSpawnMessage>();
            if (!msg.assetId.IsValid())
            {
                Debug.LogError("OnObjSpawn netId: " + msg.netId + " has invalid asset Id");
                return;
            }

            NetworkIdentity localNetworkIdentity;
            if (s_Objects.TryGetValue(msg.netId, out localNetworkIdentity) && localNetworkIdentity != null)
            {
                // this object already exists (was in the scene), just apply the update to existing object
                ApplySpawnPayload(localNetworkIdentity, msg.position, msg.payload, msg.netId, null);
                return;
            }

            GameObject prefab;
            SpawnDelegate handler;
            if (s_GuidToPrefab.TryGetValue(msg.assetId, out prefab))
            {
                var obj = (GameObject)Object.Instantiate(prefab, msg.position, msg.rotation);
                localNetworkIdentity = obj.GetComponent<NetworkIdentity>();
                if (localNetworkIdentity == null)
                {
                    Debug.LogError("Client object spawned for " + msg.assetId + " does not have a NetworkIdentity");
                    return;
                }
                localNetworkIdentity.ResetState();
                ApplySpawnPayload(localNetworkIdentity, msg.position, msg.payload, msg.netId, obj);
            }
            else if (s_SpawnHandlers.TryGetValue(msg.assetId, out handler))
            {
                var obj = handler(msg.position, msg.assetId);
                if (obj == null)
                {
                    Debug.LogWarning("Client spawn handler for " + msg.assetId + " returned null");
                    return;
                }
                localNetworkIdentity = obj.GetComponent<NetworkIdentity>();
                if (localNetworkIdentity == null)
                {
                    Debug.LogError("Client object spawned for " + msg.assetId + " does not have a network identity");
                    return;
                }
                localNetworkIdentity.ResetState();
                localNetworkIdentity.SetDynamicAssetId(msg.assetId);
                ApplySpawnPayload(localNetworkIdentity, msg.position, msg.payload, msg.netId, obj);
            }
            else
            {
                Debug.LogError("Failed to spawn server object, did you forget to add it to the NetworkManager? assetId=" + msg.assetId + " netId=" + msg.netId);
            }
        }

        static void ApplySpawnPayload(NetworkIdentity uv, Vector3 position, byte[] payload, NetworkInstanceId netId, GameObject newGameObject)
        {
            if (!uv.gameObject.activeSelf)
                uv.gameObject.SetActive(true);
            uv.transform.position = position;
            if (payload != null && payload.Length > 0)
                uv.OnUpdateVars(new NetworkReader(payload), true);
            if (newGameObject == null)
                return;
            newGameObject.SetActive(true);
            uv.SetNetworkInstanceId(netId);
            SetLocalObject(netId, newGameObject);
            uv.SetConnectionToServer(s_ReadyConnection);
            if (s_IsSpawnFinished)
            {
                uv.OnStartClient();
                CheckForOwner(uv);
            }
        }

        static void CheckForOwner(NetworkIdentity uv)
        {
            short playerControllerId;
            if (s_PendingOwnerIds.TryGetValue(uv.netId, out playerControllerId))
            {
                s_PendingOwnerIds.Remove(uv.netId);
                uv.SetConnectionToServer(s_ReadyConnection);
                uv.SetLocalPlayer(playerControllerId);
                if (s_ReadyConnection != null)
                    InternalAddPlayer(uv, playerControllerId);
            }
        }

        static void OnObjectSpawnFinished(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ObjectSpawnFinishedMessage>();
            if (msg.state == 0)
            {
                // A state of 0 only clears the flag in this stub, unlike UNet, which also gathers
                // the scene's inactive networked objects so that later scene spawns can reuse
                // them.
                s_IsSpawnFinished = false;
                return;
            }
            // The objects of the initial batch start once all of them exist.
            foreach (var uv in s_Objects.Values.ToArray())
            {
                if (uv != null && !uv.isClient)
                {
                    uv.OnStartClient();
                    CheckForOwner(uv);
                }
            }
            s_IsSpawnFinished = true;
        }

        static void OnObjectDestroy(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ObjectDestroyMessage>();
            NetworkIdentity localObject;
            if (s_Objects.TryGetValue(msg.netId, out localObject) && localObject != null)
            {
                localObject.OnNetworkDestroy();
                UnSpawnDelegate handler;
                if (s_UnspawnHandlers.TryGetValue(localObject.assetId, out handler) && handler != null)
                    handler(localObject.gameObject);
                else if (localObject.sceneId.IsEmpty())
                    Object.Destroy(localObject.gameObject);
                else
                {
                    localObject.gameObject.SetActive(false);
                }
                s_Objects.Remove(msg.netId);
                localObject.MarkForReset();
            }
        }

        static void OnOwnerMessage(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<OwnerMessage>();
            NetworkIdentity localObject;
            // This stub does not first clear the local-player flag on the object that held this
            // playerControllerId before, unlike UNet, which does so before applying the new owner.
            if (s_Objects.TryGetValue(msg.netId, out localObject) && localObject != null)
            {
                localObject.SetConnectionToServer(netMsg.conn);
                localObject.SetLocalPlayer(msg.playerControllerId);
                InternalAddPlayer(localObject, msg.playerControllerId);
            }
            else
            {
                s_PendingOwnerIds[msg.netId] = msg.playerControllerId;
            }
        }

        static void OnClientAuthority(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ClientAuthorityMessage>();
            NetworkIdentity uv;
            if (s_Objects.TryGetValue(msg.netId, out uv) && uv != null)
                uv.HandleClientAuthority(msg.authority);
        }

        static void OnUpdateVarsMessage(NetworkMessage netMsg)
        {
            var netId = netMsg.reader.ReadNetworkId();
            NetworkIdentity localObject;
            if (s_Objects.TryGetValue(netId, out localObject) && localObject != null)
                localObject.OnUpdateVars(netMsg.reader, false);
            else
                Debug.LogWarning("Did not find target for sync message for " + netId);
        }

        static void OnRPCMessage(NetworkMessage netMsg)
        {
            var cmdHash = (int)netMsg.reader.ReadPackedUInt32();
            var netId = netMsg.reader.ReadNetworkId();
            NetworkIdentity uv;
            if (s_Objects.TryGetValue(netId, out uv) && uv != null)
                uv.HandleRPC(cmdHash, netMsg.reader);
            else
                Debug.LogWarning("Could not find target object with netId:" + netId + " for RPC call " + NetworkBehaviour.GetCmdHashHandlerName(cmdHash));
        }

        static void OnSyncEventMessage(NetworkMessage netMsg)
        {
            var cmdHash = (int)netMsg.reader.ReadPackedUInt32();
            var netId = netMsg.reader.ReadNetworkId();
            NetworkIdentity uv;
            if (s_Objects.TryGetValue(netId, out uv) && uv != null)
                uv.HandleSyncEvent(cmdHash, netMsg.reader);
            else
                Debug.LogWarning("Did not find target for SyncEvent message for " + netId);
        }
    }
}
