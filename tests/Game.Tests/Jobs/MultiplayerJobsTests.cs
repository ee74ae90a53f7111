using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests.Jobs
{
    // Two-player matches: this process runs the game from the LoginScreen scene, a second program (the host built
    // next to the tests) runs from a script on its standard input; both use a matchmaker run here on a free port.
    // Frames run in real time in these scenes. This side waits for what it expects (with a generous limit) instead
    // of fixed times; the other program's steps are timed by its own clock with wide margins (its ready comes some
    // 8 s after its roll lands; on the final screen it keeps clicking rematch), so a slow machine makes a test
    // longer rather than failing it.
    public class MultiplayerJobsTests : IDisposable
    {
        readonly MatchMaker.MatchMakerServer matchMaker;
        Process other;
        readonly StringBuilder otherOutput = new StringBuilder();

        readonly ITestOutputHelper log;

        public MultiplayerJobsTests(ITestOutputHelper log)
        {
            this.log = log;
            matchMaker = new MatchMaker.MatchMakerServer(0);
            matchMaker.Start();
            Host.Multiplayer.SetMatchMaker("127.0.0.1:" + matchMaker.Port);
            NetworkingPlayer.localPlayer = NetworkingPlayer.otherPlayer = NetworkingPlayer.serverPlayer = NetworkingPlayer.clientPlayer = null;
            NetworkingUI.localPlayer = NetworkingUI.otherPlayer = NetworkingUI.serverPlayer = null;
            NetworkingUI.ResetScores();
            // A new program has not read its count of games played (an earlier test's matches raised it past a beginner's).
            GameSave.multiplayerGamesPlayed = -1;
            MultiplayerManager.instance = null;
            NetworkingMenu.customMatchMode = NetworkingMenu.customMatchJoiner = false;
            NetworkingMenu.reasonForDisconnect = string.Empty;
            NetworkingMenu.customMatchLobbyName = null;
            // An absolute time: an earlier test's clock may have set it past where this test's clock starts.
            TransitionsManager.transitioningTill = 0;
            // What the copy of the field behind ours reads; an engine reset destroys without OnDestroy, so earlier
            // tests' elevators would still be listed (the static lists of objects are emptied by GameRun.Start).
            ElevatorPlatform.NetworkElevator.orderedInstances = NetworkingBGControl.networkElevators = null;
        }

        public void Dispose()
        {
            if (other != null && !other.HasExited)
                other.Kill(true);
            // An engine reset sends no OnDestroy: a find-local broadcast would go on.
            if (MultiplayerDiscovery.instance && MultiplayerDiscovery.instance.running)
                MultiplayerDiscovery.instance.StopBroadcast();
            UnityEngine.Engine.Reset();
            matchMaker.Stop();
        }

        // The second program, fed script (times from its own start).
        void StartOther(string script)
        {
            string hostDll = typeof(Host.Program).Assembly.Location;
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            };
            foreach (string arg in new[] { hostDll, "--scene", "LoginScreen", "--prefs", Path.GetTempFileName(), "--matchmaker", "127.0.0.1:" + matchMaker.Port })
                info.ArgumentList.Add(arg);
            other = Process.Start(info);
            other.OutputDataReceived += (s, e) => { lock (otherOutput) otherOutput.AppendLine(e.Data); };
            other.ErrorDataReceived += (s, e) => { lock (otherOutput) otherOutput.AppendLine(e.Data); };
            other.BeginOutputReadLine();
            other.BeginErrorReadLine();
            other.StandardInput.Write(script);
            other.StandardInput.Close();
        }

        string OtherOutput() { lock (otherOutput) return otherOutput.ToString(); }

        // Frames (in real time) until done holds or the limit passes; what done says at the end.
        bool RunUntil(Func<bool> done, float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (!done() && Time.unscaledTime < end)
                UnityEngine.Engine.RunFrames(10);
            log.WriteLine("at " + Time.unscaledTime.ToString("0.0") + " s: " + done());
            return done();
        }

        bool OtherPrinted(string text, float seconds) { return RunUntil(() => OtherOutput().Contains(text), seconds); }

        // The other program dumps every 2 s from 6 s on, until it quits at 150 s (or is stopped); with clicks, it
        // also clicks there every second from 20 s on.
        static string Dumps(string clicks = null)
        {
            StringBuilder lines = new StringBuilder();
            for (int t = 6; t < 150; t += 2)
            {
                lines.Append(t).Append(" dump\n");
                if (clicks != null && t >= 20)
                    lines.Append(t + 0.5f).Append(" click ").Append(clicks).Append('\n').Append(t + 1.5f).Append(" click ").Append(clicks).Append('\n');
            }
            return lines.Append("150 quit\n").ToString();
        }

        // First time here: the guide is closed, a name typed.
        const string closeGuideAndName = "1.2 click -34 -4\n1.5 enter NameField {0}\n";

        [Fact]
        public void J29_CustomMatchJoinedByItsCodeAfterAWrongCode()
        {
            GameRun.Start("LoginScreen");
            // Next portrait, custom match, host one.
            GameRun.Script(string.Format(closeGuideAndName, "alice") + "2 click -2 1\n2.5 click 3 -3\n3.5 click 37 1");
            Assert.True(RunUntil(() => NetworkServer.active && (NetworkingMenu.customMatchLobbyName ?? "").Length == 4, 15));
            string code = NetworkingMenu.customMatchLobbyName;
            RunUntil(() => GameObject.Find("Player2Name").GetComponent<UnityEngine.UI.Text>().text == "Code: " + code, 5);
            Assert.Equal("Code: " + code, GameObject.Find("Player2Name").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(NetworkingMenu.portraitIndex, PlayerPrefs.GetInt(GameSave.prefsMultiplayerPlayerPortrait));

            // A wrong code first, then the right one.
            StartOther(string.Format(closeGuideAndName, "bob") + "2.5 click 3 -3\n3.5 click 43 1\n4.5 enter CustomLobbyField 99999\n5 click 43 -2\n"
                + "6.5 dump\n8 enter CustomLobbyField " + code + "\n8.5 click 43 -2\n60 quit\n");
            Assert.True(RunUntil(() => OtherNamed("bob"), 40), OtherOutput());
            Assert.Contains("text=\"Code not found :(\"", OtherOutput());
        }

        // Connected: the other player's name has come, and the level selection shows it.
        static bool OtherNamed(string name)
        {
            return NetworkingPlayer.otherPlayer && NetworkingPlayer.otherPlayer.playerName == name
                && GameObject.Find("Player2Name").GetComponent<UnityEngine.UI.Text>().text == name;
        }

        // "Find local": this program hears nobody and hosts, broadcasting on this machine; the other's "Find local"
        // hears it and joins.
        [Fact]
        public void J29_FindLocalConnectsTwoProgramsOnThisMachine()
        {
            GameRun.Start("LoginScreen");
            GameRun.Script(string.Format(closeGuideAndName, "alice") + "2 click 0 -3");
            Assert.True(RunUntil(() => NetworkServer.active, 15));
            StartOther(string.Format(closeGuideAndName, "bob") + "3 click 0 -3\n60 quit\n");
            Assert.True(RunUntil(() => OtherNamed("bob"), 30), OtherOutput());
        }

        // The first-time guide, paged to its last page: its page buttons and back button are still in view; the back
        // button closes it and marks it read, and the next start with the same prefs does not show it.
        [Fact]
        public void J29_GuideClosedAfterPagingIsNotShownAgain()
        {
            GameSave.multiplayerTutorialAlreadyPassed = false;
            string prefs = GameRun.Start("LoginScreen");
            Assert.True(SlidingMultiplayerGuide.guideEnabled);
            GameRun.Script("0.5 click -40 3.5\n1 click -36 3.5\n2.5 click -34 -4");
            Assert.Equal(-40, GameObject.Find("SlidingMultiplayerGuide").transform.localPosition.x, 0);
            Assert.False(SlidingMultiplayerGuide.guideEnabled);

            GameSave.multiplayerTutorialAlreadyPassed = false;
            GameRun.Start("LoginScreen", prefs);
            Assert.False(SlidingMultiplayerGuide.guideEnabled);
        }

        // Random match: this program finds nothing and hosts, the other finds it and joins; the host's roll picks
        // the level (a ready before the roll ends is undone by it); both ready, the final countdown runs and both
        // load the level; play starts when both have loaded.
        void PlayRandomMatch(string otherClicks = null)
        {
            GameRun.Start("LoginScreen");
            GameRun.Script(string.Format(closeGuideAndName, "alice") + "2 click 3 1");
            Assert.True(RunUntil(() => NetworkServer.active, 15));
            StartOther(string.Format(closeGuideAndName, "bob") + "3 click 3 1\n12 click 80 -2\n" + Dumps(otherClicks));
            ReadyAfterTheRollAndPlay();
        }

        // Both in the level selection: ready once the roll has landed; the other gets ready too, both load the level
        // and play starts.
        void ReadyAfterTheRollAndPlay()
        {
            Assert.True(RunUntil(RollLanded, 40), OtherOutput());
            GameRun.Script("0.2 click 80 -2");
            Assert.True(RunUntil(() => NetworkingPlayer.localPlayer.readyStatus && NetworkingPlayer.otherPlayer.readyStatus, 20), OtherOutput());
            Assert.True(RunUntil(PlayStarted, 40), OtherOutput());
        }

        // Both in the level selection, the roll landed.
        static bool RollLanded()
        {
            return NetworkingPlayer.otherPlayer && LevelRoll.instance && LevelRoll.instance.timeAlongRoll >= 1
                && Mathf.Abs(CameraScript.instance.transform.position.x - Host.Multiplayer.levelSelectionX) < 0.01f;
        }

        // What this side shows, for a failure's message.
        static string State()
        {
            return "here: scene " + SceneManager.GetActiveScene().name + ", OnLoadFinished " + (bool)UnityEngine.Object.FindObjectOfType<OnLoadFinished>()
                + ", PreGameScreen " + (bool)UnityEngine.Object.FindObjectOfType<PreGameScreen>() + ", loaded " + NetworkingPlayer.BothPlayersLoadingReady()
                + ", gates " + NetworkLoadingScreen.StartPreGameScreenAllowed() + ", other " + (bool)NetworkingPlayer.otherPlayer + "\n";
        }

        // In a two-player level, the load gate has fired and the pre-game screen is gone.
        static bool PlayStarted()
        {
            return Host.Multiplayer.levels.Contains(SceneManager.GetActiveScene().name)
                && !UnityEngine.Object.FindObjectOfType<OnLoadFinished>() && !UnityEngine.Object.FindObjectOfType<PreGameScreen>();
        }

        [Fact]
        public void J30_ReadyAndCountdownStartTheSameLevelOnBoth()
        {
            PlayRandomMatch();
            string level = SceneManager.GetActiveScene().name;
            // Play started: both loaded, the gates opened and the pre-game screen let go.
            Assert.Equal(1f, Time.timeScale);
            Assert.True(PlayerScript.inGame);
            Assert.True(NetworkingPlayer.otherPlayer.loadingReady);
            Assert.True(OtherPrinted("scene " + level, 10), OtherOutput());
            // The other's field behind ours, holding its bunnies.
            Assert.True(RunUntil(() => BGPlayerVisualizer.newGround && NetworkingPlayer.otherPlayer.bunnyRends[0].transform.parent == BGPlayerVisualizer.newGround.transform, 5));
            Assert.Contains("LevelName (80, 3.5) text=\"" + level + "\"", OtherOutput());
        }

        static string Label(string name) { return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text; }

        // The names, the level's badges, the other's field and the power-up's drop zone: the name typed shows under our
        // portrait; in the level selection the chosen level's badge shows, its explanation fading in while the mouse
        // is over it; in the level both names show at the top, and the copy of the other's field behind ours holds
        // its signpost without the arrow, in the level's tints once a beginner's flashing is over. The portal
        // power-up held by its key shows the drop zone, at half its sprites' alpha with the mouse below its edge.
        [Fact]
        public void J30_NamesBadgesTheOthersFieldAndTheDropZone()
        {
            GameRun.Start("LoginScreen");
            GameRun.Script(string.Format(closeGuideAndName, "alice") + "2 click 3 1");
            Assert.Equal("alice", Label("MyName"));
            Assert.True(RunUntil(() => NetworkServer.active, 15));
            StartOther(string.Format(closeGuideAndName, "bob") + "3 click 3 1\n12 click 80 -2\n" + Dumps());
            Assert.True(RunUntil(RollLanded, 40), OtherOutput());
            MessageOnMouseOver[] badges = LevelBadgeManager.instance.useableMouseOvers;
            Assert.Equal(new[] { true, false, false }, badges.Select(b => b.gameObject.activeSelf));
            Assert.Equal(LevelBadgeManager.badgeExplenations[LevelBadgeManager.LevelBadges.BunnyPopulationBadge], badges[0].text.text);
            CanvasGroup bubble = badges[0].GetComponentInChildren<CanvasGroup>();
            Assert.Equal(0f, bubble.alpha);
            GameRun.Script("0.1 click " + badges[0].transform.position.x + " " + badges[0].transform.position.y + "\n0.5 quit");
            Assert.Equal(1f, bubble.alpha);

            ReadyAfterTheRollAndPlay();
            Assert.Equal("alice", Label("ThisPlayerName"));
            Assert.Equal("bob", Label("OtherPlayerName"));
            Assert.True(RunUntil(() => BGPlayerVisualizer.instance && BGPlayerVisualizer.instance.GetComponent<BGPlayerFlasher>() is BGPlayerFlasher f && !f.enabled, 30));
            Transform sign = BGPlayerVisualizer.newGround.transform.Find("Signpost(Clone)");
            Assert.Equal(0, sign.childCount);
            Assert.Equal(1, GameObject.Find("Signpost").transform.childCount);
            Assert.Equal(Host.Multiplayer.bgLayerColor, sign.GetComponent<SpriteRenderer>().color);
            Assert.Equal(Host.Multiplayer.bgBunniesColor, NetworkingPlayer.otherPlayer.bunnyRends[0].color);

            GameRun.Script("0.1 click -8 4\n0.2 down Alpha1\n0.4 quit");
            NetworkingPowerUpTrash trash = NetworkingPowerUpTrash.instance;
            Assert.True(trash.gameObject.activeSelf);
            Assert.Equal(new[] { 0.6f, 1f }, trash.spriteRends.Select(r => r.color.a));
            GameRun.Script("0.1 click -8 -8\n0.3 quit");
            Assert.Equal(new[] { 0.3f, 0.5f }, trash.spriteRends.Select(r => r.color.a));
            GameRun.Script("0.1 up Alpha1\n0.3 quit");
            Assert.False(trash.gameObject.activeSelf);
        }

        // Where the winner's rematch button of the final screen is (before the camera of the level at (0, 1)).
        const string winnerRematch = "0 -1";

        [Fact]
        public void J31_PortalRoundsCrownsRematchAndDisconnect()
        {
            // The other program will agree to a rematch as soon as its final screen shows.
            PlayRandomMatch(winnerRematch);
            // One of our bunnies passes the portal: it drops in on the other field.
            Game.AI.Health bunny = BunnyManager.SpawnNew(new Vector2(Host.Multiplayer.portalX, -3));
            UnityEngine.Engine.RunFrames(3);
            bunny.rigidBod.position = new Vector2(Host.Multiplayer.portalX + 6, -3);
            bunny.transform.position = bunny.rigidBod.position;
            UnityEngine.Engine.RunFrames(3);
            Assert.False(bunny.gameObject.activeSelf);
            Assert.True(OtherPrinted("portalHueManager", 10), OtherOutput());

            // Surrender: the round goes to the other player, on both sides; the round screen shows its crown.
            GameRun.Script("0.2 key Escape\n0.5 press SurrenderButton");
            Assert.True(RunUntil(() => NetworkingUI.otherPlayerScore == 1 && NetworkingRoundSystem.instance && NetworkingRoundSystem.instance.isActiveAndEnabled, 15));
            Assert.Equal(0, NetworkingUI.thisPlayerScore);
            Assert.True(OtherPrinted("RoundsEndScreen", 10), OtherOutput());

            // After the round screen's countdown the server starts the next round, on both.
            Portal firstRound = UnityEngine.Object.FindObjectOfType<Portal>();
            Assert.True(RunUntil(() => !firstRound && PlayStarted(), 40), OtherOutput());

            // The second round goes the same way: the other has its two crowns, and the final screen offers the
            // choices. Both ask for a rematch: a new match of the same level starts on both, the crowns cleared.
            GameRun.Script("0.2 key Escape\n0.5 press SurrenderButton");
            Assert.True(RunUntil(() => GameObject.Find("LoserRematchButton"), 15));
            Assert.Equal(2, NetworkingUI.otherPlayerScore);
            Vector3 rematch = GameObject.Find("LoserRematchButton").transform.position;
            Portal secondRound = UnityEngine.Object.FindObjectOfType<Portal>();
            GameRun.Script("0.5 click " + rematch.x + " " + rematch.y);
            Assert.True(RunUntil(() => !secondRound && PlayStarted(), 40), State() + OtherOutput());
            Assert.Equal(0, NetworkingUI.otherPlayerScore);
            Assert.True(OtherPrinted("Rematch", 1), OtherOutput());

            // The other program goes away: the round counted as ours, the match ends here.
            other.Kill(true);
            EndsWithTheOtherLeaving();
            Assert.Equal(1, NetworkingUI.thisPlayerScore);
            Assert.False(NetworkServer.connections.Any(c => c != null && c.connectionId != 0));
        }

        // The host quits mid-round (this program joined its match): the match ends here as when it is killed.
        [Fact]
        public void J31_HostQuittingMidRoundEndsTheMatchForTheJoiner()
        {
            bool hosting = false;
            matchMaker.Log = request => hosting |= request.StartsWith("create");
            GameRun.Start("LoginScreen");
            StartOther(string.Format(closeGuideAndName, "alice") + "2 click 3 1\n16 click 80 -2\n45 quit\n");
            Assert.True(RunUntil(() => hosting, 15), OtherOutput());
            GameRun.Script(string.Format(closeGuideAndName, "bob") + "2 click 3 1");
            ReadyAfterTheRollAndPlay();
            // The host's program quits by its own clock, which started later than ours (later still on a slow machine).
            Assert.True(RunUntil(() => other.HasExited, 60), OtherOutput());
            EndsWithTheOtherLeaving();
        }

        // The other has gone mid-round: the game is over for us ("The enemy disconnected"), and the final screen shows
        // the other leaving ("Got to go :(") with only leaving left; our leave button takes us back to the lobby.
        void EndsWithTheOtherLeaving()
        {
            Assert.True(RunUntil(() => FinalMultiplayerScreenManager.enemyDisconnected, 30), State() + OtherOutput());
            Assert.Equal("The enemy disconnected", PlayerScript.reasonOfEnd);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "Got to go :(");
            Assert.False(FinalMultiplayerScreenManager.instance.winnerRematch.intractable);
            Vector3 leave = FinalMultiplayerScreenManager.instance.winnerLeaveMatch.transform.position;
            GameRun.Script("0.5 click " + leave.x + " " + leave.y);
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "LoginScreen", 10));
        }

        // The level's spring, ship, windmill and elevator, mirrored: the copy of the other player's field behind ours
        // holds a copy of its spring, whose arm snaps open when the other's spring fires (here, on a bunny sent through
        // to it), and only then, and of its small windmill, whose king is flung off when the other's is eaten up (by
        // bunnies sent through to it); the copies of our ship and elevator on the other's screen go where ours are sent.
        // The windmills' copies come without their health bars, and nothing throws meanwhile.
        [Fact]
        public void J31_SpringShipWindmillAndElevatorMirroredOnTheOthersScreen()
        {
            StringBuilder exceptions = new StringBuilder();
            Action<LogType, string> log = (type, message) => { if (type == LogType.Exception) exceptions.AppendLine(message); };
            UnityEngine.Engine.LogReceived += log;
            PlayRandomMatch();
            // Our windmills, ordered by x: the small one first. Its copy's king here sits still until bunnies of ours,
            // sent to the other field above its small windmill, have eaten that up.
            Assert.Equal(new[] { "SmallWindmill", "Windmill" }, EatableObjectives.orderedInstances.Select(w => w.name));
            Assert.True(RunUntil(() => BGPlayerVisualizer.bgKingShakes != null && BGPlayerVisualizer.bgKingShakes.Length == 2, 10));
            KingShake king = BGPlayerVisualizer.bgKingShakes[0];
            Assert.True(king.rigidBod.isKinematic);
            for (int i = 0; i < 8; i++)
                NetworkingPlayer.SpawnBunnyForOtherPlayer(new Vector2(Host.Multiplayer.smallWindmillX - 1.5f + 0.4f * i, 0), Vector2.zero);
            Assert.True(RunUntil(() => !king.rigidBod.isKinematic, 15), OtherOutput());
            Assert.True(BGPlayerVisualizer.bgKingShakes[1].rigidBod.isKinematic);
            UnityEngine.Engine.LogReceived -= log;
            Assert.Equal("", exceptions.ToString());
            Assert.Empty(BGPlayerVisualizer.newGround.GetComponentsInChildren<Game.AI.UnitHealthDisplayer>());

            ManualSpring ours = Assert.Single(ManualSpring.orderedInstances);
            Assert.True(RunUntil(() => ours.networkingManualSpring, 10));
            NetworkingManualSpring copy = ours.networkingManualSpring;
            Assert.True(copy.transform.IsChildOf(BGPlayerVisualizer.newGround.transform));
            Func<NetworkingManualSpring, float> opened = s => Mathf.Abs(Mathf.DeltaAngle(s.arm.eulerAngles.z, s.closedRotation));
            Assert.True(RunUntil(() => opened(copy) < 1 && Mathf.Abs(Mathf.DeltaAngle(ours.arm.eulerAngles.z, ours.closedRotation)) < 1, 10));

            // Our own spring firing leaves the copy of theirs closed.
            BunnyManager.SpawnNew(new Vector2(Host.Multiplayer.springX, Host.Multiplayer.springY + 1));
            Assert.True(RunUntil(() => Mathf.Abs(Mathf.DeltaAngle(ours.arm.eulerAngles.z, ours.closedRotation)) > 20, 5));
            Assert.True(opened(copy) < 1);

            // A bunny of ours goes to the other field above its spring: it falls into it, the spring fires there,
            // and the copy here opens.
            NetworkingPlayer.SpawnBunnyForOtherPlayer(new Vector2(Host.Multiplayer.springX, 0), Vector2.zero);
            Assert.True(RunUntil(() => opened(copy) > 20, 5), OtherOutput());

            // Our ship, docked at the right shore, paid at its button: it sails left, and the copy on the other's
            // screen (seen in its dumps: the boat right of the copy's middle, then left of it) too.
            Assert.True(RunUntil(() => BoatRightOfMiddleThere() > 0, 5), OtherOutput());
            GameRun.Script("0.2 click " + Host.Multiplayer.shipX + " " + (Host.Level.groundY + 3));
            Assert.Equal(70, PlayerScript.currentGold);
            Assert.True(RunUntil(() => BoatRightOfMiddleThere() < 0, 10), OtherOutput());

            // Our elevator, up at its row: its electric button switched off, it goes down to the ground, and its copy
            // on the other's screen goes down from its row too; switched on again, both come back up.
            ElevatorPlatform elevator = Assert.Single(ElevatorPlatform.orderedInstances);
            Assert.True(RunUntil(() => ElevatorDropThere() < 0.1f, 5), OtherOutput());
            string button = Host.Multiplayer.elevatorButtonX + " " + (Host.Level.groundY + 3);
            GameRun.Script("0.2 click " + button);
            Assert.True(RunUntil(() => Mathf.Abs(elevator.transform.position.y - Host.Level.groundY) < 0.01f, 5));
            Assert.True(RunUntil(() => ElevatorDropThere() > 4, 10), OtherOutput());
            GameRun.Script("0.2 click " + button);
            Assert.True(RunUntil(() => ElevatorDropThere() < 0.1f, 10), OtherOutput());
            Assert.Equal(Host.Multiplayer.elevatorY, elevator.transform.position.y, 2);
        }

        // In the other program's last dump, how far its copy of our elevator is below the copy of its row (NaN before
        // any).
        float ElevatorDropThere()
        {
            var rows = System.Text.RegularExpressions.Regex.Matches(OtherOutput(), @"PlatformManager\(Clone\) \([-\d.]+, ([-\d.]+)\)\s+Elevator \([-\d.]+, ([-\d.]+)\)");
            if (rows.Count == 0)
                return float.NaN;
            var last = rows[rows.Count - 1].Groups;
            return float.Parse(last[1].Value, System.Globalization.CultureInfo.InvariantCulture)
                - float.Parse(last[2].Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        // In the other program's last dump, how far its copy of our ship's boat is right of the copy's middle (NaN
        // before any).
        float BoatRightOfMiddleThere()
        {
            string output = OtherOutput();
            var middles = System.Text.RegularExpressions.Regex.Matches(output, @"NetworkingShipPit\(Clone\) \(([-\d.]+),");
            var boats = System.Text.RegularExpressions.Regex.Matches(output, @" Boat \(([-\d.]+),");
            if (middles.Count == 0 || boats.Count == 0)
                return float.NaN;
            return float.Parse(boats[boats.Count - 1].Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)
                - float.Parse(middles[middles.Count - 1].Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        // The portal power-up (one program is enough): dragged from its button onto the field it places a portal
        // there for its price; held and dropped again at once, nothing happens until it has cooled down.
        [Fact]
        public void PortalPowerUpPlacesAPortalForGoldThenCoolsDown()
        {
            NetworkingMenu.beenToLoginScreen = false;
            GameRun.Start("Best Hilda");
            GameRun.Script("0.5 key Return");
            PlayerScript.currentGold = 120;
            float y = Host.Level.groundY + 1.5f;
            GameRun.Script("0.2 drag " + Host.Multiplayer.powerUpX + " " + y + " -8 0\n0.6 drag " + Host.Multiplayer.powerUpX + " " + y + " -12 0\n1 dump");
            Portal[] portals = UnityEngine.Object.FindObjectsOfType<Portal>();
            Assert.Equal(2, portals.Length);
            Assert.Contains(portals, p => p.transform.position.x == -8);
            Assert.Equal(70, PlayerScript.currentGold);
            Assert.Equal(0f, GameObject.Find("CoolDownBar").transform.localScale.y, 1);
            // A button set to tint its hue with the other field's colour tints it while the hue is hidden.
            NetworkingPowerUpButton button = UnityEngine.Object.FindObjectOfType<NetworkingPowerUpButton>();
            button.tintHueWithBGColor = true;
            NetworkingPowerUpButton.TryToTintHues(Color.red);
            Assert.Equal(Color.red, button.hueObject.GetComponentInChildren<SpriteRenderer>(true).color);
        }
    }
}
