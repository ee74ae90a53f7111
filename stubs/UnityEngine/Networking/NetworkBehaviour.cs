// Stand-in for the Unity engine API: UNet NetworkBehaviour (base of networked scripts: roles, commands, RPCs,
// sync-var dirty bits and serialization). Plain .NET code, not Unity. The weaver's generated code (Call*/Invoke*
// methods, static registration, OnSerialize overrides) is written by hand in the game's classes.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        [NonSerialized] uint m_SyncVarDirtyBits;
        [NonSerialized] float m_LastSendTime;
        [NonSerialized] bool m_SyncVarGuard;
        [NonSerialized] NetworkIdentity m_MyView;

        const float k_DefaultSendInterval = 0.1f;

        public bool localPlayerAuthority { get { return myView.localPlayerAuthority; } }
        public bool isServer { get { return myView.isServer; } }
        public bool isClient { get { return myView.isClient; } }
        public bool isLocalPlayer { get { return myView.isLocalPlayer; } }
        public bool hasAuthority { get { return myView.hasAuthority; } }
        public NetworkInstanceId netId { get { return myView.netId; } }
        public NetworkConnection connectionToServer { get { return myView.connectionToServer; } }
        public NetworkConnection connectionToClient { get { return myView.connectionToClient; } }
        public short playerControllerId { get { return myView.playerControllerId; } }
        protected uint syncVarDirtyBits { get { return m_SyncVarDirtyBits; } }
        protected bool syncVarHookGuard { get { return m_SyncVarGuard; } set { m_SyncVarGuard = value; } }

        internal NetworkIdentity netIdentity { get { return myView; } }

        NetworkIdentity myView
        {
            get
            {
                if (m_MyView == null)
                {
                    m_MyView = GetComponent<NetworkIdentity>();
                    if (m_MyView == null)
                        Debug.LogError("There is no NetworkIdentity on this object. Please add one.");
                }
                return m_MyView;
            }
        }

        // ----- commands, RPCs and events -----

        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);
        protected delegate void EventDelegate(List<Delegate> targets, NetworkReader reader);

        internal enum UNetInvokeType
        {
            Command,
            ClientRpc,
            SyncEvent,
            SyncList
        }

        internal class Invoker
        {
            public UNetInvokeType invokeType;
            public Type invokeClass;
            public CmdDelegate invokeFunction;
        }

        static readonly Dictionary<int, Invoker> s_CmdHandlerDelegates = new Dictionary<int, Invoker>();

        protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName)
        {
            if (!isLocalPlayer && !hasAuthority)
            {
                Debug.LogWarning("Trying to send command for object without authority.");
                return;
            }
            if (ClientScene.readyConnection == null)
            {
                Debug.LogError("Send command attempted with no client running [client=" + connectionToServer + "].");
                return;
            }
            writer.FinishMessage();
            ClientScene.readyConnection.SendWriter(writer, channelId);
        }

        public virtual bool InvokeCommand(int cmdHash, NetworkReader reader)
        {
            return InvokeCommandDelegate(cmdHash, reader);
        }

        protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName)
        {
            if (!isServer)
            {
                Debug.LogWarning("ClientRpc call on un-spawned object");
                return;
            }
            writer.FinishMessage();
            NetworkServer.SendWriterToReady(gameObject, writer, channelId);
        }

        protected void SendTargetRPCInternal(NetworkConnection conn, NetworkWriter writer, int channelId, string rpcName)
        {
            if (!isServer)
            {
                Debug.LogWarning("TargetRpc call on un-spawned object");
                return;
            }
            writer.FinishMessage();
            conn.SendWriter(writer, channelId);
        }

        public virtual bool InvokeRPC(int cmdHash, NetworkReader reader)
        {
            return InvokeRpcDelegate(cmdHash, reader);
        }

        protected void SendEventInternal(NetworkWriter writer, int channelId, string eventName)
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning("SendEvent no server?");
                return;
            }
            writer.FinishMessage();
            NetworkServer.SendWriterToReady(gameObject, writer, channelId);
        }

        public virtual bool InvokeSyncEvent(int cmdHash, NetworkReader reader)
        {
            return InvokeSyncEventDelegate(cmdHash, reader);
        }

        static void RegisterDelegate(UNetInvokeType type, Type invokeClass, int cmdHash, CmdDelegate func)
        {
            if (s_CmdHandlerDelegates.ContainsKey(cmdHash))
                return;
            s_CmdHandlerDelegates[cmdHash] = new Invoker { invokeType = type, invokeClass = invokeClass, invokeFunction = func };
        }

        protected static void RegisterCommandDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
        {
            RegisterDelegate(UNetInvokeType.Command, invokeClass, cmdHash, func);
        }

        protected static void RegisterRpcDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
        {
            RegisterDelegate(UNetInvokeType.ClientRpc, invokeClass, cmdHash, func);
        }

        protected static void RegisterEventDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
        {
            RegisterDelegate(UNetInvokeType.SyncEvent, invokeClass, cmdHash, func);
        }

        internal static bool GetInvokerForHash(UNetInvokeType invokeType, int cmdHash, out Type invokeClass, out CmdDelegate invokeFunction)
        {
            Invoker invoker;
            if (s_CmdHandlerDelegates.TryGetValue(cmdHash, out invoker) && invoker != null && invoker.invokeType == invokeType)
            {
                invokeClass = invoker.invokeClass;
                invokeFunction = invoker.invokeFunction;
                return true;
            }
            invokeClass = null;
            invokeFunction = null;
            return false;
        }

        bool InvokeDelegate(UNetInvokeType type, int cmdHash, NetworkReader reader)
        {
            Invoker inv;
            if (!s_CmdHandlerDelegates.TryGetValue(cmdHash, out inv) || inv.invokeType != type)
                return false;
            if (GetType() != inv.invokeClass && !GetType().IsSubclassOf(inv.invokeClass))
                return false;
            inv.invokeFunction(this, reader);
            return true;
        }

        protected bool InvokeCommandDelegate(int cmdHash, NetworkReader reader)
        {
            return InvokeDelegate(UNetInvokeType.Command, cmdHash, reader);
        }

        protected bool InvokeRpcDelegate(int cmdHash, NetworkReader reader)
        {
            return InvokeDelegate(UNetInvokeType.ClientRpc, cmdHash, reader);
        }

        protected bool InvokeSyncEventDelegate(int cmdHash, NetworkReader reader)
        {
            return InvokeDelegate(UNetInvokeType.SyncEvent, cmdHash, reader);
        }

        public static string GetCmdHashHandlerName(int cmdHash)
        {
            Invoker inv;
            if (!s_CmdHandlerDelegates.TryGetValue(cmdHash, out inv))
                return cmdHash.ToString();
            return inv.invokeType + ":" + inv.invokeClass + ":" + inv.invokeFunction.Method.Name;
        }

        // ----- sync vars -----

        protected void SetSyncVarGameObject(GameObject newGameObject, ref GameObject gameObjectField, uint dirtyBit, ref NetworkInstanceId netIdField)
        {
            if (m_SyncVarGuard)
                return;
            NetworkInstanceId newGameObjectNetId = new NetworkInstanceId();
            if (newGameObject != null)
            {
                var uv = newGameObject.GetComponent<NetworkIdentity>();
                if (uv != null)
                    newGameObjectNetId = uv.netId;
            }
            NetworkInstanceId oldGameObjectNetId = new NetworkInstanceId();
            if (gameObjectField != null)
                oldGameObjectNetId = gameObjectField.GetComponent<NetworkIdentity>().netId;
            if (newGameObjectNetId != oldGameObjectNetId)
            {
                SetDirtyBit(dirtyBit);
                gameObjectField = newGameObject;
                netIdField = newGameObjectNetId;
            }
        }

        protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
        {
            bool changed;
            if (value == null)
                changed = fieldValue != null;
            else
                changed = !value.Equals(fieldValue);
            if (changed)
            {
                fieldValue = value;
                SetDirtyBit(dirtyBit);
            }
        }

        public void SetDirtyBit(uint dirtyBit)
        {
            m_SyncVarDirtyBits |= dirtyBit;
        }

        public void ClearAllDirtyBits()
        {
            m_LastSendTime = Time.time;
            m_SyncVarDirtyBits = 0;
        }

        internal bool IsDirtyForSend()
        {
            return m_SyncVarDirtyBits != 0 && Time.time - m_LastSendTime >= GetNetworkSendInterval();
        }

        internal int GetDirtyChannel()
        {
            return IsDirtyForSend() ? GetNetworkChannel() : -1;
        }

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            if (!initialState)
                writer.WritePackedUInt32(0);
            return false;
        }

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
            if (!initialState)
                reader.ReadPackedUInt32();
        }

        // ----- callbacks -----

        public virtual void PreStartClient() { }
        public virtual void OnNetworkDestroy() { }
        public virtual void OnStartServer() { }
        public virtual void OnStartClient() { }
        public virtual void OnStartLocalPlayer() { }
        public virtual void OnStartAuthority() { }
        public virtual void OnStopAuthority() { }
        public virtual bool OnRebuildObservers(HashSet<NetworkConnection> observers, bool initialize) { return false; }
        public virtual void OnSetLocalVisibility(bool vis) { }
        public virtual bool OnCheckObserver(NetworkConnection conn) { return true; }

        // What the weaver would generate from [NetworkSettings] is read from the attribute here.
        public virtual int GetNetworkChannel()
        {
            var settings = (NetworkSettingsAttribute)Attribute.GetCustomAttribute(GetType(), typeof(NetworkSettingsAttribute), true);
            return settings != null ? settings.channel : Channels.DefaultReliable;
        }

        public virtual float GetNetworkSendInterval()
        {
            var settings = (NetworkSettingsAttribute)Attribute.GetCustomAttribute(GetType(), typeof(NetworkSettingsAttribute), true);
            return settings != null ? settings.sendInterval : k_DefaultSendInterval;
        }
    }
}
