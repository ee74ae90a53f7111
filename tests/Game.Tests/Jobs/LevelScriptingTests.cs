using System.Collections.Generic;
using System.Linq;
using Game.AI;
using Game.Audio;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests.Jobs
{
    // The scripted parts of a level on the demonstration levels (host/Scenes/LevelScripting.cs): waves, timers and
    // one-shot events (J18), the camera (J19), tutorials, dialogue and story (J20), skirmish (J24) and the edit-mode
    // tools (J32).
    public class LevelScriptingTests
    {
        internal static GameObject Find(string name)
        {
            GameObject go = GameObject.Find(name);
            Assert.True(go != null, name + " not found");
            return go;
        }

        static Transform[] Children(string name)
        {
            return Find(name).transform.Cast<Transform>().ToArray();
        }

        // J18: the waves start on time (a child without WaveSettings passes at once), the last wave's end line is
        // said and the level is won; the timed event and the camera bound fire once; the timer person drops its bunnies
        // into the drop event's area.
        [Fact]
        public void WavesComeOnTimeAndEndTheLevel()
        {
            GameRun.Start("Demo Waves");
            GameRun.Script("0.2 key Return\n1 quit");
            Assert.Equal("Wave one is coming!", StoryTeller.text.text);
            Assert.Equal(1, GameObject.FindObjectsOfType<SpawnIntervals>().Length);
            int bunnies = BunnyManager.numberOfBunniesOfAllTypes;
            GameRun.Script("1.5 quit");
            Assert.True(Find("TimedFlag").activeSelf);
            Assert.Null(Object.FindObjectOfType<NEventOnTimePassed>());
            Assert.NotNull(Object.FindObjectOfType<BubbleCall>());
            GameRun.Script("1.5 down D\n2.5 up D\n3 quit");
            Assert.True(Find("BoundFlag").activeSelf);
            Assert.True(Find("Wave 2").activeSelf);
            // The spawn invoker's 4 (once, at 3 s) and the timer person's 5.
            Assert.Equal(bunnies + 4 + 5, BunnyManager.numberOfBunniesOfAllTypes);
            Assert.True(Find("DropFlag").activeSelf);
            Assert.True(PlayerScript.inGame);
            GameRun.Script("3 quit");
            Assert.Equal("The waves are over.", StoryTeller.text.text);
            Assert.False(PlayerScript.inGame);
            Assert.Equal(PlayerScript.GameEndReason.KilledAllBunnies, PlayerScript.EndGameInformation.endReason);
        }

        // The last child's end event fires once, one frame before the end result.
        [Fact]
        public void LastWaveEndEventFiresOnce()
        {
            UnityEngine.Engine.Reset();
            GameObject root = new GameObject("Waves");
            root.SetActive(false);
            WaveController waves = root.AddComponent<WaveController>();
            GameObject child = new GameObject("Wave");
            child.transform.SetParent(root.transform);
            WaveSettings settings = child.AddComponent<WaveSettings>();
            settings.eventOnWaveStart = new UnityEvent();
            settings.eventOnWaveEnd = new UnityEvent();
            settings.waveLength = 0.5f;
            int ends = 0;
            settings.eventOnWaveEnd.AddListener(() => ends++);
            root.SetActive(true);
            UnityEngine.Engine.RunSeconds(0.3f);
            Assert.Equal(0, ends);
            UnityEngine.Engine.RunSeconds(1f);
            Assert.Equal(1, ends);
        }

        // J18: a wave spawner runs each of its waves once, paying a wave's bonus when the next one starts.
        [Fact]
        public void WaveSpawnerRunsEachWaveOnce()
        {
            GameRun.Start("FarmLand");
            GameRun.Script("0.2 key Return\n0.5 quit");
            PlayerScript.instance.winOnBunniesKilled = false;
            BunnyManager.KillAll();
            float gold = PlayerScript.currentGold;
            GameObject spawner = new GameObject("WaveSpawner");
            spawner.SetActive(false);
            spawner.AddComponent<Game.Spawning.WaveSpawner>().waves = new List<Game.Spawning.WaveSpawner.Wave> {
                new Game.Spawning.WaveSpawner.Wave { numberOfBunnies = 2, spawnOverTime = 0.5f, beatWaveBounce = 10, timeTillNextWave = 1 },
                new Game.Spawning.WaveSpawner.Wave { numberOfBunnies = 1, spawnOverTime = 0.5f, beatWaveBounce = 5, timeTillNextWave = 1 } };
            spawner.SetActive(true);
            GameRun.Script("3 quit");
            Assert.Equal(3, BunnyManager.numberOfBunnies);
            Assert.Equal(gold + 10, PlayerScript.currentGold);
        }

        // A one-shot timer person with an offset longer than a second still spawns before it removes itself.
        [Fact]
        public void OneShotTimerPersonLivesUntilItsCall()
        {
            GameRun.Start("Demo Waves");
            GameRun.Script("0.2 key Return\n0.3 quit");
            TimerPersonScript timer = Object.FindObjectOfType<TimerPersonScript>();
            GameRun.Script("4.5 quit");
            Assert.True(timer != null);
            GameRun.Script("2 quit");
            Assert.True(timer == null);
        }

        // Inspector-wired listeners of EventOnDeath run when its object goes.
        [Fact]
        public void EventOnDeathKeepsInspectorListeners()
        {
            UnityEngine.Engine.Reset();
            GameObject marker = new GameObject("Marker");
            marker.SetActive(false);
            GameObject dying = new GameObject("Dying");
            dying.SetActive(false);
            EventOnDeath onDeath = dying.AddComponent<EventOnDeath>();
            onDeath.eventToBeCalled = new UnityEvent();
            UnityEngine.Engine.AddPersistentListener(onDeath.eventToBeCalled, marker, "SetActive", true);
            dying.SetActive(true);
            Object.Destroy(dying);
            UnityEngine.Engine.Step();
            Assert.True(marker.activeSelf);
        }

        // J19: D moves the camera and the level bound clamps it; Q jumps to the next layer-19 object to the left;
        // the edge sign of the off-screen escort unit jumps the camera to it when clicked.
        [Fact]
        public void CameraMovesClampsAndJumps()
        {
            GameRun.Start("Demo Camera");
            GameRun.Script("0.2 key Return\n0.3 down D\n1.3 up D\n1.4 quit");
            float x = CameraScript.instance.xPosition;
            Assert.InRange(x, 20f, 26f);
            GameRun.Script("0.1 down D\n2 up D\n2.1 quit");
            float halfWidth = (float)Screen.width / Screen.height * Camera.main.orthographicSize;
            Assert.Equal(40f - halfWidth, CameraScript.instance.xPosition, 2);
            GameRun.Script("0.1 key Q\n1 quit");
            Assert.Equal(18f, CameraScript.instance.xPosition, 2);
            GameRun.Script("0.1 key Q\n1 key Q\n2 quit");
            Assert.Equal(-40f + halfWidth, CameraScript.instance.xPosition, 2);
            GameRun.Script("2.5 quit");
            EscortSign sign = Object.FindObjectOfType<EscortSign>();
            Assert.True(sign.spriteRend.enabled);
            Vector3 at = sign.transform.position;
            GameRun.Script("0.1 click " + at.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + at.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n1.5 quit");
            Assert.Equal(40f - halfWidth, CameraScript.instance.xPosition, 2);
        }

        // The wheel pans the camera, so does the mouse near a screen edge (faster closer to it); a shake moves the
        // level's camera (its ScreenShake, under the camera rig) for its length only, in unscaled time.
        [Fact]
        public void WheelEdgeAndShakeMoveTheCamera()
        {
            GameRun.Start("Demo Camera");
            GameRun.Script("0.2 key Return\n0.3 quit");
            UnityEngine.Engine.MouseMove(new Vector3(640, 360));
            float x = CameraScript.instance.xPosition;
            // The camera moves in FixedUpdate: one wheel turn, "Mouse ScrollWheel" 0.1 times 600 for a 0.02 s step.
            GameRun.Script("0.1 wheel 1");
            float wheeled = CameraScript.instance.xPosition;
            Assert.Equal(x + 1.2f, wheeled, 2);
            UnityEngine.Engine.MouseMove(new Vector3(20, 360));
            UnityEngine.Engine.RunSeconds(0.5f);
            Assert.True(CameraScript.instance.xPosition < wheeled);
            UnityEngine.Engine.MouseMove(new Vector3(640, 360));
            Transform shake = Camera.main.transform;
            Time.timeScale = 0;
            ScreenShake.ShakeFor(0.5f);
            UnityEngine.Engine.RunFrames(3);
            Assert.NotEqual(Vector2.zero, (Vector2)shake.localPosition);
            UnityEngine.Engine.RunSeconds(0.6f);
            Assert.Equal(Vector2.zero, (Vector2)shake.localPosition);
            Time.timeScale = 1;
        }

        // J19: in the looped level (CameraScriptLoopable) a flag dragged past the left end lands by the right one, the
        // camera panned past the right end comes in at the left, and a bunny past an end comes out at the other.
        [Fact]
        public void LoopedLevelWrapsFlagsCameraAndBunnies()
        {
            GameRun.Start(Host.Level.loopedLevel);
            GameRun.Script("0.2 key Return\n0.3 click -1.5 -2.92\n2.3 drag 0 -4.2 -45 -4.2\n2.5 quit");
            Assert.InRange(Object.FindObjectOfType<DropScript>().transform.position.x, 30f, 40f);
            float x = CameraScript.instance.xPosition;
            string at = x.ToString(System.Globalization.CultureInfo.InvariantCulture);
            GameRun.Script("0.1 click " + at + " 5\n0.2 down LeftShift\n0.2 down D\n1.2 up D\n1.2 up LeftShift\n1.3 quit");
            Assert.InRange(CameraScript.instance.xPosition, x + 75 - 80 - 2, x + 75 - 80 + 2);
            Health bunny = BunnyManager.SpawnNew(new Vector2(41f, -3.9f));
            GameRun.Script("0.1 quit");
            Assert.InRange(bunny.transform.position.x, -40f, -38f);
        }

        // Tab zooms out over the whole level's centre; a click there returns to the clicked x.
        [Fact]
        public void ZoomOutViewShowsTheLevelAndReturns()
        {
            GameRun.Start("Demo Camera");
            GameRun.Script("0.2 key Return\n0.3 key Tab\n1 quit");
            Assert.True(ZoomOutView.zoomingOut);
            Assert.Equal(0f, CameraScript.instance.xPosition, 2);
            Assert.True(Camera.main.orthographicSize > OrthoSize.gameCameraOrthoSize);
            GameRun.Script("0.1 click -20 0\n1 quit");
            Assert.False(ZoomOutView.zoomingOut);
            Assert.Equal(-20f, CameraScript.instance.xPosition, 0);
        }

        // J20: a line played in a scene that holds no narration panel is shown by a teller made on demand, and
        // hidden when it ends.
        [Fact]
        public void LineWithNoNarrationPanelIsToldByATellerMadeOnDemand()
        {
            GameRun.Start(LevelManager.levels[1].levelName);
            GameRun.Script("0.2 key Return\n0.3 quit");
            LineQueue queue = new GameObject("Lines").AddComponent<LineQueue>();
            queue.subtitles = new List<Subtitles> { Host.LevelScripting.Lines("Hold the castle!") };
            queue.PlayLineNumber(0);
            GameRun.Script("0.5 quit");
            Assert.Equal("Hold the castle!", StoryTeller.text.text);
            GameRun.Script("1.5 quit");
            Assert.Null(StoryTeller.subtitles);
            Assert.False(StoryTeller.text.gameObject.activeSelf);
        }

        // J20: the story's fading canvas switches the farmer tutorial on (a new program starts with it off) and loads the
        // first level; its tutorial freezes the game with the button highlighted and the line shown once the camera sees
        // its marker by the farm; released and Next pressed, the line ends and the game resumes; a farmer bought at the
        // farm harvests its wheat.
        [Fact]
        public void FarmerTutorialFreezesAndResumes()
        {
            FarmerTutorial.enableTutorial = false;
            GameRun.Start("Demo Farmer Tutorial");
            GameRun.Script("1.5 quit");
            Assert.Equal(LevelManager.levels[0].levelName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(0f, Time.timeScale);
            Assert.False(FarmerTutorial.enableTutorial);
            Assert.Equal("Farmers harvest wheat for gold.", StoryTeller.text.text);
            Assert.True(Find("Arrow").activeSelf);
            GameRun.Script("0.2 key Return\n0.5 press NextButton\n1 quit");
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(StoryTeller.subtitles);
            GameRun.Script(string.Format(System.Globalization.CultureInfo.InvariantCulture, "0.1 click {0} -1.92\n0.2 quit", Host.Level.farmHouseX));
            float afterBuying = PlayerScript.currentGold;
            GameRun.Script("4 quit");
            Assert.True(PlayerScript.currentGold > afterBuying, "gold " + PlayerScript.currentGold);
        }

        // J20: once the farmer tutorial's line ends and the game resumes, its overlay is gone from the screen.
        [Fact]
        public void FarmerTutorialOverlayGoesWhenTheGameResumes()
        {
            FarmerTutorial.enableTutorial = false;
            GameRun.Start("Demo Farmer Tutorial");
            GameRun.Script("1.5 quit");
            Assert.True(Find("FarmerTutorialSequence").GetComponent<SpriteRenderer>().enabled);
            GameRun.Script("0.2 key Return\n0.5 press NextButton\n1 quit");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(GameObject.Find("FarmerTutorialSequence"));
        }

        // J20: the first level reached with no story before it (a new program starts with the tutorial off): its marker
        // removes itself in Awake and is never started, so after Return the level runs with no line and no arrow.
        [Fact]
        public void FarmLandWithoutTheStoryRunsWithNoTutorial()
        {
            FarmerTutorial.enableTutorial = false;
            GameRun.Start(LevelManager.levels[0].levelName);
            GameRun.Script("0.5 key Return\n2 quit");
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(Object.FindObjectOfType<FarmerTutorial>());
            Assert.False(GameObject.Find("Arrow"));
        }

        // The cinematic moves the camera to its end point, then the dialogue types its lines in order; holding the
        // skip bar ends the cinematic with the end screen.
        [Fact]
        public void CinematicDialogueAndSkip()
        {
            GameRun.Start("Demo Cinematic");
            GameRun.Script("0.2 key Return\n1 quit");
            Assert.False(UnitControl.controlEnabled);
            GameRun.Script("2.5 quit");
            Assert.Equal(25f, CameraScript.instance.xPosition, 1);
            Assert.True(UnitControl.controlEnabled);
            Assert.Equal("King", DialogueSystem.whoSpeaks.text);
            GameRun.Script("3 quit");
            Assert.Equal("Knight", DialogueSystem.whoSpeaks.text);
            GameRun.Script("0.1 down Mouse0\n2.5 up Mouse0\n3 quit");
            Assert.True(UnityEngine.SceneManagement.SceneManager.GetSceneByName("EndScreenPerson").isLoaded);
            Assert.True(DialogueCanvas.instance == null);
        }

        // The old soldier tutorial (switched on by the story's fading canvas) freezes the game with the soldier's flag
        // highlighted once it is in view; the end of its line resumes the game and starts the movement tutorial, whose
        // ghost flag goes when the flag is dragged.
        // The story's subtitles follow the camera's arrival in order.
        [Fact]
        public void SoldierTutorialFreezesResumesAndSubtitlesFollowInOrder()
        {
            SoldierTutorial.enableTutorial = false;
            GameRun.Start("Demo Soldier Tutorial");
            GameRun.Script("0.2 key Return\n0.3 down D\n1.3 up D\n1.5 quit");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("This is your soldier.", StoryTeller.text.text);
            GameRun.Script("0.5 press NextButton\n1 quit");
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(Object.FindObjectOfType<SoldierTutorial>());
            Assert.True(Find("GhostFlag").activeSelf);
            GameRun.Script("0.1 drag 22 -4.4 26 -4.4\n0.5 quit");
            Assert.Null(GameObject.Find("GhostFlag"));
            Assert.Equal("Well done, the soldier follows his flag.", StoryTeller.text.text);

            GameRun.Start("Demo Cinematic");
            GameRun.Script("0.2 key Return\n3.4 quit");
            Assert.Equal("The castle stands alone.", SubtitleSystem.instance.subtitleBit.text);
            GameRun.Script("1.2 quit");
            Assert.Equal("Only its soldiers can save it.", SubtitleSystem.instance.subtitleBit.text);
        }

        // With two soldiers in view the soldier tutorial picks one: only its flag is highlighted.
        [Fact]
        public void SoldierTutorialHighlightsOneOfTwoSoldiersInView()
        {
            SoldierTutorial.enableTutorial = false;
            GameRun.Start("Demo Soldier Tutorial");
            // Built inactive, as a scene builds it, so its components wake together.
            GameObject holder = new GameObject("Holder");
            holder.SetActive(false);
            Host.LevelScripting.OldSoldier<SoldierAI>("SecondSoldier", holder.transform, 20, true);
            holder.SetActive(true);
            GameRun.Script("0.2 key Return\n0.3 down D\n1.3 up D\n1.5 quit");
            Assert.Equal(0f, Time.timeScale);
            float highlightZ = Find("Highlight").transform.position.z - 1;
            SoldierAI chosen = Object.FindObjectOfType<SoldierTutorial>().tutorialSoldier;
            Assert.Single(SoldierAI.instances, s => s.flagManager.flag.transform.position.z == highlightZ);
            Assert.Equal(highlightZ, chosen.flagManager.flag.transform.position.z);
        }

        // Subtitles show the line at a time; skipping a line moves to the next without ending the scene later.
        [Fact]
        public void StoryLinesInOrderAndSkipKeepsTheEnd()
        {
            Subtitles s = new Subtitles { lines = new List<Game.Audio.Line> { new Game.Audio.Line { text = "a", time = 2 }, new Game.Audio.Line { text = "b", time = 3 } }, waitAfterFinished = 1 };
            Assert.Equal("a", s.SubtitlesAtTime(1.5f));
            Assert.Equal("b", s.SubtitlesAtTime(2.5f));
            Assert.Equal(6f, s.SubtitleLength());
            GameRun.Start("FarmLand");
            GameRun.Script("0.2 key Return\n0.3 quit");
            s.eventAfterPlay = new UnityEvent();
            StoryTeller.Play(s);
            float end = StoryTeller.finishedOn;
            GameRun.Script("1 quit");
            StoryTeller.instance.SkipLine();
            Assert.Equal(end - 1f, StoryTeller.finishedOn, 1);
            GameRun.Script("0.1 quit");
            Assert.Equal("b", StoryTeller.text.text);
        }

        // J24: the skirmish's balance sets the prices (a windmill 75 G, a gold depot from its buttons 35 G), the bought
        // windmill's health, the mine's coins (20 G each) and the miner's load (30 G). The depot is placed inside its
        // base, a second one placed outside every base is refused and its gold returned; the day clock passes a night
        // (its sky dark) into day 1 (the world's tint light), shown on the Day/Hour canvas and by the dial; both towers
        // launch bunnies, the miner cow brings the mine's gold to a depot; the tracker samples. A soldier bought first and
        // sent to the left tower destroys it; a spring bought from the windmill's buttons and placed left of it throws the bunnies
        // that step into it away from the base.
        [Fact]
        public void SkirmishBaseBuildsAndRuns()
        {
            SkirmishBuilding.instances = null;
            SkirmishHomeBase.instances = null;
            GoldDepot.instances = null;
            GoldMine.instances = null;
            EatableObjectives.instances = null;
            EatableObjectives.orderedInstances = null;
            GameRun.Start("Demo Skirmish");
            GameRun.Script("0.2 key Return\n0.3 click -1.5 -2.92\n0.4 click -15 -1.42\n0.5 quit");
            Assert.Equal(75f, PlayerScript.currentGold);
            Assert.Equal(2, SkirmishHomeBase.instances.Count);
            Assert.Equal(5, Object.FindObjectOfType<GoldMine>().transform.childCount);
            // The cycle starts at midnight: a night sky.
            Assert.True(Camera.main.backgroundColor.b < 0.3f, "sky " + Camera.main.backgroundColor);
            int day = SkirmishDayNightCycle.dayNum;
            GameRun.Script("2 drag 0 -4.2 -33 -4.2\n2.1 click -17 -0.92\n2.3 click -17 -3.42\n2.5 click -17 -0.92\n2.7 click -25 -3.42\n2.9 click -25 -3.42\n3 quit");
            Assert.Equal(40f, PlayerScript.currentGold);
            SkirmishHomeBase bought = SkirmishHomeBase.instances.Find(b => b.transform.position.x == -15f);
            Assert.Equal(300f, bought.GetComponent<EatableObjectives>().resources);
            Assert.Equal(-17f, Assert.Single(bought.skirmishBuildings).transform.position.x, 0);
            Assert.Equal(2, SkirmishBuilding.instances.Count);
            Assert.Null(Object.FindObjectOfType<BuildingPurchaseSelect>());
            GameRun.Script("10 quit");
            Assert.Equal(30f, MinerCow.maxGoldPerTrip);
            Assert.True(PlayerScript.currentGold >= 40f + 30f, "gold " + PlayerScript.currentGold);
            Assert.True(SkirmishDayNightCycle.dayNum > day);
            Assert.True(DayNightControl.currentTint.r > 0.7f, "tint " + DayNightControl.currentTint);
            Assert.True(Object.FindObjectOfType<EnemySpawningTower>().spawnTypes[0].spawnedSoFar > 0);
            Assert.True(Object.FindObjectOfType<EnemyWaveSpawningTower>().currentDayWave.toSpawn[0].spawnedSoFar > 0);
            Assert.True(GraphDataTracker.timeStamps.Count >= 10);

            GameRun.Script("0.1 click -15 -0.92\n0.4 click -19.5 -3.42\n0.5 quit");
            ManualSpring spring = Object.FindObjectOfType<ManualSpring>();
            Bounds box = spring.box.bounds;
            // The arm closes, then a bunny in its box is thrown away from the base (to the left) as the arm opens.
            bool closed = false, thrown = false;
            for (float end = Time.unscaledTime + 20; !thrown && Time.unscaledTime < end; UnityEngine.Engine.RunFrames(2))
            {
                bool open = Mathf.Abs(Mathf.DeltaAngle(spring.arm.eulerAngles.z, spring.closedRotation)) > 10;
                closed |= !open;
                thrown = closed && open && System.Array.Exists(Object.FindObjectsOfType<Health>(),
                    h => h.rigidBod.velocity.x < -5 && box.min.x <= h.transform.position.x && h.transform.position.x <= box.max.x);
            }
            Assert.True(thrown);
            GameRun.Script("15 quit");
            Assert.Null(Object.FindObjectOfType<EnemySpawningTower>());
            Assert.NotNull(Object.FindObjectOfType<EnemyWaveSpawningTower>());
            Assert.True(SkirmishDayNightCycle.dayNumUI > 0);
            Assert.Equal("Day:  " + SkirmishDayNightCycle.dayNumUI, Find("Day").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("Hour: " + SkirmishDayNightCycle.hour + "h", Find("Hour").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("Day: " + SkirmishDayNightCycle.dayNumUI, Find("DaysSurvived").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(SkirmishDayNightCycle.normTime * 180f, Object.FindObjectOfType<SkirmishMoonSunController>().transform.eulerAngles.z, 0);
        }

        // J24: on a machine running at about 38 frames per second (a soldier and a second windmill bought, as in the
        // test above, so the base lasts the night) the "Day: 1" banner past midnight fades in and out again, as at 60.
        [Fact]
        public void SkirmishDayBannerFadesAtLowFrameRate()
        {
            try
            {
                UnityEngine.Engine.FrameDeltaTime = 0.026f;
                GameRun.Start("Demo Skirmish");
                GameRun.Script("0.2 key Return\n0.3 click -1.5 -2.92\n0.4 click -15 -1.42\n2 drag 0 -4.2 -33 -4.2\n2.1 quit");
                UnityEngine.UI.Text banner = Find("DaysSurvived").GetComponent<UnityEngine.UI.Text>();
                for (float end = Time.unscaledTime + 40; banner.text == "" && Time.unscaledTime < end; )
                    UnityEngine.Engine.Step();
                Assert.Equal("Day: 1", banner.text);
                GameRun.Script("1.5 quit");
                Assert.True(banner.color.a > 0.5f, "alpha " + banner.color.a);
                GameRun.Script("4 quit");
                Assert.Equal(0f, banner.color.a);
            }
            finally
            {
                UnityEngine.Engine.FrameDeltaTime = 1f / 60f;
            }
        }

        // J32: in edit mode the tile group snaps its children to tile centres once, the depth follows the height, the
        // background manager lays out its scenery; the makers' tools with their boxes ticked build: a row of four
        // clouds each overlapping the last by 0.25, every other one mirrored; bushes and rocks their width plus 80 apart
        // and pines every 100 across the range, the same each frame (their seeds); the ground tiler's 8 by 2 blocks with
        // its box over the top row; the title's doubled font at half scale. While playing the tile group does nothing,
        // the editor-only event fires, the portal manager sets the portals up for play and removes itself, the scenery
        // builders remove themselves and nothing is built.
        [Fact]
        public void EditModeBuildersAct()
        {
            try
            {
                UnityEngine.Engine.IsEditor = true;
                UnityEngine.Engine.IsPlaying = false;
                GameRun.Start("Demo Editor");
                GameRun.Script("0.2 quit");
                Assert.Equal(new Vector3(2.5f, 0.5f, 0), Find("Tile A").transform.localPosition);
                Assert.Equal(new Vector3(5.5f, 1.5f, 0), Find("Tile B").transform.localPosition);
                Assert.False(Object.FindObjectOfType<TileManager>().tileUp);
                Assert.Equal(Mathf.Lerp(-1.5f, 1.5f, 1500f / 2000f), Find("Tree").transform.position.z, 3);
                Assert.Null(GameObject.Find("EditorMarker")); // EventOnEditor is no edit-mode script
                Assert.True(Find("Hills").transform.childCount > 0);
                Transform[] clouds = Children("Clouds");
                Assert.Equal(new[] { -9.5f, -8.75f, -8f, -7.25f }, clouds.Select(c => c.position.x));
                Assert.Equal(new[] { 1f, -1f, 1f, -1f }, clouds.Select(c => c.localScale.x));
                float[] bushes = Children("Bushes").Select(b => b.position.x).ToArray();
                Assert.True(bushes.Length > 5);
                Assert.All(bushes.Skip(1).Zip(bushes, (b, a) => b - a), d => Assert.Equal(81f, d, 3));
                Assert.Equal(Enumerable.Range(-3, 8).Select(i => i * 100f), Children("Pines").Select(p => p.position.x));
                GameRun.Script("0.2 quit");
                Assert.Equal(bushes, Children("Bushes").Select(b => b.position.x));
                Assert.Equal(16, Children("Ground").Length);
                BoxCollider2D box = Find("Ground").GetComponent<BoxCollider2D>();
                Assert.Equal(new Vector2(5, 0.625f), box.size);
                Assert.Equal(2.1875f, box.offset.x, 4);
                UnityEngine.UI.Text title = Find("Title").GetComponent<UnityEngine.UI.Text>();
                Assert.Equal(40, title.fontSize);
                Assert.Equal(0.5f, title.transform.localScale.x);

                // Playing in the editor: the tile group leaves its tiles, the editor-only event fires.
                UnityEngine.Engine.IsPlaying = true;
                GameRun.Start("Demo Editor");
                GameRun.Script("0.2 quit");
                Assert.Equal(new Vector3(2.7f, 0.2f, 0), Find("Tile A").transform.localPosition);
                Assert.True(Find("EditorMarker").activeSelf);
                Assert.Null(Object.FindObjectOfType<PortalManager>());
                Assert.NotNull(Find("Portal1").GetComponent<ShrinkOnDeath>());
                Assert.Null(Object.FindObjectOfType<BackgroundGameobjectElement>());
                Assert.Null(Object.FindObjectOfType<BackgroundPrefabs>());
                Assert.Empty(new[] { "Bushes", "Pines", "Clouds", "Ground" }.SelectMany(Children));
            }
            finally
            {
                UnityEngine.Engine.IsEditor = false;
                UnityEngine.Engine.IsPlaying = true;
            }
        }

        // J19 (helper HI): the minimap (UI scene) spans the level bound -40..40 over the viewport window .41895-.8687;
        // a click three quarters along it jumps the camera to x 20, and the start-up snapshot has been taken.
        [Fact]
        public void MiniMapClickJumpsTheCamera()
        {
            GameRun.Start("FarmLand");
            GameRun.Script("0.3 key Return\n1 quit");
            Assert.NotNull(MiniMapCamera.bgSnapShotRend.sprite);
            Vector2 min = MiniMapBounds.minVec, max = MiniMapBounds.maxVec;
            Vector3 point = Camera.main.ViewportToWorldPoint(new Vector3(Mathf.Lerp(min.x, max.x, 0.75f), (min.y + max.y) / 2, 0));
            System.Console.WriteLine("minimap point " + point.x + " " + point.y);
            GameRun.Script("0.1 click " + point.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + point.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n0.5 quit");
            Assert.Equal(20f, CameraScript.instance.position.x, 1);
        }

        // J18: a soldier bought at the castle walks into the unit-enter area (its type read from its minimap icon): the
        // event fires once, showing its flag, and the soldier says its line.
        [Fact]
        public void UnitEnteringTheAreaFiresTheEvent()
        {
            GameRun.Start("Demo Waves");
            GameRun.Script("0.2 key Return\n0.4 quit");
            Assert.Null(GameObject.Find("UnitFlag"));
            GameRun.Script("0.1 click -1.5 -2.92\n2.5 quit");
            Assert.True(Find("UnitFlag").activeSelf);
            Assert.Null(Object.FindObjectOfType<NEventOnUnitEnter>());
            Assert.Contains(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "For the king!");
        }
    }
}
