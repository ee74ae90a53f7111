using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests.Jobs
{
    // J25-J28: the outside services. Each test runs the game's server stand-in in-process on a loopback address of
    // its own (the statistics and high-score ports free ones; the viewer's port is the one the game's code fixes).
    public class ServiceJobsTests : IDisposable
    {
        readonly ServiceServer server;
        readonly System.Collections.Concurrent.ConcurrentQueue<string> serverLog = new System.Collections.Concurrent.ConcurrentQueue<string>();
        readonly System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;

        public ServiceJobsTests()
        {
            System.Random random = new System.Random();
            string address;
            for (int attempt = 0; ; attempt++)
            {
                // (another run on this machine may hold the viewer port on one address: take another)
                address = "127." + random.Next(1, 255) + "." + random.Next(1, 255) + "." + random.Next(2, 255);
                server = new ServiceServer(address, 0, 50000, 0);
                server.Log = serverLog.Enqueue;
                try { server.Start(); break; }
                catch (System.Net.Sockets.SocketException) when (attempt < 5) { server.Stop(); }
            }
            Host.Program.ServerAddress = address;
            StatisticsManager.port = (ushort)server.StatsPort;
            HighScoreScript.serverURL = "http://" + address + ":" + server.ScoresPort;
            ResetServices();
        }

        public void Dispose()
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
            server.Stop();
            ResetServices();
            Host.Program.ServerAddress = "127.0.0.1";
            StatisticsManager.port = 4567;
            HighScoreScript.serverURL = "http://127.0.0.1:55505";
        }

        // The statics the services keep between runs of the program, as a fresh start has them.
        static void ResetServices()
        {
            StatisticsManager.intialised = false;
            StatisticsManager.instance = null;
            StatisticsManager.player_id = 0;
            GameRecording.intialised = false;
            GameRecording.instance = null;
            GamePlayback.playbackReady = false;
            GamePlayback.levelToLoadOnStart = null;
            SteamManager.steamIntialized = false;
            typeof(SteamManager).GetField("s_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            Steamworks.SteamUserStats.refused.Clear();
            // (not a service, but kept by the program across scenes: a fresh start makes its sounds again)
            Game.Audio.OtherSFX.audioPool = null;
            TransitionsManager.transitioningTill = 0;
            HighScoreScript.items = null;
            HighScoreScript.lastScoreRequest = null;
        }

        // Steps frames until the condition holds (the server answers on other threads), for at most a few real seconds.
        static bool Until(Func<bool> condition, double seconds = 5)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    return false;
                UnityEngine.Engine.Step();
                Thread.Sleep(2);
            }
            return true;
        }

        // From the start screen into the first level (Play), released from its pre-game screen.
        const string playFirstLevel = "0.5 click 0 1.5\n3 key Return\n";

        [Fact]
        public void J25_PlayerIdIsStoredAndCheckedAndLevelStatsReachTheServer()
        {
            string prefs = GameRun.Start("StartScreen");
            Assert.True(Until(() => PlayerPrefs.HasKey(StatisticsManager.prefsPlayerIdKey)));
            uint id = uint.Parse(PlayerPrefs.GetString(StatisticsManager.prefsPlayerIdKey));
            Assert.True(Until(() => server.People.Any(p => p.id == id && p.name == StatisticsManager.noName)));

            // Hold R: the level restarts while in game; then it is won.
            GameRun.Script(playFirstLevel + "4 down R\n5.5 up R\n8 key Return\n9 type winwinwin");
            Assert.True(Until(() => server.LevelStats.Length == 2), string.Join("\n", serverLog));
            // A restart ends the game first (LevelManager.Level.LoadLevel: EndGame(Restart)), so it reaches the server as a lost end.
            ServiceServer.LevelStat restart = server.LevelStats[0], end = server.LevelStats[1];
            Assert.True(!restart.won && restart.playerId == id && restart.levelName == LevelManager.levels[0].levelName);
            Assert.True(!end.restart && end.won && end.playerId == id && end.levelName == LevelManager.levels[0].levelName);
            UnityEngine.Engine.Shutdown();

            ResetServices();
            GameRun.Start("StartScreen", prefs);
            Assert.Equal(id, StatisticsManager.player_id);
            Assert.True(Until(() => serverLog.Contains("stats: person " + id + " exists")));
            Assert.Single(server.People);
        }

        // J32: the makers' ServerRequester in "Demo Builders", its new-id and id-check boxes ticked: both requests reach
        // the server (a second person beside the game's own, and a check).
        [Fact]
        public void J32_ServerRequesterBoxesReachTheServer()
        {
            GameRun.Start("Demo Builders");
            Assert.True(Until(() => server.People.Length >= 2 && serverLog.Any(l => l.StartsWith("stats: person ") && (l.EndsWith(" exists") || l.EndsWith(" unknown")))),
                string.Join("\n", serverLog));
        }

        [Fact]
        public void J26_PlayedLevelIsRecordedListedAndPlayedBack()
        {
            string prefs = GameRun.Start("StartScreen");
            string o = GameRun.Script(playFirstLevel + "4 down D\n6 up D\n8 type winwinwin");
            Assert.True(Until(() => server.Recordings.Length == 1), string.Join("\n", serverLog) + o);
            GameRecording.Recording recorded = GameRecording.instance.recording;
            // Played again (from the map this time): a second recording of the level.
            UnityEngine.Engine.Shutdown();
            ResetServices();
            GameRun.Start("StartScreen", prefs);
            o = GameRun.Script("0.5 click 0 1.5\n3 key Return\n3.5 key Return\n4.5 key Return\n5 down D\n7 up D\n9 type winwinwin");
            Assert.True(Until(() => server.Recordings.Length == 2), string.Join("\n", serverLog) + o);

            ResetServices();
            UnityEngine.Engine.IsEditor = true;
            try
            {
                GameRun.Start("RecordingViewerScene", prefs);
                Assert.True(Until(() => GameObject.Find("PersonButton(Clone)")));
                GameRun.Script("0.1 press PersonButton(Clone)");
                Assert.True(Until(() => GameObject.Find("LevelButton(Clone)")));
                Assert.Equal("2", GameObject.Find("LevelButton(Clone)").transform.Find("TimesPlayed").GetComponent<UnityEngine.UI.Text>().text);
                // The second play is picked by its row; a third, not there, is said and passed over.
                o = GameRun.Script("0.1 press LevelButton(Clone)\n0.5 press PlayButton(Clone) 3\n0.6 press PlayButton(Clone) 2");
                Assert.Contains("no active Button named PlayButton(Clone) number 3", o);
                Assert.True(Until(() => GamePlayback.playbackReady && GamePlayback.instance));
                Assert.Contains(serverLog, line => line.StartsWith("viewer: recording 1 of "));
                Assert.Equal(LevelManager.levels[0].levelName, LevelManager.currentLevel.levelName);
                GameRun.Script("0.5 key Return\n4 dump");
                // The replayed camera follows the recorded one (moved right with D).
                Assert.True(CameraScript.instance.transform.position.x > 1);
                Assert.True(GamePlayback.instance.currentTime > 2);
                // The replayed bunnies stand where recorded ones do: on the ground or hopping just above it.
                SpriteRenderer[] shown = GamePlayback.instance.bunnySprites.Where(b => b.enabled).ToArray();
                Assert.NotEmpty(shown);
                Assert.All(shown, b => Assert.InRange(b.transform.position.y, Host.Level.groundY, Host.Level.groundY + 4));
            }
            finally { UnityEngine.Engine.IsEditor = false; }
        }

        // J26: in the editor each level holds a GamePlayback (later copies remove themselves); U replays the recording
        // GameRecording holds: the level loads again and its camera follows the recorded one.
        [Fact]
        public void J26_KeyUInALevelReplaysTheRecording()
        {
            UnityEngine.Engine.IsEditor = true;
            try
            {
                GameRun.Start("StartScreen");
                GameRun.Script(playFirstLevel + "4 down D\n6 up D\n8 key U");
                Assert.True(Until(() => GamePlayback.playbackReady));
                Assert.Single(UnityEngine.Object.FindObjectsOfType<GamePlayback>());
                GameRun.Script("0.5 key Return\n4 dump");
                Assert.True(CameraScript.instance.transform.position.x > 1);
                Assert.True(GamePlayback.instance.currentTime > 2);
            }
            finally { UnityEngine.Engine.IsEditor = false; }
        }

        // On a system whose decimal separator is a comma: the server's dot decimals are read, and sent, as such.
        [Fact]
        public void J27_HighScoresAreListedInOrderAndTheSubmittedTimeAppears()
        {
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            Game.Difficulty.GameDifficulty.gameDifficulty = Game.Difficulty.DifficultyLevel.Story;
            GameRun.Start("StartScreen");
            Post("Slow", "90.5", 1);
            Post("Fast", "30.25", 1);
            Post("Other", "20", 2);
            // Settings: Story -> Medium; then the first level is won.
            GameRun.Script("0.2 click -6 -4\n0.3 press DifficultyRight\n" + playFirstLevel + "6 type winwinwin");
            Assert.True(PlayerScript.EndGameInformation.won);
            // The end screen holds the panel: Medium's list, the won time (a few seconds) placed before both.
            GameRun.Script("1 press HighScoresButton");
            Assert.True(Until(() => GameObject.Find("HighScoreName")));
            Assert.Equal(new[] { "1. ", "2. Fast", "3. Slow" }, Rows());
            Transform slow = GameObject.Find("HighScoreContents").transform.Cast<Transform>()
                .Single(r => r.Find("Name") && r.Find("Name").GetComponent<UnityEngine.UI.Text>().text == "Slow");
            Assert.Equal(LevelManager.XSecondsAndYMinutes(90.5f), slow.Find("Time").GetComponent<UnityEngine.UI.Text>().text);

            GameRun.Script("0.1 enter HighScoreName Me\n0.2 press SubmitScore");
            Assert.True(Until(() => server.ScoresOf(1).Length == 3));
            // Hard's list replaces the rows; Medium's again holds the submitted time, and no input row.
            GameRun.Script("0.1 press HighScoreRight");
            Assert.True(Until(() => Rows().SequenceEqual(new[] { "1. Other" })), string.Join(",", Rows()));
            GameRun.Script("0.1 press HighScoreLeft");
            Assert.True(Until(() => Rows().SequenceEqual(new[] { "1. Me", "2. Fast", "3. Slow" })), string.Join(",", Rows()));
        }

        [Fact]
        public void J28_AchievementOnLevelEndIsRefusedBySteamAndTheLevelGoesOn()
        {
            GameRun.Start("StartScreen");
            Assert.True(SteamManager.steamIntialized);
            GameRun.Script(playFirstLevel + "5 type winwinwin");
            Assert.Equal(new[] { "SetAchievement(tutorial)", "StoreStats()" }, Steamworks.SteamUserStats.refused);
            Assert.True(PlayerScript.instance && PlayerScript.EndGameInformation.won);
        }

        // A request the server can't take is answered "n ...": the game takes no id from such an answer.
        [Fact]
        public void AnNAnswerGivesNoId()
        {
            StatisticsManager.player_id = 0;
            new StatisticsManager.IdRequest().ProccessText("n bad length");
            Assert.Equal(0u, StatisticsManager.player_id);
        }

        // A stored id the server knows is answered "yes" and kept (J25); one it doesn't know is answered "no", and
        // the game asks for a new one and stores that.
        [Fact]
        public void AnUnknownStoredIdIsAnsweredNoAndReplaced()
        {
            string prefs = GameRun.Start("StartScreen");
            Assert.True(Until(() => PlayerPrefs.HasKey(StatisticsManager.prefsPlayerIdKey)));
            string first = PlayerPrefs.GetString(StatisticsManager.prefsPlayerIdKey);
            PlayerPrefs.SetString(StatisticsManager.prefsPlayerIdKey, "4242");
            UnityEngine.Engine.Shutdown();

            ResetServices();
            GameRun.Start("StartScreen", prefs);
            Assert.True(Until(() => serverLog.Contains("stats: person 4242 unknown") && server.People.Length == 2));
            Assert.True(Until(() => PlayerPrefs.GetString(StatisticsManager.prefsPlayerIdKey) is string id && id != first
                && server.People.Any(p => p.id.ToString() == id)));
        }

        void Post(string name, string time, int difficulty)
        {
            using (var client = new System.Net.Http.HttpClient())
            {
                var form = new System.Net.Http.FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string> {
                    { "Name", name }, { "Time", time }, { "Difficulty", difficulty.ToString() } });
                client.PostAsync(HighScoreScript.serverURL, form).Result.EnsureSuccessStatusCode();
            }
        }

        // The shown rows top to bottom, "rank name" (an input row's name is empty).
        static string[] Rows()
        {
            GameObject contents = GameObject.Find("HighScoreContents");
            return Enumerable.Range(0, contents.transform.childCount).Select(i => contents.transform.GetChild(i))
                .OrderByDescending(r => r.localPosition.y)
                .Select(r => r.Find("Rank").GetComponent<UnityEngine.UI.Text>().text + " " +
                    (r.Find("Name") ? r.Find("Name").GetComponent<UnityEngine.UI.Text>().text : "")).ToArray();
        }
    }
}
