using System;
using System.Collections.Generic;
using System.Threading;
using MatchMaker;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using Xunit;

namespace Game.Tests.Engine
{
    // A networked behaviour with its weaver part written by hand: a command, an RPC and one sync var.
    public class NetTestPlayer : NetworkBehaviour
    {
        [SyncVar] public int score;
        public static readonly List<string> rpcLog = new List<string>();
        const int kCmdCmdSay = 0x4a1;
        const int kRpcRpcEcho = 0x4a2;

        static NetTestPlayer()
        {
            RegisterCommandDelegate(typeof(NetTestPlayer), kCmdCmdSay, InvokeCmdCmdSay);
            RegisterRpcDelegate(typeof(NetTestPlayer), kRpcRpcEcho, InvokeRpcRpcEcho);
        }

        public int Networkscore { get { return score; } set { SetSyncVar(value, ref score, 1u); } }

        void CmdSay(string s) { Networkscore = score + 10; CallRpcEcho(s + "/" + netId); }
        void RpcEcho(string s) { rpcLog.Add(s); }

        public void CallCmdSay(string s)
        {
            if (isServer) { CmdSay(s); return; }
            var writer = new NetworkWriter();
            writer.Write((short)0);
            writer.Write((short)MsgType.Command);
            writer.WritePackedUInt32((uint)kCmdCmdSay);
            writer.Write(GetComponent<NetworkIdentity>().netId);
            writer.Write(s);
            SendCommandInternal(writer, 0, "CmdSay");
        }

        static void InvokeCmdCmdSay(NetworkBehaviour obj, NetworkReader reader) { ((NetTestPlayer)obj).CmdSay(reader.ReadString()); }

        public void CallRpcEcho(string s)
        {
            var writer = new NetworkWriter();
            writer.Write((short)0);
            writer.Write((short)MsgType.Rpc);
            writer.WritePackedUInt32((uint)kRpcRpcEcho);
            writer.Write(GetComponent<NetworkIdentity>().netId);
            writer.Write(s);
            SendRPCInternal(writer, 0, "RpcEcho");
        }

        static void InvokeRpcRpcEcho(NetworkBehaviour obj, NetworkReader reader) { ((NetTestPlayer)obj).RpcEcho(reader.ReadString()); }

        public override bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            if (initialState) { writer.WritePackedUInt32((uint)score); return true; }
            writer.WritePackedUInt32(syncVarDirtyBits);
            if ((syncVarDirtyBits & 1u) == 0) return false;
            writer.WritePackedUInt32((uint)score);
            return true;
        }

        public override void OnDeserialize(NetworkReader reader, bool initialState)
        {
            if (initialState) { score = (int)reader.ReadPackedUInt32(); return; }
            if ((reader.ReadPackedUInt32() & 1u) != 0) score = (int)reader.ReadPackedUInt32();
        }
    }

    // The UNet stand-in: packed integers, the matchmaker, and a server and a client talking over loopback TCP.
    public class NetworkingTests
    {
        static void Reset()
        {
            UnityEngine.Engine.Reset();
            NetworkServer.Reset();
            NetworkClient.ShutdownAll();
            NetworkTransportLoop.Reset();
        }

        // Runs frames (and the network poll) until the condition holds or 5 real seconds pass.
        internal static bool Until(Func<bool> condition)
        {
            var end = DateTime.UtcNow.AddSeconds(5);
            while (DateTime.UtcNow < end)
            {
                UnityEngine.Engine.Step();
                NetworkTransportLoop.Poll();
                if (condition())
                    return true;
                Thread.Sleep(2);
            }
            return false;
        }

        [Fact]
        public void PackedUIntsRoundTripAtTheBoundaries()
        {
            var cases = new[]
            {
                (0UL, 1), (240UL, 1), (241UL, 2), (2287UL, 2), (2288UL, 3), (67823UL, 3), (67824UL, 4),
                (16777215UL, 4), (16777216UL, 5), (uint.MaxValue, 5), (1UL << 32, 6), (ulong.MaxValue, 9)
            };
            foreach (var (value, size) in cases)
            {
                var w = new NetworkWriter();
                w.WritePackedUInt64(value);
                Assert.Equal(size, w.Length);
                Assert.Equal(value, new NetworkReader(w.ToArray()).ReadPackedUInt64());
                if (value <= uint.MaxValue)
                {
                    var w32 = new NetworkWriter();
                    w32.WritePackedUInt32((uint)value);
                    Assert.Equal(w.ToArray(), w32.ToArray());
                    Assert.Equal((uint)value, new NetworkReader(w32.ToArray()).ReadPackedUInt32());
                }
            }

            var mw = new NetworkWriter();
            mw.StartMessage(MsgType.Rpc);
            mw.Write((ushort)513);
            mw.Write("hé");
            mw.Write(new Vector3(1f, -2f, 3.5f));
            mw.FinishMessage();
            byte[] bytes = mw.ToArray();
            Assert.Equal(bytes.Length - 4, bytes[0] | (bytes[1] << 8));
            var r = new NetworkReader(bytes);
            r.ReadUInt16();
            Assert.Equal(MsgType.Rpc, r.ReadInt16());
            Assert.Equal(513, r.ReadUInt16());
            Assert.Equal("hé", r.ReadString());
            Assert.Equal(new Vector3(1f, -2f, 3.5f), r.ReadVector3());
        }

        [Fact]
        public void MatchmakerCreatesListsAndJoins()
        {
            Reset();
            using (var server = new MatchMakerServer(0))
            {
                server.Start();
                var match = new GameObject("Matchmaking").AddComponent<NetworkMatch>();
                match.baseUri = server.BaseUri;

                MatchInfo created = null;
                match.CreateMatch("RMM-alice12", 2, true, "", "127.0.0.1:7791", "", 0, 0, (ok, info, m) => { Assert.True(ok, info); created = m; });
                Assert.True(Until(() => created != null));
                Assert.Equal(7791, created.port);

                List<MatchInfoSnapshot> list = null;
                match.ListMatches(0, 100, "alice", false, 0, 0, (ok, info, l) => list = l);
                Assert.True(Until(() => list != null));
                Assert.Single(list);
                Assert.Equal("RMM-alice12", list[0].name);
                Assert.Equal(1, list[0].currentSize);
                Assert.Equal(2, list[0].maxSize);

                MatchInfo joined = null;
                match.JoinMatch(list[0].networkId, "", "", "", 0, 0, (ok, info, m) => joined = m);
                Assert.True(Until(() => joined != null));
                Assert.Equal("127.0.0.1", joined.address);
                Assert.Equal(7791, joined.port);
                Assert.NotEqual(created.nodeId, joined.nodeId);

                // Full now: no longer listed; a third join fails.
                list = null;
                match.ListMatches(0, 100, "", false, 0, 0, (ok, info, l) => list = l);
                Assert.True(Until(() => list != null));
                Assert.Empty(list);
                bool? thirdOk = null;
                match.JoinMatch(created.networkId, "", "", "", 0, 0, (ok, info, m) => thirdOk = ok);
                Assert.True(Until(() => thirdOk != null));
                Assert.False(thirdOk.Value);
            }
        }

        [Fact]
        public void ServerAndClientSpawnCommandRpcAndSync()
        {
            Reset();
            NetTestPlayer.rpcLog.Clear();
            var prefab = new GameObject("NetTestPlayer");
            prefab.AddComponent<NetworkIdentity>().localPlayerAuthority = true;
            prefab.AddComponent<NetTestPlayer>();

            Assert.True(NetworkServer.Listen(0));
            int port = NetworkServer.listenPort;
            Assert.NotEqual(0, port);
            var serverConnects = new List<NetworkConnection>();
            var serverDisconnects = new List<NetworkConnection>();
            NetworkServer.RegisterHandler(MsgType.Connect, m => serverConnects.Add(m.conn));
            NetworkServer.RegisterHandler(MsgType.Disconnect, m => serverDisconnects.Add(m.conn));
            NetworkServer.RegisterHandler(MsgType.AddPlayer, m =>
            {
                var player = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
                NetworkServer.AddPlayerForConnection(m.conn, player, 0);
            });

            var client = new NetworkClient();
            ClientScene.RegisterPrefab(prefab);
            client.RegisterHandler(MsgType.Connect, m => { ClientScene.Ready(m.conn); ClientScene.AddPlayer(0); });
            client.Connect("127.0.0.1", port);

            Assert.True(Until(() => ClientScene.localPlayers.Count > 0 && ClientScene.localPlayers[0].gameObject != null));
            Assert.Single(serverConnects);
            var clientPlayer = ClientScene.localPlayers[0].gameObject.GetComponent<NetTestPlayer>();
            Assert.True(clientPlayer.isLocalPlayer);
            Assert.True(clientPlayer.isClient);
            var serverPlayer = NetworkServer.FindLocalObject(clientPlayer.netId).GetComponent<NetTestPlayer>();
            Assert.NotSame(clientPlayer, serverPlayer);
            Assert.Same(serverConnects[0], serverPlayer.connectionToClient);

            // Command client -> server, RPC server -> client, then the dirty sync var follows.
            clientPlayer.CallCmdSay("hello");
            Assert.True(Until(() => NetTestPlayer.rpcLog.Count == 1 && clientPlayer.score == 10));
            Assert.Equal("hello/" + clientPlayer.netId, NetTestPlayer.rpcLog[0]);
            Assert.Equal(10, serverPlayer.score);

            // The client leaves: the server sees the socket close.
            client.Disconnect();
            Assert.True(Until(() => serverDisconnects.Count == 1));
            Assert.Same(serverConnects[0], serverDisconnects[0]);
            NetworkServer.Shutdown();
        }

        [Fact]
        public void ClientSeesServerShutdownAsDisconnect()
        {
            Reset();
            Assert.True(NetworkServer.Listen(0));
            var client = new NetworkClient();
            bool connected = false, disconnected = false;
            string received = null;
            client.RegisterHandler(MsgType.Connect, m => connected = true);
            client.RegisterHandler(MsgType.Disconnect, m => disconnected = true);
            client.RegisterHandler(1000, m => received = m.reader.ReadString());
            client.Connect("localhost", NetworkServer.listenPort);
            Assert.True(Until(() => connected && NetworkServer.connections.Count > 1));
            Assert.True(client.isConnected);

            NetworkServer.SendToAll(1000, new UnityEngine.Networking.NetworkSystem.StringMessage("to all"));
            Assert.True(Until(() => received != null));
            Assert.Equal("to all", received);

            NetworkServer.Shutdown();
            Assert.True(Until(() => disconnected));
            Assert.False(client.isConnected);
            client.Shutdown();
        }
    }
}
