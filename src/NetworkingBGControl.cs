/*
 * Relays level events from the local field to the other player, who replays them on the background
 * copy of the same level. A local script calls an Intiate method on the local player's instance.
 * The matching CallCmd method either runs the command in place on the host or writes the arguments
 * and sends them to the server. The server's command at once rebroadcasts them as an RPC to every
 * client, and each client's copy of this player object applies it unless it is the sender's own
 * copy. The target is found by index in static tables on the receiving side, so both sides must
 * order their objects the same way, because only the index crosses the wire.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The player object's level side: what moves on our field (ships, elevators, springs, giant
/// stomps, eaten windmills) is sent by object index and replayed on the other player's background
/// copy of the same level. The Call*/Invoke*/k* members are what the UNet weaver generates.
/// </summary>
public class NetworkingBGControl : NetworkBehaviour
{
    /// <summary>
    /// Set on the owning client by OnStartLocalPlayer and cleared in OnDestroy, so it is null
    /// before the local player has started and after it is gone.
    /// </summary>
    public static NetworkingBGControl localPlayer;

    /// <summary>
    /// Background copies by the source object's ordered index, filled while the copy is built.
    /// </summary>
    public static NetworkingShip[] networkShips;
    /// <summary>
    /// Indexed like networkShips; a null array, an out-of-range index or a destroyed entry makes
    /// the matching RPC do nothing.
    /// </summary>
    public static ElevatorPlatform.NetworkElevator[] networkElevators;

    void Awake()
    {
        // Kept across scene loads so the same player object can relay events in every level of the
        // session.
        DontDestroyOnLoad(gameObject);
    }

    public override void OnStartLocalPlayer()
    {
        localPlayer = this;
    }

    void OnDestroy()
    {
        // ReferenceEquals compares the actual reference rather than Unity's overloaded equality,
        // so the instance that registered itself still matches while it is being destroyed.
        // Destroying some other player's copy leaves the static untouched.
        if (ReferenceEquals(localPlayer, this))
            localPlayer = null;
    }

    /// <summary>
    /// The new direction is sent and assigned on the receiving side rather than toggled, so getting
    /// the same message twice does no harm.
    /// </summary>
    public void IntiateShipDirectionChange(int shipID, bool movingLeft)
    {
        CallCmdShipDirectionChange(shipID, movingLeft);
    }

    public void IntiateElevatorDirectionChange(int index, bool movingUp)
    {
        CallCmdElevatorDirectionChange(index, movingUp);
    }

    /// <summary>
    /// Only the spring's index is sent; the receiver finds its copy through its own ordered spring
    /// list.
    /// </summary>
    public void IntiateManualSpringFire(int index)
    {
        CallCmdManualSpringFire(index);
    }

    /// <summary>
    /// xPos is the stomp's world x on the sender's field; the receiver converts it into
    /// background-local space.
    /// </summary>
    public void IntiateNetworkStomp(int giantIndex, float xPos)
    {
        CallCmdNetworkStomp(giantIndex, xPos);
    }

    public void IntiateEatableObjectiveRelease(int index)
    {
        CallCmdEatableObjectiveRelease(index);
    }

    /// <summary>
    /// Runs on the server, directly on the host or over the network for a remote client, and only
    /// rebroadcasts; the server keeps no state of its own for these events.
    /// </summary>
    [Command]
    void CmdShipDirectionChange(int shipID, bool movingLeft)
    {
        CallRpcShipDirectionChange(shipID, movingLeft);
    }

    [ClientRpc]
    void RpcShipDirectionChange(int shipID, bool movingLeft)
    {
        // The sender's own instance returns because its real ship already changed, and every other
        // client updates its background copy. The bounds and destroyed-object checks drop messages
        // that arrive before the copy is built or after its objects are gone. A negative shipID
        // can still arrive, because the packed uint casts back to the same negative int.
        if (isLocalPlayer || networkShips == null || shipID < 0 || shipID >= networkShips.Length || !networkShips[shipID])
            return;
        networkShips[shipID].movingLeft = movingLeft;
    }

    [Command]
    void CmdElevatorDirectionChange(int index, bool movingUp)
    {
        CallRpcElevatorDirectionChange(index, movingUp);
    }

    [ClientRpc]
    void RpcElevatorDirectionChange(int index, bool movingUp)
    {
        // Same guards as the ship RPC, applied to the elevator table.
        if (isLocalPlayer || networkElevators == null || index < 0 || index >= networkElevators.Length || !networkElevators[index])
            return;
        networkElevators[index].movingUp = movingUp;
    }

    [Command]
    void CmdManualSpringFire(int index)
    {
        CallRpcManualSpringFire(index);
    }

    /// <summary>
    /// Our own spring at the same index holds its background copy.
    /// </summary>
    [ClientRpc]
    void RpcManualSpringFire(int index)
    {
        // Checks the list's Count rather than an array length; a destroyed spring, or one without
        // a background copy, is skipped below.
        if (isLocalPlayer || ManualSpring.orderedInstances == null || index < 0 || index >= ManualSpring.orderedInstances.Count)
            return;
        ManualSpring spring = ManualSpring.orderedInstances[index];
        if (spring && spring.networkingManualSpring)
            spring.networkingManualSpring.Fire();
    }

    [Command]
    void CmdNetworkStomp(int giantIndex, float xPos)
    {
        CallRpcNetworkStomp(giantIndex, xPos);
    }

    /// <summary>
    /// The background giant stomps where the other player's giant did, in background-local x.
    /// </summary>
    [ClientRpc]
    void RpcNetworkStomp(int giantIndex, float xPos)
    {
        if (isLocalPlayer)
            return;
        // giantIndex indexes the array that FindObjectsOfType returns at this moment; no table is
        // kept for giants.
        NetworkGiant[] giants = FindObjectsOfType<NetworkGiant>();
        if (giantIndex < 0 || giantIndex >= giants.Length)
            return;
        // The x is stored before StartAttackUpdate so the attack that starts reads the converted
        // position; y is zero because only the converted x is used.
        giants[giantIndex].nextStompingXPos = BGPlayerVisualizer.FromWorldToBGLocalSpace(new Vector2(xPos, 0)).x;
        giants[giantIndex].StartAttackUpdate();
    }

    [Command]
    void CmdEatableObjectiveRelease(int index)
    {
        CallRpcEatableObjectiveRelease(index);
    }

    [ClientRpc]
    void RpcEatableObjectiveRelease(int index)
    {
        // Same index guards as the other tables, here against BGPlayerVisualizer's bgKingShakes
        // array.
        if (isLocalPlayer || BGPlayerVisualizer.bgKingShakes == null || index < 0 || index >= BGPlayerVisualizer.bgKingShakes.Length || !BGPlayerVisualizer.bgKingShakes[index])
            return;
        BGPlayerVisualizer.bgKingShakes[index].Release();
    }

    // ----- what the UNet weaver generates -----

    static int kCmdCmdShipDirectionChange = 470840208;
    /// <summary>
    /// Each id pairs a Call method, which writes it into the message header through StartCall, with
    /// the Invoke method registered for it below. The values must be distinct within the class and
    /// the same on both ends, or a message reaches no handler or the wrong one.
    /// </summary>
    static int kRpcRpcShipDirectionChange = 1007643909;
    static int kCmdCmdElevatorDirectionChange = 1503331358;
    static int kRpcRpcElevatorDirectionChange = 98974483;
    static int kCmdCmdManualSpringFire = 1317862924;
    static int kRpcRpcManualSpringFire = 1486127287;
    static int kCmdCmdNetworkStomp = 656297990;
    static int kRpcRpcNetworkStomp = 571465777;
    static int kCmdCmdEatableObjectiveRelease = -2057115587;
    static int kRpcRpcEatableObjectiveRelease = 833494834;

    static NetworkingBGControl()
    {
        // Runs once, in the static constructor, before any instance exists, so incoming messages
        // for this type can be sent to their Invoke handlers by id.
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingBGControl), kCmdCmdShipDirectionChange, InvokeCmdCmdShipDirectionChange);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingBGControl), kRpcRpcShipDirectionChange, InvokeRpcRpcShipDirectionChange);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingBGControl), kCmdCmdElevatorDirectionChange, InvokeCmdCmdElevatorDirectionChange);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingBGControl), kRpcRpcElevatorDirectionChange, InvokeRpcRpcElevatorDirectionChange);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingBGControl), kCmdCmdManualSpringFire, InvokeCmdCmdManualSpringFire);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingBGControl), kRpcRpcManualSpringFire, InvokeRpcRpcManualSpringFire);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingBGControl), kCmdCmdNetworkStomp, InvokeCmdCmdNetworkStomp);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingBGControl), kRpcRpcNetworkStomp, InvokeRpcRpcNetworkStomp);
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetworkingBGControl), kCmdCmdEatableObjectiveRelease, InvokeCmdCmdEatableObjectiveRelease);
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetworkingBGControl), kRpcRpcEatableObjectiveRelease, InvokeRpcRpcEatableObjectiveRelease);
    }

    public void CallCmdShipDirectionChange(int shipID, bool movingLeft)
    {
        // CommandAllowed refuses when no client is active, so a server-only process logs an error
        // and drops the call.
        if (!NetworkingPlayer.CommandAllowed("CmdShipDirectionChange"))
            return;
        // On the host the command body runs in-process with no serialisation; only a remote client
        // writes and sends the message.
        if (isServer)
        {
            CmdShipDirectionChange(shipID, movingLeft);
            return;
        }
        // The write order here must match the read order in InvokeCmdCmdShipDirectionChange: the
        // index as a packed uint, then the bool.
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Command, kCmdCmdShipDirectionChange);
        // A negative shipID becomes a large uint, for example -1 becomes 4294967295, and the
        // reader's int cast turns it back into -1.
        writer.WritePackedUInt32((uint)shipID);
        writer.Write(movingLeft);
        SendCommandInternal(writer, 0, "CmdShipDirectionChange");
    }

    protected static void InvokeCmdCmdShipDirectionChange(NetworkBehaviour obj, NetworkReader reader)
    {
        // Runs on the receiving server and is refused if no server is active; the arguments are
        // read in the order the Call method wrote them.
        if (!NetworkingPlayer.InvokeCommandAllowed("CmdShipDirectionChange"))
            return;
        ((NetworkingBGControl)obj).CmdShipDirectionChange((int)reader.ReadPackedUInt32(), reader.ReadBoolean());
    }

    public void CallRpcShipDirectionChange(int shipID, bool movingLeft)
    {
        if (!NetworkingPlayer.RpcAllowed("RpcShipDirectionChange"))
            return;
        // Sent from the server to the clients that observe this object, including the host's own
        // client side, where the isLocalPlayer check then applies.
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Rpc, kRpcRpcShipDirectionChange);
        writer.WritePackedUInt32((uint)shipID);
        writer.Write(movingLeft);
        SendRPCInternal(writer, 0, "RpcShipDirectionChange");
    }

    protected static void InvokeRpcRpcShipDirectionChange(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeRpcAllowed("RpcShipDirectionChange"))
            return;
        ((NetworkingBGControl)obj).RpcShipDirectionChange((int)reader.ReadPackedUInt32(), reader.ReadBoolean());
    }

    public void CallCmdElevatorDirectionChange(int index, bool movingUp)
    {
        if (!NetworkingPlayer.CommandAllowed("CmdElevatorDirectionChange"))
            return;
        if (isServer)
        {
            CmdElevatorDirectionChange(index, movingUp);
            return;
        }
        // Same pattern as the ship command: header, packed index, then the direction bool.
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Command, kCmdCmdElevatorDirectionChange);
        writer.WritePackedUInt32((uint)index);
        writer.Write(movingUp);
        SendCommandInternal(writer, 0, "CmdElevatorDirectionChange");
    }

    protected static void InvokeCmdCmdElevatorDirectionChange(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeCommandAllowed("CmdElevatorDirectionChange"))
            return;
        ((NetworkingBGControl)obj).CmdElevatorDirectionChange((int)reader.ReadPackedUInt32(), reader.ReadBoolean());
    }

    public void CallRpcElevatorDirectionChange(int index, bool movingUp)
    {
        if (!NetworkingPlayer.RpcAllowed("RpcElevatorDirectionChange"))
            return;
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Rpc, kRpcRpcElevatorDirectionChange);
        writer.WritePackedUInt32((uint)index);
        writer.Write(movingUp);
        SendRPCInternal(writer, 0, "RpcElevatorDirectionChange");
    }

    protected static void InvokeRpcRpcElevatorDirectionChange(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeRpcAllowed("RpcElevatorDirectionChange"))
            return;
        ((NetworkingBGControl)obj).RpcElevatorDirectionChange((int)reader.ReadPackedUInt32(), reader.ReadBoolean());
    }

    public void CallCmdManualSpringFire(int index)
    {
        if (!NetworkingPlayer.CommandAllowed("CmdManualSpringFire"))
            return;
        if (isServer)
        {
            CmdManualSpringFire(index);
            return;
        }
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Command, kCmdCmdManualSpringFire);
        // Only the index follows the header; the receiving Invoke reads one packed uint.
        writer.WritePackedUInt32((uint)index);
        SendCommandInternal(writer, 0, "CmdManualSpringFire");
    }

    protected static void InvokeCmdCmdManualSpringFire(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeCommandAllowed("CmdManualSpringFire"))
            return;
        ((NetworkingBGControl)obj).CmdManualSpringFire((int)reader.ReadPackedUInt32());
    }

    public void CallRpcManualSpringFire(int index)
    {
        if (!NetworkingPlayer.RpcAllowed("RpcManualSpringFire"))
            return;
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Rpc, kRpcRpcManualSpringFire);
        writer.WritePackedUInt32((uint)index);
        SendRPCInternal(writer, 0, "RpcManualSpringFire");
    }

    protected static void InvokeRpcRpcManualSpringFire(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeRpcAllowed("RpcManualSpringFire"))
            return;
        ((NetworkingBGControl)obj).RpcManualSpringFire((int)reader.ReadPackedUInt32());
    }

    public void CallCmdNetworkStomp(int giantIndex, float xPos)
    {
        if (!NetworkingPlayer.CommandAllowed("CmdNetworkStomp"))
            return;
        if (isServer)
        {
            CmdNetworkStomp(giantIndex, xPos);
            return;
        }
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Command, kCmdCmdNetworkStomp);
        writer.WritePackedUInt32((uint)giantIndex);
        // xPos is written as a full float and read back with ReadSingle, so the stomp position
        // keeps full precision across the wire.
        writer.Write(xPos);
        SendCommandInternal(writer, 0, "CmdNetworkStomp");
    }

    protected static void InvokeCmdCmdNetworkStomp(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeCommandAllowed("CmdNetworkStomp"))
            return;
        ((NetworkingBGControl)obj).CmdNetworkStomp((int)reader.ReadPackedUInt32(), reader.ReadSingle());
    }

    public void CallRpcNetworkStomp(int giantIndex, float xPos)
    {
        if (!NetworkingPlayer.RpcAllowed("RpcNetworkStomp"))
            return;
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Rpc, kRpcRpcNetworkStomp);
        // Argument order matches InvokeRpcRpcNetworkStomp: the packed index first, then the float.
        writer.WritePackedUInt32((uint)giantIndex);
        writer.Write(xPos);
        SendRPCInternal(writer, 0, "RpcNetworkStomp");
    }

    protected static void InvokeRpcRpcNetworkStomp(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeRpcAllowed("RpcNetworkStomp"))
            return;
        ((NetworkingBGControl)obj).RpcNetworkStomp((int)reader.ReadPackedUInt32(), reader.ReadSingle());
    }

    public void CallCmdEatableObjectiveRelease(int index)
    {
        if (!NetworkingPlayer.CommandAllowed("CmdEatableObjectiveRelease"))
            return;
        if (isServer)
        {
            CmdEatableObjectiveRelease(index);
            return;
        }
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Command, kCmdCmdEatableObjectiveRelease);
        // The index is the only argument, as for the spring fire.
        writer.WritePackedUInt32((uint)index);
        SendCommandInternal(writer, 0, "CmdEatableObjectiveRelease");
    }

    protected static void InvokeCmdCmdEatableObjectiveRelease(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeCommandAllowed("CmdEatableObjectiveRelease"))
            return;
        ((NetworkingBGControl)obj).CmdEatableObjectiveRelease((int)reader.ReadPackedUInt32());
    }

    public void CallRpcEatableObjectiveRelease(int index)
    {
        if (!NetworkingPlayer.RpcAllowed("RpcEatableObjectiveRelease"))
            return;
        NetworkWriter writer = NetworkingPlayer.StartCall(this, MsgType.Rpc, kRpcRpcEatableObjectiveRelease);
        // The RPC carries the same single index on to every client.
        writer.WritePackedUInt32((uint)index);
        SendRPCInternal(writer, 0, "RpcEatableObjectiveRelease");
    }

    protected static void InvokeRpcRpcEatableObjectiveRelease(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkingPlayer.InvokeRpcAllowed("RpcEatableObjectiveRelease"))
            return;
        ((NetworkingBGControl)obj).RpcEatableObjectiveRelease((int)reader.ReadPackedUInt32());
    }
}
