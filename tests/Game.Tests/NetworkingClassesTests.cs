using System;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Game.Tests
{
    // The game's two-player classes: bunny positions through the weaver-generated serializers,
    // loading agreement, scoring, end-screen decisions, and commands and sync vars through the
    // UNet stand-in.
    public class NetworkingClassesTests
    {
        static void Reset()
        {
            UnityEngine.Engine.Reset();
            NetworkServer.Reset();
            NetworkClient.ShutdownAll();
            NetworkTransportLoop.Reset();
            ClearStatics();
        }

        static void ClearStatics()
        {
            NetworkingPlayer.localPlayer = null;
            NetworkingPlayer.otherPlayer = null;
            NetworkingPlayer.serverPlayer = null;
            NetworkingPlayer.clientPlayer = null;
            NetworkingUI.localPlayer = null;
            NetworkingUI.otherPlayer = null;
            NetworkingUI.serverPlayer = null;
            NetworkingUI.ResetScores();
        }

        static int Hash(Type type, string field)
        {
            return (int)type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        static T MakePlayer<T>(string name) where T : NetworkBehaviour
        {
            var go = new GameObject(name);
            go.AddComponent<NetworkIdentity>();
            return go.AddComponent<T>();
        }

        // Destroyed at once so their scene-load handlers are taken off again.
        static void Remove(params Component[] components)
        {
            foreach (var c in components)
                if (c) UnityEngine.Object.DestroyImmediate(c.gameObject);
            ClearStatics();
        }

        static bool Until(Func<bool> condition)
        {
            return Engine.NetworkingTests.Until(condition);
        }

        [Fact]
        public void MoveOrdersRoundTripThroughTheGeneratedCode()
        {
            Reset();
            var bound = new Bound1D(-30, 50);
            var orders = new[]
            {
                NetworkingPlayer.ToMoveOrders(0, new Vector2(-30, -8), bound),
                NetworkingPlayer.ToMoveOrders(1199, new Vector2(10, 3.5f), bound),
                NetworkingPlayer.ToMoveOrders(1250, new Vector2(50, 24), bound),
            };
            var writer = new NetworkWriter();
            Unity.GeneratedNetworkCode._WriteArrayMoveOrders_None(writer, orders);
            var read = Unity.GeneratedNetworkCode._ReadArrayMoveOrders_None(new NetworkReader(writer));

            Assert.Equal(3, read.Length);
            for (int i = 0; i < orders.Length; i++)
            {
                Assert.Equal(orders[i].index, read[i].index);
                Assert.Equal(orders[i].xNormPos, read[i].xNormPos);
                Assert.Equal(orders[i].yNormPos, read[i].yNormPos);
            }
            Assert.Equal((ushort)1250, read[2].index);
            Vector2 back = NetworkingPlayer.FromMoveOrders(read[1], bound);
            Assert.Equal(10f, back.x, 2);
            Assert.InRange(back.y, 3.5f - 0.07f, 3.5f + 0.07f);
            Assert.Equal(ushort.MaxValue, read[2].xNormPos);
            Assert.Equal(byte.MaxValue, read[2].yNormPos);
        }

        [Fact]
        public void GhostBunniesFollowTheOtherPlayersOrders()
        {
            Reset();
            new NetworkClient(new NetworkConnection());
            var other = MakePlayer<NetworkingPlayer>("other");
            BGPlayerVisualizer.newGround = new GameObject("NewGround");
            BGPlayerVisualizer.levelBound = new Bound1D(-20, 20);
            BGPlayerVisualizer.anchorPoint = new Vector2(0, -4.422376f);
            other.bunnyRends = new SpriteRenderer[3];
            for (int i = 0; i < 3; i++)
            {
                other.bunnyRends[i] = new GameObject("ghost" + i).AddComponent<SpriteRenderer>();
                other.bunnyRends[i].transform.SetParent(BGPlayerVisualizer.newGround.transform, false);
                other.bunnyRends[i].enabled = true;
            }

            var writer = new NetworkWriter();
            Unity.GeneratedNetworkCode._WriteArrayMoveOrders_None(writer, new[] { NetworkingPlayer.ToMoveOrders(1, new Vector2(10, 0), BGPlayerVisualizer.levelBound) });
            Assert.True(other.InvokeRPC(Hash(typeof(NetworkingPlayer), "kRpcRpcMoveBunnies"), new NetworkReader(writer)));

            Assert.False(other.bunnyRends[0].enabled);
            Assert.True(other.bunnyRends[1].enabled);
            Assert.False(other.bunnyRends[2].enabled);
            Vector3 local = other.bunnyRends[1].transform.localPosition;
            Assert.Equal(10f, local.x, 2);
            Assert.InRange(local.y, 4.422376f - 0.07f, 4.422376f + 0.07f);
            Remove(other);
        }

        [Fact]
        public void LoadingIsReadyOnlyWhenBothPlayersLoaded()
        {
            Reset();
            var local = MakePlayer<NetworkingPlayer>("local");
            var other = MakePlayer<NetworkingPlayer>("other");

            // Nobody to wait for without an opponent.
            Assert.True(NetworkingPlayer.BothPlayersLoadingReady());
            NetworkingPlayer.localPlayer = local;
            NetworkingPlayer.otherPlayer = other;
            Assert.True(NetworkingPlayer.BothPlayersLoadingReady());

            NetworkingPlayer.OnSceneLoadStarted();
            Assert.False(local.loadingReady);
            Assert.False(other.loadingReady);
            Assert.False(NetworkingPlayer.BothPlayersLoadingReady());
            local.loadingReady = true;
            Assert.False(NetworkingPlayer.BothPlayersLoadingReady());
            other.loadingReady = true;
            Assert.True(NetworkingPlayer.BothPlayersLoadingReady());
            Remove(local, other);
        }

        [Fact]
        public void AResultOnTheOtherPlayerScoresTheOppositeHere()
        {
            Reset();
            var other = MakePlayer<NetworkingPlayer>("other");
            NetworkingPlayer.otherPlayer = other;

            // The other player lost (as when they disconnect): the point is ours.
            other.ExecuteGameOver(true, "The enemy disconnected", PlayerScript.GameEndReason.Surrender, 3);
            Assert.Equal(1, NetworkingUI.thisPlayerScore);
            Assert.Equal(0, NetworkingUI.otherPlayerScore);
            Assert.Equal(0, NetworkingUI.thisPlayerPreviousScore);
            Assert.Equal(3, NetworkingRoundSystem.bestOf);
            Assert.True(PlayerScript.EndGameInformation.won);
            Assert.Equal("The enemy disconnected", PlayerScript.reasonOfEnd);

            // The other player won the next round.
            other.ExecuteGameOver(false, "You Won", PlayerScript.GameEndReason.KilledAllBunnies, 3);
            Assert.Equal(1, NetworkingUI.thisPlayerScore);
            Assert.Equal(1, NetworkingUI.otherPlayerScore);
            Assert.Equal(1, NetworkingUI.thisPlayerPreviousScore);
            Assert.Equal(0, NetworkingUI.otherPlayerPreviousScore);
            Assert.False(PlayerScript.EndGameInformation.won);
            NetworkingRoundSystem.bestOf = 2;
            Remove(other);
        }

        [Fact]
        public void EndScreenDecisionArrivesThroughItsRpc()
        {
            Reset();
            new NetworkClient(new NetworkConnection());
            var other = MakePlayer<NetworkingUI>("otherUI");
            Assert.Equal(EndScreenDecision.dontMakeDecisionYet, other.currentEndscreenDecision);

            var writer = new NetworkWriter();
            writer.WritePackedUInt32((uint)EndScreenDecision.rematch);
            Assert.True(other.InvokeRPC(Hash(typeof(NetworkingUI), "kRpcRpcMakeEndScreenDecision"), new NetworkReader(writer)));
            Assert.Equal(EndScreenDecision.rematch, other.currentEndscreenDecision);

            // A command hash is not an RPC of this class.
            Assert.False(other.InvokeRPC(Hash(typeof(NetworkingUI), "kCmdCmdSetlevel"), new NetworkReader(writer)));
            Remove(other);
        }

        [Fact]
        public void NameCommandFromAReaderSetsDirtySyncVarsThatSerialize()
        {
            Reset();
            NetworkServer.dontListen = true;
            Assert.True(NetworkServer.Listen(0));
            var onServer = MakePlayer<NetworkingPlayer>("server copy");

            var writer = new NetworkWriter();
            writer.Write("Bob");
            writer.WritePackedUInt32(4);
            writer.Write(true);
            Assert.True(onServer.InvokeCommand(Hash(typeof(NetworkingPlayer), "kCmdCmdSetNameAndPortrait"), new NetworkReader(writer)));
            Assert.Equal("Bob", onServer.playerName);
            Assert.Equal(4, onServer.portraitIndex);
            Assert.True(onServer.isNoob);

            // Only the changed vars go out, and a client copy reads them back.
            var update = new NetworkWriter();
            Assert.True(onServer.OnSerialize(update, false));
            var onClient = MakePlayer<NetworkingPlayer>("client copy");
            onClient.OnDeserialize(new NetworkReader(update), false);
            Assert.Equal("Bob", onClient.playerName);
            Assert.Equal(4, onClient.portraitIndex);
            Assert.True(onClient.isNoob);
            Assert.False(onClient.readyStatus);

            var initial = new NetworkWriter();
            onServer.OnSerialize(initial, true);
            var late = MakePlayer<NetworkingPlayer>("late copy");
            late.OnDeserialize(new NetworkReader(initial), true);
            Assert.Equal("Bob", late.playerName);
            Assert.True(late.loadingReady);
            Remove(onServer, onClient, late);
            NetworkServer.Shutdown();
        }

        [Fact]
        public void TheHostsOwnChangesAreMarkedForSending()
        {
            Reset();
            var prefab = new GameObject("NetworkPlayer");
            prefab.AddComponent<NetworkIdentity>().localPlayerAuthority = true;
            prefab.AddComponent<NetworkingPlayer>();
            prefab.AddComponent<NetworkingUI>();
            prefab.SetActive(false);

            NetworkServer.dontListen = true;
            Assert.True(NetworkServer.Listen(0));
            NetworkServer.RegisterHandler(MsgType.AddPlayer, m =>
            {
                var player = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
                player.SetActive(true);
                NetworkServer.AddPlayerForConnection(m.conn, player, 0);
            });
            ClientScene.RegisterPrefab(prefab);
            var local = ClientScene.ConnectLocalServer();
            local.RegisterHandler(MsgType.Connect, m => { ClientScene.Ready(m.conn); ClientScene.AddPlayer(0); });

            Assert.True(Until(() => NetworkingPlayer.localPlayer != null));
            var host = NetworkingPlayer.localPlayer;
            Assert.True(host.isServer);
            Assert.Same(host, NetworkingPlayer.serverPlayer);
            Assert.Same(NetworkingUI.localPlayer, NetworkingUI.serverPlayer);

            // Nothing is dirty until the host changes something; then the change would be sent.
            host.OnSerialize(new NetworkWriter(), false);
            host.ClearAllDirtyBits();
            host.readyStatus = true;
            Assert.True(host.readyStatus);
            Assert.True(host.OnSerialize(new NetworkWriter(), false));

            host.ClearAllDirtyBits();
            NetworkingPlayer.OnSceneLoadStarted();
            Assert.False(host.loadingReady);
            host.CallCmdSetLoadingReady(true);
            Assert.True(host.loadingReady);
            Assert.True(host.OnSerialize(new NetworkWriter(), false));

            NetworkServer.Shutdown();
            Remove(host);
        }

        [Fact]
        public void ReadyAndNameGoFromClientToServerAndBack()
        {
            Reset();
            var prefab = new GameObject("NetworkPlayer");
            prefab.AddComponent<NetworkIdentity>().localPlayerAuthority = true;
            prefab.AddComponent<NetworkingPlayer>();
            prefab.AddComponent<NetworkingUI>();
            prefab.AddComponent<NetworkingBGControl>();
            prefab.SetActive(false);

            Assert.True(NetworkServer.Listen(0));
            NetworkServer.RegisterHandler(MsgType.AddPlayer, m =>
            {
                var player = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
                player.SetActive(true);
                NetworkServer.AddPlayerForConnection(m.conn, player, 0);
            });
            var client = new NetworkClient();
            ClientScene.RegisterPrefab(prefab);
            client.RegisterHandler(MsgType.Connect, m => { ClientScene.Ready(m.conn); ClientScene.AddPlayer(0); });
            client.Connect("127.0.0.1", NetworkServer.listenPort);

            Assert.True(Until(() => ClientScene.localPlayers.Count > 0 && ClientScene.localPlayers[0].gameObject != null));
            var onClient = ClientScene.localPlayers[0].gameObject.GetComponent<NetworkingPlayer>();
            var onServer = NetworkServer.FindLocalObject(onClient.netId).GetComponent<NetworkingPlayer>();
            Assert.True(onClient.isLocalPlayer);
            Assert.Same(onClient, NetworkingPlayer.localPlayer);
            Assert.Same(onClient.GetComponent<NetworkingUI>(), NetworkingUI.localPlayer);
            Assert.Same(onClient.GetComponent<NetworkingBGControl>(), NetworkingBGControl.localPlayer);

            onClient.readyStatus = true;
            Assert.True(onClient.readyStatus);
            Assert.True(Until(() => onServer.readyStatus));

            NetworkingMenu.playerName = "Alice";
            onClient.RequestSetNameAndPortrait();
            Assert.True(Until(() => onServer.playerName == "Alice" && onClient.playerName == "Alice"));

            // A change on the server comes back to the client.
            onClient.readyStatus = false;
            Assert.True(Until(() => !onServer.readyStatus));
            Assert.False(onClient.readyStatus);

            NetworkingMenu.playerName = null;
            client.Disconnect();
            NetworkServer.Shutdown();
            Remove(onClient, onServer);
        }
    }
}
