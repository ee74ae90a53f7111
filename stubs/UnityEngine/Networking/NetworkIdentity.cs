// Stand-in for the Unity engine API: UNet NetworkIdentity (the network id and roles of a networked GameObject).
// Plain .NET code, not Unity.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine.Networking
{
    [DisallowMultipleComponent]
    public sealed class NetworkIdentity : MonoBehaviour
    {
        [SerializeField] uint m_SceneId;
        [SerializeField] NetworkHash128 m_AssetId;
        [SerializeField] bool m_ServerOnly;
        [SerializeField] bool m_LocalPlayerAuthority;

        [NonSerialized] bool m_IsClient;
        [NonSerialized] bool m_IsServer;
        [NonSerialized] bool m_HasAuthority;
        [NonSerialized] NetworkInstanceId m_NetId;
        [NonSerialized] bool m_IsLocalPlayer;
        [NonSerialized] NetworkConnection m_ConnectionToServer;
        [NonSerialized] NetworkConnection m_ConnectionToClient;
        [NonSerialized] short m_PlayerId = -1;
        [NonSerialized] NetworkBehaviour[] m_NetworkBehaviours;
        [NonSerialized] List<NetworkConnection> m_Observers;
        [NonSerialized] NetworkConnection m_ClientAuthorityOwner;
        [NonSerialized] bool m_Reset;

        static uint s_NextNetworkId = 1;

        public bool isClient { get { return m_IsClient; } }
        public bool isServer { get { return m_IsServer && NetworkServer.active; } }
        public bool hasAuthority { get { return m_HasAuthority; } }
        public NetworkInstanceId netId { get { return m_NetId; } }
        public NetworkSceneId sceneId { get { return new NetworkSceneId(m_SceneId); } }
        public bool serverOnly { get { return m_ServerOnly; } set { m_ServerOnly = value; } }
        public bool localPlayerAuthority { get { return m_LocalPlayerAuthority; } set { m_LocalPlayerAuthority = value; } }
        public NetworkConnection clientAuthorityOwner { get { return m_ClientAuthorityOwner; } }
        public bool isLocalPlayer { get { return m_IsLocalPlayer; } }
        public short playerControllerId { get { return m_PlayerId; } }
        public NetworkConnection connectionToServer { get { return m_ConnectionToServer; } }
        public NetworkConnection connectionToClient { get { return m_ConnectionToClient; } }

        /// <summary>
        /// In Unity the asset id is the prefab's asset GUID recorded in the editor. Here an unset
        /// id is filled on its first read from a hash of the GameObject's current name, so renaming
        /// the object before that read changes the id.
        /// </summary>
        public NetworkHash128 assetId
        {
            get
            {
                if (!m_AssetId.IsValid())
                    m_AssetId = AssetIdFromName(gameObject.name);
                return m_AssetId;
            }
        }

        public ReadOnlyCollection<NetworkConnection> observers
        {
            get { return m_Observers == null ? null : new ReadOnlyCollection<NetworkConnection>(m_Observers); }
        }

        // Prefabs are identified across programs by their name: the asset id is a hash of it ("(Clone)" removed).
        internal static NetworkHash128 AssetIdFromName(string name)
        {
            if (name == null)
                name = "";
            if (name.EndsWith("(Clone)"))
                name = name.Substring(0, name.Length - "(Clone)".Length).TrimEnd();
            return NetworkHash128.FromBytes(MD5.HashData(Encoding.UTF8.GetBytes(name)));
        }

        internal void SetDynamicAssetId(NetworkHash128 newAssetId)
        {
            m_AssetId = newAssetId;
        }

        internal static NetworkInstanceId GetNextNetworkId()
        {
            return new NetworkInstanceId(s_NextNetworkId++);
        }

        internal static void ResetNextNetworkId()
        {
            s_NextNetworkId = 1;
        }

        internal NetworkBehaviour[] NetworkBehaviours
        {
            get
            {
                if (m_NetworkBehaviours == null)
                    m_NetworkBehaviours = GetComponents<NetworkBehaviour>();
                return m_NetworkBehaviours;
            }
        }

        internal void SetNetworkInstanceId(NetworkInstanceId newNetId)
        {
            m_NetId = newNetId;
        }

        internal void SetConnectionToServer(NetworkConnection conn)
        {
            m_ConnectionToServer = conn;
        }

        internal void SetConnectionToClient(NetworkConnection conn, short newPlayerControllerId)
        {
            m_PlayerId = newPlayerControllerId;
            m_ConnectionToClient = conn;
        }

        internal void SetClientOwner(NetworkConnection conn)
        {
            m_ClientAuthorityOwner = conn;
            m_ClientAuthorityOwner.AddOwnedObject(this);
        }

        internal void ClearClientOwner()
        {
            m_ClientAuthorityOwner = null;
        }

        internal void ForceAuthority(bool authority)
        {
            if (m_HasAuthority == authority)
                return;
            m_HasAuthority = authority;
            if (authority)
                OnStartAuthority();
            else
                OnStopAuthority();
        }

        internal void OnStartServer(bool allowNonZeroNetId)
        {
            if (m_Reset)
                ResetState();
            if (m_IsServer)
                return;
            m_IsServer = true;
            m_HasAuthority = !m_LocalPlayerAuthority;
            m_Observers = new List<NetworkConnection>();
            m_NetworkBehaviours = null;

            if (m_NetId.IsEmpty())
                m_NetId = GetNextNetworkId();
            else if (!allowNonZeroNetId)
            {
                Debug.LogError("Object has non-zero netId " + netId + " for " + gameObject);
                return;
            }

            NetworkServer.SetLocalObjectOnServer(m_NetId, gameObject);

            foreach (var comp in NetworkBehaviours)
            {
                try { comp.OnStartServer(); }
                catch (Exception e) { Debug.LogError("Exception in OnStartServer:" + e.Message + " " + e.StackTrace); }
            }

            if (NetworkClient.active && NetworkServer.localClientActive)
            {
                ClientScene.SetLocalObject(m_NetId, gameObject);
                OnStartClient();
            }

            if (m_HasAuthority)
                OnStartAuthority();
        }

        internal void OnStartClient()
        {
            if (m_IsClient)
                return;
            m_IsClient = true;
            m_NetworkBehaviours = null;
            foreach (var comp in NetworkBehaviours)
            {
                try
                {
                    comp.PreStartClient();
                    comp.OnStartClient();
                }
                catch (Exception e) { Debug.LogError("Exception in OnStartClient:" + e.Message + " " + e.StackTrace); }
            }
        }

        internal void OnStartAuthority()
        {
            foreach (var comp in NetworkBehaviours)
            {
                try { comp.OnStartAuthority(); }
                catch (Exception e) { Debug.LogError("Exception in OnStartAuthority:" + e.Message + " " + e.StackTrace); }
            }
        }

        internal void OnStopAuthority()
        {
            foreach (var comp in NetworkBehaviours)
            {
                try { comp.OnStopAuthority(); }
                catch (Exception e) { Debug.LogError("Exception in OnStopAuthority:" + e.Message + " " + e.StackTrace); }
            }
        }

        internal void OnSetLocalVisibility(bool vis)
        {
            foreach (var comp in NetworkBehaviours)
            {
                try { comp.OnSetLocalVisibility(vis); }
                catch (Exception e) { Debug.LogError("Exception in OnSetLocalVisibility:" + e.Message + " " + e.StackTrace); }
            }
        }

        internal void SetLocalPlayer(short localPlayerControllerId)
        {
            m_IsLocalPlayer = true;
            m_PlayerId = localPlayerControllerId;

            bool originAuthority = m_HasAuthority;
            if (localPlayerAuthority)
                m_HasAuthority = true;

            foreach (var comp in NetworkBehaviours)
            {
                comp.OnStartLocalPlayer();
                if (localPlayerAuthority && !originAuthority)
                    comp.OnStartAuthority();
            }
        }

        internal void OnNetworkDestroy()
        {
            var comps = NetworkBehaviours;
            for (int i = 0; comps != null && i < comps.Length; i++)
            {
                if (comps[i] == null)
                    continue;
                try { comps[i].OnNetworkDestroy(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            m_IsServer = false;
        }

        // Every behaviour writes in turn; the reader reads them back in the same order.
        internal void OnSerializeAllSafely(NetworkWriter writer, bool initialState)
        {
            foreach (var comp in NetworkBehaviours)
            {
                try { comp.OnSerialize(writer, initialState); }
                catch (Exception e) { Debug.LogError("OnSerialize failed for: object=" + name + " component=" + comp.GetType() + " " + e); }
            }
        }

        internal void OnDeserializeAllSafely(NetworkReader reader, bool initialState)
        {
            foreach (var comp in NetworkBehaviours)
                comp.OnDeserialize(reader, initialState);
        }

        internal void HandleCommand(int cmdHash, NetworkReader reader)
        {
            if (gameObject == null)
                return;
            Type invokeClass;
            NetworkBehaviour.CmdDelegate invokeFunction;
            if (!NetworkBehaviour.GetInvokerForHash(NetworkBehaviour.UNetInvokeType.Command, cmdHash, out invokeClass, out invokeFunction))
            {
                Debug.LogError("Found no receiver for incoming command [" + cmdHash + "] on " + gameObject + ",  the server and client should have the same NetworkBehaviour instances [netId=" + netId + "].");
                return;
            }
            Invoke(invokeClass, invokeFunction, reader, "Command");
        }

        internal void HandleRPC(int cmdHash, NetworkReader reader)
        {
            if (gameObject == null)
                return;
            Type invokeClass;
            NetworkBehaviour.CmdDelegate invokeFunction;
            if (!NetworkBehaviour.GetInvokerForHash(NetworkBehaviour.UNetInvokeType.ClientRpc, cmdHash, out invokeClass, out invokeFunction))
            {
                Debug.LogError("Found no receiver for incoming [ClientRpc] [" + cmdHash + "] on " + gameObject + ",  the server and client should have the same NetworkBehaviour instances [netId=" + netId + "].");
                return;
            }
            Invoke(invokeClass, invokeFunction, reader, "ClientRpc");
        }

        internal void HandleSyncEvent(int cmdHash, NetworkReader reader)
        {
            if (gameObject == null)
                return;
            Type invokeClass;
            NetworkBehaviour.CmdDelegate invokeFunction;
            if (!NetworkBehaviour.GetInvokerForHash(NetworkBehaviour.UNetInvokeType.SyncEvent, cmdHash, out invokeClass, out invokeFunction))
            {
                Debug.LogError("Found no receiver for incoming [SyncEvent] [" + cmdHash + "] on " + gameObject + " [netId=" + netId + "].");
                return;
            }
            Invoke(invokeClass, invokeFunction, reader, "SyncEvent");
        }

        void Invoke(Type invokeClass, NetworkBehaviour.CmdDelegate invokeFunction, NetworkReader reader, string kind)
        {
            foreach (var comp in NetworkBehaviours)
            {
                if (comp != null && (comp.GetType() == invokeClass || comp.GetType().IsSubclassOf(invokeClass)))
                {
                    invokeFunction(comp, reader);
                    return;
                }
            }
            Debug.LogError("Found no behaviour for incoming " + kind + " on " + gameObject + ", the server and client should have the same NetworkBehaviour instances [netId=" + netId + "].");
        }

        // Server: sends the dirty state of this object's behaviours to the ready clients, at most once per send interval.
        internal void UNetUpdate()
        {
            bool any = false;
            var comps = NetworkBehaviours;
            var sending = new bool[comps.Length];
            for (int i = 0; i < comps.Length; i++)
            {
                if (comps[i] != null && comps[i].IsDirtyForSend())
                {
                    sending[i] = true;
                    any = true;
                }
            }
            if (!any)
                return;

            // Unity writes one UpdateVars message per network channel, each holding only the
            // behaviours on that channel. This stub serializes every behaviour into a single
            // message and sends it on the first behaviour's channel.
            var writer = new NetworkWriter();
            writer.StartMessage(MsgType.UpdateVars);
            writer.Write(netId);
            bool wroteData = false;
            for (int i = 0; i < comps.Length; i++)
            {
                bool wrote;
                try { wrote = comps[i].OnSerialize(writer, false); }
                catch (Exception e) { Debug.LogException(e); wrote = false; }
                if (sending[i] && wrote)
                {
                    comps[i].ClearAllDirtyBits();
                    wroteData = true;
                }
            }
            if (!wroteData)
                return;
            writer.FinishMessage();
            NetworkServer.SendWriterToReady(gameObject, writer, comps[0].GetNetworkChannel());
        }

        internal void OnUpdateVars(NetworkReader reader, bool initialState)
        {
            if (initialState && m_NetworkBehaviours == null)
                m_NetworkBehaviours = GetComponents<NetworkBehaviour>();
            OnDeserializeAllSafely(reader, initialState);
        }

        internal void AddObserver(NetworkConnection conn)
        {
            if (m_Observers == null)
                m_Observers = new List<NetworkConnection>();
            if (!m_Observers.Contains(conn))
                m_Observers.Add(conn);
        }

        internal void RemoveObserver(NetworkConnection conn)
        {
            if (m_Observers != null)
                m_Observers.Remove(conn);
        }

        internal void ClearObservers()
        {
            if (m_Observers != null)
                m_Observers.Clear();
        }

        /// <summary>
        /// Unity's version asks each behaviour's OnRebuildObservers, drops connections that no
        /// longer see the object, sends spawn and destroy messages to changed observers and honours
        /// initialize. This stub ignores initialize, only adds every ready connection, never
        /// removes one, sends nothing, and does nothing until OnStartServer has created the list.
        /// </summary>
        public void RebuildObservers(bool initialize)
        {
            if (m_Observers == null)
                return;
            foreach (var conn in NetworkServer.connections)
            {
                if (conn != null && conn.isReady)
                    AddObserver(conn);
            }
        }

        public bool AssignClientAuthority(NetworkConnection conn)
        {
            if (!isServer)
            {
                Debug.LogError("AssignClientAuthority can only be call on the server for spawned objects.");
                return false;
            }
            if (!localPlayerAuthority)
            {
                Debug.LogError("AssignClientAuthority can only be used for NetworkIdentity component with LocalPlayerAuthority set.");
                return false;
            }
            if (m_ClientAuthorityOwner != null && conn != m_ClientAuthorityOwner)
            {
                Debug.LogError("AssignClientAuthority for " + gameObject + " already has an owner. Use RemoveClientAuthority() first.");
                return false;
            }
            if (conn == null)
            {
                Debug.LogError("AssignClientAuthority for " + gameObject + " owner cannot be null. Use RemoveClientAuthority() instead.");
                return false;
            }
            SetClientOwner(conn);
            ForceAuthority(false);
            NetworkServer.SendClientAuthority(conn, this, true);
            return true;
        }

        public bool RemoveClientAuthority(NetworkConnection conn)
        {
            if (!isServer)
            {
                Debug.LogError("RemoveClientAuthority can only be call on the server for spawned objects.");
                return false;
            }
            if (m_ClientAuthorityOwner == null || m_ClientAuthorityOwner != conn)
            {
                Debug.LogError("RemoveClientAuthority for " + gameObject + " has different owner.");
                return false;
            }
            m_ClientAuthorityOwner.RemoveOwnedObject(this);
            m_ClientAuthorityOwner = null;
            ForceAuthority(true);
            NetworkServer.SendClientAuthority(conn, this, false);
            return true;
        }

        internal void HandleClientAuthority(bool authority)
        {
            if (!isClient)
                return;
            ForceAuthority(authority);
        }

        // Unspawned: the state is kept (OnDestroy/OnNetworkDestroy code may still read it) until the object is
        // spawned again.
        internal void MarkForReset()
        {
            m_Reset = true;
        }

        internal void ResetState()
        {
            m_Reset = false;
            m_IsServer = false;
            m_IsClient = false;
            m_HasAuthority = false;
            m_NetId = NetworkInstanceId.Zero;
            m_IsLocalPlayer = false;
            m_ConnectionToServer = null;
            m_ConnectionToClient = null;
            m_PlayerId = -1;
            m_NetworkBehaviours = null;
            m_Observers = null;
            m_ClientAuthorityOwner = null;
        }

        // At quit Unity's transport is not pumped again, so the destroy messages of the objects destroyed then never
        // reach the clients: they only lose the connection.
        void OnDestroy()
        {
            if (m_IsServer && NetworkServer.active && !Engine.Quitting)
                NetworkServer.DestroyObject(this, false);
        }
    }

    [Serializable]
    public struct NetworkSceneId : IEquatable<NetworkSceneId>
    {
        uint m_Value;

        public NetworkSceneId(uint value) { m_Value = value; }
        public uint Value { get { return m_Value; } }
        public bool IsEmpty() { return m_Value == 0; }
        public override int GetHashCode() { return (int)m_Value; }
        public override bool Equals(object obj) { return obj is NetworkSceneId && Equals((NetworkSceneId)obj); }
        public bool Equals(NetworkSceneId other) { return m_Value == other.m_Value; }
        public static bool operator ==(NetworkSceneId c1, NetworkSceneId c2) { return c1.m_Value == c2.m_Value; }
        public static bool operator !=(NetworkSceneId c1, NetworkSceneId c2) { return c1.m_Value != c2.m_Value; }
        public override string ToString() { return m_Value.ToString(); }
    }
}
