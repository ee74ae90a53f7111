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

        public ServiceJobsTests()
        {
            System.Random random = new System.Random();
            string address = "127." + random.Next(1, 255) + "." + random.Next(1, 255) + "." + random.Next(2, 255);
            server = new ServiceServer(address, 0, 50000, 0);
            server.Log = serverLog.Enqueue;
            server.Start();
            Host.Program.ServerAddress = address;
            StatisticsManager.port = (ushort)server.StatsPort;
            HighScoreScript.serverURL = "http://" + address + ":" + server.ScoresPort;
            ResetServices();
        }

        public void Dispose()
        {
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
            SteamManager.steamIntialized = false;
            typeof(SteamManager).GetField("s_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            Steamworks.SteamUserStats.refused.Clear();
            // (not a service, but kept by the program across scenes: a fresh start makes its sounds again)
            Game.Audio.OtherSFX.audioPool = null;
            TransitionsManager.transitioningTill = 0;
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

        [Fact]
        public void J26_PlayedLevelIsRecordedListedAndPlayedBack()
        {
            string prefs = GameRun.Start("StartScreen");
            string o = GameRun.Script(playFirstLevel + "4 down D\n6 up D\n8 type winwinwin");
            Assert.True(Until(() => server.Recordings.Length == 1), string.Join("\n", serverLog) + o);
            GameRecording.Recording recorded = GameRecording.instance.recording;

            ResetServices();
            UnityEngine.Engine.IsEditor = true;
            try
            {
                GameRun.Start("RecordingViewerScene", prefs);
                Assert.True(Until(() => GameObject.Find("PersonButton(Clone)")));
                GameRun.Script("0.1 press PersonButton(Clone)");
                Assert.True(Until(() => GameObject.Find("LevelButton(Clone)")));
                Assert.Equal("1", GameObject.Find("LevelButton(Clone)").transform.Find("TimesPlayed").GetComponent<UnityEngine.UI.Text>().text);
                GameRun.Script("0.1 press LevelButton(Clone)\n0.5 press PlayButton(Clone)");
                Assert.True(Until(() => GamePlayback.playbackReady && GamePlayback.instance));
                Assert.Equal(LevelManager.levels[0].levelName, LevelManager.currentLevel.levelName);
                GameRun.Script("0.5 key Return\n4 dump");
                // The replayed camera follows the recorded one (moved right with D).
                Assert.True(CameraScript.instance.transform.position.x > 1);
                Assert.True(GamePlayback.instance.currentTime > 2);
            }
            finally { UnityEngine.Engine.IsEditor = false; }
        }

        [Fact]
        public void J27_HighScoresAreListedInOrderAndTheSubmittedTimeAppears()
        {
            GameRun.Start("StartScreen");
            int difficulty = (int)Game.Difficulty.GameDifficulty.gameDifficulty;
            Post("Slow", "90", difficulty);
            Post("Fast", "30", difficulty);
            Post("Other", "20", (difficulty + 1) % 4);
            GameRun.Script(playFirstLevel + "6 type winwinwin");
            Assert.True(PlayerScript.EndGameInformation.won);
            // The end screen holds the panel.
            GameRun.Script("1 press HighScoresButton");
            Assert.True(Until(() => GameObject.Find("HighScoreName")));
            Assert.Equal(new[] { "1.", "2.", "3." }, Rows().Select(r => r.Item1));
            // The won time (a few seconds) beats both listed times.
            Assert.Equal(new[] { "", "Fast", "Slow" }, Rows().Select(r => r.Item2));

            GameRun.Script("0.1 enter HighScoreName Me\n0.2 press SubmitScore");
            Assert.True(Until(() => server.ScoresOf(difficulty).Length == 3));
            GameRun.Script("0.1 press HighScoreRight\n0.2 press HighScoreLeft");
            // The list shown again holds the submitted time in its place, and no input row.
            Assert.True(Until(() => Rows().Select(r => r.Item2).SequenceEqual(new[] { "Me", "Fast", "Slow" })), string.Join(",", Rows()) + HighScoreScript.instance.difficultySetter.currentDiffcultyLevel + difficulty + string.Join(",", HighScoreScript.items.Select(i => i.name)));
            Assert.False(GameObject.Find("HighScoreName"));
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

        void Post(string name, string time, int difficulty)
        {
            using (var client = new System.Net.Http.HttpClient())
            {
                var form = new System.Net.Http.FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string> {
                    { "Name", name }, { "Time", time }, { "Difficulty", difficulty.ToString() } });
                client.PostAsync(HighScoreScript.serverURL, form).Result.EnsureSuccessStatusCode();
            }
        }

        // The shown rows (rank, name: an input row's name is empty), top to bottom.
        static System.Collections.Generic.IEnumerable<Tuple<string, string>> Rows()
        {
            GameObject contents = GameObject.Find("HighScoreContents");
            return Enumerable.Range(0, contents.transform.childCount).Select(i => contents.transform.GetChild(i))
                .Where(r => r.gameObject.activeInHierarchy).OrderByDescending(r => r.localPosition.y)
                .Select(r => Tuple.Create(r.Find("Rank").GetComponent<UnityEngine.UI.Text>().text,
                    r.Find("Name") ? r.Find("Name").GetComponent<UnityEngine.UI.Text>().text : ""));
        }
    }
}
