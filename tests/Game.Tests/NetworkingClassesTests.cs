/*
 * Tests for the two-player networking classes. Each test first calls Reset, because engine,
 * server, client, transport and the players' static slots are shared between tests. It then builds
 * player objects with MakePlayer or a host prefab and drives them: one test invokes an RPC
 * directly, one calls the static loading checks, and one runs a local host loop through Until.
 * Each test finishes with Remove, which destroys the objects and clears the statics again.
 */
using System;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Game.Tests
{
    // The rules of the game's two-player classes the matches rest on: the other player's bunnies shown from its
    // orders (through the weaver-generated reader), the loading agreement, and the host's own changes marked for sending.
    public class NetworkingClassesTests
    {
        /// <summary>
        /// The order runs engine, server, clients and transport loop, then the static player and UI
        /// slots, so nothing from an earlier test leaks in.
        /// </summary>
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
            // Scores are static too, so they are reset along with the player references.
            NetworkingUI.ResetScores();
        }

        /// <summary>
        /// Reads a private static int by reflection; the test passes a generated RPC id field. If
        /// the field is absent, GetField returns null and GetValue throws a NullReferenceException.
        /// </summary>
        static int Hash(Type type, string field)
        {
            return (int)type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        /// <summary>
        /// The NetworkIdentity is added before T, so the behaviour is built on an object that
        /// already carries one. The caller holds only the behaviour and reaches its object through
        /// it.
        /// </summary>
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

        // Runs frames (and the network poll) until the condition holds or 5 real seconds pass.
        static bool Until(Func<bool> condition)
        {
            // A wall-clock limit, so a test waiting on the network fails after 5 seconds instead
            // of hanging. Each round steps a frame, polls the transport and then checks the
            // condition.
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
        public void GhostBunniesFollowTheOtherPlayersOrders()
        {
            Reset();
            // A client is created over a bare connection before the RPC is invoked.
            new NetworkClient(new NetworkConnection());
            var other = MakePlayer<NetworkingPlayer>("other");
            BGPlayerVisualizer.newGround = new GameObject("NewGround");
            BGPlayerVisualizer.levelBound = new Bound1D(-20, 20);
            BGPlayerVisualizer.anchorPoint = new Vector2(0, -4.422376f);
            // Three ghost renderers go under newGround, all enabled, so the RPC has to hide the
            // unused ones itself.
            other.bunnyRends = new SpriteRenderer[3];
            for (int i = 0; i < 3; i++)
            {
                other.bunnyRends[i] = new GameObject("ghost" + i).AddComponent<SpriteRenderer>();
                other.bunnyRends[i].transform.SetParent(BGPlayerVisualizer.newGround.transform, false);
                other.bunnyRends[i].enabled = true;
            }

            var writer = new NetworkWriter();
            // One order for bunny 1 at x = 10, inside the bound -20..20. The generated writer
            // serialises the array, and the RPC reads it back through the reader.
            Unity.GeneratedNetworkCode._WriteArrayMoveOrders_None(writer, new[] { NetworkingPlayer.ToMoveOrders(1, new Vector2(10, 0), BGPlayerVisualizer.levelBound) });
            Assert.True(other.InvokeRPC(Hash(typeof(NetworkingPlayer), "kRpcRpcMoveBunnies"), new NetworkReader(writer)));

            // Only index 1 was ordered, so bunnies 0 and 2 end up hidden.
            Assert.False(other.bunnyRends[0].enabled);
            Assert.True(other.bunnyRends[1].enabled);
            Assert.False(other.bunnyRends[2].enabled);
            Vector3 local = other.bunnyRends[1].transform.localPosition;
            // x comes back as 10 to two decimals. y lands near 4.422376, the negated anchor y,
            // within 0.07.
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

            // Starting a scene load clears both flags, and the check then waits until both players
            // are set.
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
        public void TheHostsOwnChangesAreMarkedForSending()
        {
            Reset();
            var prefab = new GameObject("NetworkPlayer");
            // The prefab is inactive so it acts only as a template; the AddPlayer handler
            // activates each clone.
            prefab.AddComponent<NetworkIdentity>().localPlayerAuthority = true;
            prefab.AddComponent<NetworkingPlayer>();
            prefab.AddComponent<NetworkingUI>();
            prefab.SetActive(false);

            // No socket is opened, so only the in-process local client can connect; port 0 is
            // passed.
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
            // On connect the client readies and requests player 0, which runs the server's
            // AddPlayer handler above.
            local.RegisterHandler(MsgType.Connect, m => { ClientScene.Ready(m.conn); ClientScene.AddPlayer(0); });

            Assert.True(Until(() => NetworkingPlayer.localPlayer != null));
            var host = NetworkingPlayer.localPlayer;
            Assert.True(host.isServer);
            Assert.Same(host, NetworkingPlayer.serverPlayer);
            Assert.Same(NetworkingUI.localPlayer, NetworkingUI.serverPlayer);

            // Nothing is dirty until the host changes something; then the change would be sent.
            host.OnSerialize(new NetworkWriter(), false);
            // Bits are cleared after an initial serialize, so the next OnSerialize reports only
            // the change that follows.
            host.ClearAllDirtyBits();
            host.readyStatus = true;
            Assert.True(host.readyStatus);
            Assert.True(host.OnSerialize(new NetworkWriter(), false));

            host.ClearAllDirtyBits();
            NetworkingPlayer.OnSceneLoadStarted();
            Assert.False(host.loadingReady);
            // The command is called on the host itself, which sets loadingReady and marks it dirty
            // for sending.
            host.CallCmdSetLoadingReady(true);
            Assert.True(host.loadingReady);
            Assert.True(host.OnSerialize(new NetworkWriter(), false));

            // The server is shut down before the host object is destroyed.
            NetworkServer.Shutdown();
            Remove(host);
        }
    }
}
