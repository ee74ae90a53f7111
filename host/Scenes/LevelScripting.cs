// Demonstration levels for the scripted parts a level scene holds on top of the plain layout (Level.Plain): waves,
// timers and one-shot events (J18), the camera helpers (J19), tutorials, dialogue and story lines (J20), the skirmish
// base (J24) and the edit-mode level builders (J32). Each is built the way such a scene holds it: inspector values
// and wired events as the scripts read them.
using System.Collections.Generic;
using Builders;
using Game.AI;
using Game.Audio;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class LevelScripting
    {
        const float groundY = Level.groundY;


        static RectTransform Rect(string name, Transform parent)
        {
            GameObject go = Build.Obj(name, parent);
            return go.AddComponent<RectTransform>();
        }

        public static Subtitles Lines(params string[] texts)
        {
            Subtitles s = new Subtitles { lines = new List<Game.Audio.Line>(), eventAfterPlay = new UnityEngine.Events.UnityEvent() };
            foreach (string t in texts)
                s.lines.Add(new Game.Audio.Line { text = t, time = 1.5f });
            return s;
        }

        // The narration panel (StoryTeller: a picture and a text below one parent) and a LineQueue holding the lines.
        public static LineQueue Narrator(string name, params Subtitles[] subtitles)
        {
            GameObject canvas = Build.Obj("StoryCanvas");
            canvas.AddComponent<Canvas>();
            GameObject teller = Build.Obj("StoryTeller", canvas.transform);
            teller.AddComponent<RectTransform>();
            GameObject panel = Build.Obj("Panel", teller.transform);
            panel.AddComponent<RectTransform>();
            Build.Obj("Picture", panel.transform).AddComponent<Image>();
            Build.Obj("Line", panel.transform).AddComponent<Text>();
            GameObject next = Build.Obj("NextButton", panel.transform);
            next.AddComponent<RectTransform>();
            UnityEngine.UI.Button nextButton = next.AddComponent<UnityEngine.UI.Button>();
            StoryTeller storyTeller = Build.Add<StoryTeller>(teller, "nextButton", next);
            Build.On(nextButton.onClick, storyTeller, "EndEarly");

            GameObject queue = Build.Obj(name);
            return Build.Add<LineQueue>(queue, "subtitles", new List<Subtitles>(subtitles));
        }

        // The clock: hands and gears the UITimer turns as the wave time (or a timed level's time) runs out.
        public static UITimer Clock()
        {
            GameObject canvas = Build.Obj("TimerCanvas");
            canvas.AddComponent<Canvas>();
            GameObject clock = Build.Obj("Clock", canvas.transform);
            clock.AddComponent<RectTransform>();
            Image picture = Build.Obj("Picture", clock.transform).AddComponent<Image>();
            return Build.Add<UITimer>(clock, "startRotation", 0f, "endRotation", -360f, "numberOfBellRings", 3,
                "hinge", Rect("Hinge", clock.transform), "indicatorHinge", Rect("Indicator", clock.transform),
                "leftGear", Rect("LeftGear", clock.transform), "rightGear", Rect("RightGear", clock.transform),
                "shake", AnimationCurve.Linear(0, 1, 1, 0), "finalRing", AnimationCurve.Linear(0, 1, 1, 0),
                "shakeLength", 0.5f, "shakeAngle", 10f, "picture", picture);
        }

        // ---------------------------------------------------------------- waves, timers and events (J18)
        [Scene("Demo Waves")]
        static void Waves(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;

            LineQueue narrator = Narrator("Narrator", Lines("Wave one is coming!"), Lines("Wave two, hold the line!"), Lines("The waves are over."));

            Clock();

            // The waves: children start in order; a child without WaveSettings passes at once.
            GameObject waves = Build.Obj("Waves", world);
            Build.Add<WaveController>(waves, "winAtEnd", true);
            GameObject wave1 = Build.Obj("Wave 1", waves.transform, 10, groundY + 3, 0);
            WaveSettings settings1 = Build.Add<WaveSettings>(wave1, "waveLength", 4f);
            Build.On(settings1.eventOnWaveStart, narrator, "PlayLineNumber", 0);
            GameObject crow = Build.Obj("Crow", null, 0, 100, 0);
            Build.Sprite(crow);
            Build.Add<SpawnIntervals>(wave1, "toSpawn", crow, "timeForSpawn", 1.5f);
            Build.Obj("Pause", waves.transform);
            GameObject wave2 = Build.Obj("Wave 2", waves.transform, -10, groundY + 3, 0);
            WaveSettings settings2 = Build.Add<WaveSettings>(wave2, "waveLength", 3f);
            Build.On(settings2.eventOnWaveStart, narrator, "PlayLineNumber", 1);
            Build.On(settings2.eventOnWaveEnd, narrator, "PlayLineNumber", 2);

            // A timed event with a speech line from the castle, and a bound the camera walks into.
            GameObject timed = Build.Obj("TimedEvent", world, 0, groundY, 0);
            LineChooser chooser = new LineChooser
            {
                lines = new List<LineChooser.Line> { new LineChooser.Line {
                    allowedTypes = new List<MiniMapIcon.MiniMapIconType>(),
                    allowedStaticObjects = new List<GameObject> { l.castle },
                    lines = new List<string> { "Look out, bunnies!" }, appearFor = 3 } }
            };
            NEventOnTimePassed onTime = Build.Add<NEventOnTimePassed>(timed, "minTimeToTrigger", 2f, "maxTimeToTrigger", 2f, "lineChooser", chooser);
            GameObject flagA = Build.Obj("TimedFlag", world, 0, groundY + 6, 0);
            Build.Sprite(flagA);
            flagA.SetActive(false);
            Build.On(onTime.onTriggerd, flagA, "SetActive", true);

            GameObject bound = Build.Obj("CameraBoundEvent", world);
            GameObject flagB = Build.Obj("BoundFlag", world, 25, groundY + 6, 0);
            Build.Sprite(flagB);
            flagB.SetActive(false);
            EventOnBoundEnter enter = Build.Add<EventOnBoundEnter>(bound, "bound", new Bound1D(20, 30), "targetTransform", l.camera.transform);
            Build.On(enter.onEnter, flagB, "SetActive", true);

            // The timer person drops a wave of bunnies from above its x when its countdown ends.
            GameObject timerPerson = Build.Obj("TimerPerson", world, 15, groundY + 1, 0);
            Build.Obj("Countdown", timerPerson.transform).AddComponent<Text>();
            Build.Add<TimerPersonScript>(timerPerson, "realTimeToCall", 2f, "timeForCall", 3f, "numberOfBunniesToSpawn", 5);

            // This level's bunnies come in groups whenever the field is clear (in place of the random spawner), and a
            // late spawner adds four more after 3 s.
            Object.DestroyImmediate(GameObject.Find("RandomBunnySpawner"));
            Build.Add<SpawnOnBunniesCleared>(Build.Obj("SpawnOnBunniesCleared", world, 30, groundY + 1, 0), "numOfBunniesSpawned", 3, "randomRadius", 2f);
            GameObject invoker = Build.Obj("SpawnInvoker", world, -30, groundY, 0);
            Build.Add<RandomBunnySpawn>(invoker, "numberOfBunnies", 4, "safeDistance", 2f);
            Build.Add<SpawnInvoker>(invoker, "secondsToSpawn", 3f);
            // A squad of two grown bunnies with the wheat-eating and soldier-attack dna, one at each end of the level.
            Build.Add<Game.Spawning.WaveSpawner>(Build.Obj("WaveSpawner", world), "waves", new List<Game.Spawning.WaveSpawner.Wave> {
                new Game.Spawning.WaveSpawner.Wave { numberOfBunnies = 2, spawnOverTime = 0.5f, timeTillNextWave = 1000 } });

            // One-shot events, each showing its flag: a soldier coming out by the castle (and saying a line), the
            // population passing 6, the timer person's drop coming into the area round its drop height (y 12), a crate
            // falling below y 0, the camera seeing x 32-34, the castle's area being clear of bunnies (and that event
            // object's end), and the start events: a coin toss, single player, arriving from the map (or in the editor).
            LineChooser soldierLine = new LineChooser { lineScanArea = new Rect(-10, -5, 20, 10), lines = new List<LineChooser.Line> { new LineChooser.Line {
                allowedTypes = new List<MiniMapIcon.MiniMapIconType> { MiniMapIcon.MiniMapIconType.Soldier },
                allowedStaticObjects = new List<GameObject>(), lines = new List<string> { "For the king!" }, appearFor = 3 } } };
            Build.On(Build.Add<NEventOnUnitEnter>(Build.Obj("UnitEnterEvent", world, 0, groundY + 1, 0), "triggeringUnits",
                new List<MiniMapIcon.MiniMapIconType> { MiniMapIcon.MiniMapIconType.Soldier }, "lineChooser", soldierLine).onTriggerd, Flag("UnitFlag", world, -6), "SetActive", true);
            Build.On(Build.Add<NEventOnPopulationOverUnder>(Build.Obj("PopulationEvent", world), "populationTrigger", 6, "triggerWhenOverPopulationTrigger", true).onTriggerd,
                Flag("PopulationFlag", world, -4), "SetActive", true);
            Build.On(Build.Add<NEventOnBunnyEnterExit>(Build.Obj("DropEvent", world, 15, 12, 0), "scanRect", new Rect(-5, -5, 10, 10)).onTriggerd,
                Flag("DropFlag", world, -2), "SetActive", true);
            GameObject crate = Build.Obj("Crate", world, -20, 10, 0);
            Build.Sprite(crate);
            crate.AddComponent<Rigidbody2D>();
            Build.On(Build.Add<EventOnLowerThanY>(Build.Obj("LowerThanYEvent", world), "targetTrans", crate.transform, "y", 0f).onEnter, Flag("CrateFlag", world, 2), "SetActive", true);
            Build.On(Build.Add<EventOnVisibleByCamera>(Build.Obj("VisibleEvent", world), "bound", new Bound1D(32, 34)).onEnter, Flag("SeenFlag", world, 4), "SetActive", true);
            GameObject cleared = Build.Obj("AreaClearedEvent", world);
            Build.On(Build.Add<EventOnAreaCleared>(cleared, "area", new Bound1D(-3, 3)).onAreaCleared, Flag("ClearedFlag", world, 6), "SetActive", true);
            Build.On(Build.Add<EventOnDeath>(cleared).eventToBeCalled, Flag("DeathFlag", world, 8), "SetActive", true);
            GameObject starts = Build.Obj("StartEvents", world);
            EventOnRandom coin = Build.Add<EventOnRandom>(starts);
            Build.On(coin.ifAboveChance, Flag("HeadsFlag", world, 10), "SetActive", true);
            Build.On(coin.ifBelowChance, Flag("TailsFlag", world, 12), "SetActive", true);
            EventOnNetworking net = Build.Add<EventOnNetworking>(starts);
            Build.On(net.onSingleplayerStart, Flag("SingleFlag", world, 14), "SetActive", true);
            Build.On(net.onNetworkingStart, Flag("NetworkFlag", world, 16), "SetActive", true);
            Build.On(Build.Add<EventOnMapVisited>(starts).onMapVisited, Flag("MapFlag", world, 18), "SetActive", true);
        }

        // A hidden flag above the ground that an event shows.
        static GameObject Flag(string name, Transform parent, float x)
        {
            GameObject flag = Build.Obj(name, parent, x, groundY + 8, 0);
            Build.Sprite(flag);
            flag.SetActive(false);
            return flag;
        }

        // ---------------------------------------------------------------- camera (J19)
        [Scene("Demo Camera")]
        static void CameraDemo(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            Build.Add<UnitJump>(l.camera);
            Build.Add<ZoomOutView>(l.camera);
            GameObject shake = Build.Obj("Shake", l.camera.transform);
            Build.Add<ScreenShake>(shake);
            // The ground signs hang under (its pieces are not built here: the component stays disabled).
            GameObject ground = Build.Obj("GroundSprites", world, 0, groundY, 0);
            ground.AddComponent<GroundSpriteCreator>().enabled = false;

            // Things Q/E jump between (layer 19), and an escort unit far to the right with its edge sign.
            foreach (float x in new[] { -30f, -12f, 18f })
            {
                GameObject target = Build.Obj("JumpTarget", world, x, groundY + 1, 0);
                target.layer = 19;
                Build.Box(target, 1, 2, true);
            }
            GameObject queen = Build.Obj("EscortQueen", world, 35, groundY + 1, 0);
            Build.Box(queen, 1, 2, true);
            GameObject sign = Build.Obj("EscortSign", world, 0, groundY + 4, 0);
            sign.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(sign);
            Build.Box(sign, 2, 2);
            Build.Add<EscortSign>(sign, "signSprites", new[] { Resources.Load<Sprite>("Sign_0"), Resources.Load<Sprite>("Sign_1") },
                "timeForPopup", 1f, "minTimeBetweenPopups", 30f, "interopulationSpeed", 60f, "escortUnit", queen.GetComponent<Collider2D>());

            // A calf far left walking to its mother, made sad by a bunny-layer cloud beside it: after timeForPopup its
            // sign shows at the screen edge on its side, and a click on the sign jumps the camera to the calf.
            GameObject mother = Build.Obj("MotherCow", world, -20, groundY + 1, 0);
            Build.Sprite(Build.Obj("Body", mother.transform)).gameObject.AddComponent<LoopedAnimation>();
            Build.Obj("Milk", mother.transform).SetActive(false);
            MotherCowScript motherCow = Build.Add<MotherCowScript>(mother, "milkedAnimation", new List<Game.Animation.SpriteFrame> { new Game.Animation.SpriteFrame(0.1f, Resources.Load<Sprite>("Units/Cow/Milked")) });
            GameObject calf = Build.Obj("Calf", world, -33, groundY + 0.5f, 0);
            Build.Sprite(calf);
            Build.Box(calf, 1.5f, 1f, true);
            Builders.UnitPrefabs.Animate(calf.AddComponent<Game.Animation.SpriteAnimation>(), Builders.UnitPrefabs.Part("happytosad", false, 3, 0.1f, 99f),
                Builders.UnitPrefabs.Part("sadtohappy", false, 3, 0.1f, 99f), Builders.UnitPrefabs.Part("frozen", true, 1, 0.1f, 99f), Builders.UnitPrefabs.Part("feading", true, 4, 0.1f, 99f));
            Build.Add<UnitMovement>(calf, "speed", 0.5f);
            CowControlScript cowControl = Build.Add<CowControlScript>(calf, "motherCow", motherCow, "maxCowSpeed", 0.5f, "hideSign", true, "localSadnessArea", new Rect(-3, -1, 6, 3));
            GameObject cloud = Build.Obj("Cloud", calf.transform, 1, 0, 0);
            cloud.layer = 8;
            Build.Box(cloud, 1, 1, true);
            GameObject cowSign = Build.Obj("CowSign", world, 0, groundY + 4, 0);
            cowSign.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(cowSign);
            Build.Box(cowSign, 2, 2);
            Build.Add<CowSign>(cowSign, "signSprites", new[] { Resources.Load<Sprite>("CowSign_0") }, "timeForPopup", 1f, "interopulationSpeed", 60f, "cow", cowControl);
        }

        // ---------------------------------------------------------------- tutorials, dialogue and story (J20)
        // The story's fading canvas (its parent kept across loads): it fades in from black; the session's OnReach fires
        // at the end.
        static FadingCanvas.FadeSession StoryFade(out FadingCanvas canvas)
        {
            GameObject fadeRoot = Build.Obj("FadeRoot");
            GameObject fade = Build.Obj("Fade", fadeRoot.transform);
            fade.AddComponent<Canvas>();
            fade.AddComponent<CanvasGroup>();
            FadingCanvas.FadeSession fromBlack = new FadingCanvas.FadeSession { timeToFade = 1, targetAlpha = 0, OnReach = new UnityEngine.Events.UnityEvent() };
            canvas = Build.Add<FadingCanvas>(fade, "fadeSessions", new List<FadingCanvas.FadeSession> { fromBlack });
            return fromBlack;
        }

        // The end of the story before the soldier tutorial's level: its fading canvas switches the tutorial on (the game's
        // story then loads the first level, FadingCanvas.LoadLevel; a demo level cannot be loaded that way, so the story is
        // held here on top of it) and wakes the tutorial object, which the scene holds asleep so that it reads the
        // switch once it is on.
        static void TutorialStory(string enable, GameObject tutorial)
        {
            FadingCanvas canvas;
            FadingCanvas.FadeSession fromBlack = StoryFade(out canvas);
            Build.On(fromBlack.OnReach, canvas, enable);
            tutorial.SetActive(false);
            Build.On(fromBlack.OnReach, tutorial, "SetActive", true);
        }

        // The story before the first level: its fading canvas (kept across the load) switches the farmer tutorial on and
        // loads the first level (FadingCanvas.LoadLevel), whose farm holds the tutorial.
        [Scene("Demo Farmer Tutorial")]
        static void FarmerTutorialStory()
        {
            FadingCanvas canvas;
            FadingCanvas.FadeSession fromBlack = StoryFade(out canvas);
            Build.On(fromBlack.OnReach, canvas, "EnableFarmerTutorial");
            Build.On(fromBlack.OnReach, canvas, "LoadLevel");
        }

        // The first level's farmer tutorial (Level.LevelScene), by its farm house: the overlay that highlights, and a
        // marker by the farmer button (they share a parent) that freezes the game through FarmerTutorialSequence once
        // the camera sees it. Unless the story has switched the tutorial on, the marker removes itself.
        public static void FarmerTutorialAt(GameObject farmHouse)
        {
            Subtitles farmerLine = Lines("Farmers harvest wheat for gold.", "Buy one with the farmer button.");
            farmerLine.addNext = true;
            LineQueue narrator = Narrator("Narrator", farmerLine);

            GameObject highlight = Build.Obj("Highlight", null, 0, 0, -5);
            Build.Sprite(highlight);
            highlight.AddComponent<HighLightScript>();
            GameObject arrow = Build.Obj("Arrow", null, 0, 2, 0);
            SpriteRenderer arrowRend = Build.Sprite(arrow);
            arrow.SetActive(false);
            GameObject sequence = Build.Obj("FarmerTutorialSequence");
            Build.Sprite(sequence);
            FarmerTutorialSequence seq = Build.Add<FarmerTutorialSequence>(sequence, "arrow", arrowRend);
            Build.On(seq.onFreeze, narrator, "PlayLineNumber", 0);
            Build.On(seq.onFreeze, seq, "HighlightButton");
            Build.Add<FarmerTutorial>(Build.Obj("FarmerTutorial", farmHouse.transform), "visibilityExtents", 2f);
        }

        // An old-style soldier (SoldierAI steered by SoldierHunt to its flag), as the tutorial levels hold it: child 0 is
        // its selection mark; with an upgrader it also carries the parts SoldierUpgrader works through.
        public static T OldSoldier<T>(string name, Transform parent, float x, bool withUpgrader, params object[] fields) where T : SoldierAI
        {
            GameObject go = Build.Obj(name, parent, x, groundY, 0.5f);
            go.layer = UnitPrefabs.soldierLayer;
            // Drawn standing on its pivot, so its flag lands on the ground's height.
            go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0f), 16);
            Build.Box(go, 0.5f, 1f, true).offset = new Vector2(0, 0.5f);
            Build.Sprite(Build.Obj("Selected", go.transform)).gameObject.SetActive(false);
            go.AddComponent<Animator>();
            Build.Add<FlagManager>(go, "type", FlagManager.FlagType.Soldier);
            T soldier = Build.Add<T>(go, fields);
            go.AddComponent<SoldierHunt>();
            if (withUpgrader)
            {
                UnitPrefabs.Animate(go.AddComponent<Game.Animation.SpriteAnimation>(), UnitPrefabs.Part("SoldierAttack", false, 4, 0.1f, 0.25f));
                go.AddComponent<UnitMovement>();
                go.AddComponent<SoldierAttackScript>();
                Build.Add<Game.AI.Upgrades.SoldierUpgrader>(go, "upgrades", new[] {
                    new Game.AI.Upgrades.SoldierUpgrader.SoldierUpgrade { cost = 30, increaseInSpeed = 0.5f, increaseInDamage = 2f, increaseInPushPower = 1f, increaseInAttackSpeed = 0.2f } });
            }
            return soldier;
        }

        static GameObject Highlighter()
        {
            GameObject highlight = Build.Obj("Highlight", null, 0, 0, -5);
            Build.Sprite(highlight);
            highlight.AddComponent<HighLightScript>();
            return highlight;
        }

        // The soldier tutorials: a soldier stands right of the castle; once its flag is in view (and gold > 45) the game
        // freezes with its flag highlighted, the arrows at its upgrade button and the narration; an upgrade or the
        // line's end resumes it. The movement tutorial shows a ghost where the flag landed until the flag is moved.
        [Scene("Demo Soldier Tutorial")]
        static void SoldierTutorialDemo(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            Object.DestroyImmediate(GameObject.Find("RandomBunnySpawner"));
            // The old-style soldiers (SoldierAI) are what UnitControl selects with a click and orders with Mouse1.
            Build.Set(l.camera.GetComponent<UnitControl>(), "SelectableObjects", (LayerMask)LayerMasks.soldierMask);

            Subtitles upgradeLine = Lines("This is your soldier.", "Upgrade him with the button below his flag.");
            upgradeLine.addNext = true;
            LineQueue narrator = Narrator("Narrator", upgradeLine, Lines("Well done, the soldier follows his flag."));
            Highlighter();

            SoldierAI soldier = OldSoldier<SoldierAI>("TutorialSoldier", world, 22, true);
            GameObject arrows = Build.Obj("Arrows");
            Build.Sprite(arrows);
            SoldierTutorial tutorial = Build.Add<SoldierTutorial>(Build.Obj("SoldierTutorial"), "arrows", arrows);
            Build.On(tutorial.tutorialStart, narrator, "PlayLineNumber", 0);
            TutorialStory("EnableSoldierTutorial", tutorial.gameObject);

            // The movement tutorial follows once the upgrade line is over (the highlight has put the flag back by then).
            GameObject ghost = Build.Obj("GhostFlag", world);
            Build.Sprite(ghost);
            ghost.SetActive(false);
            GameObject movementStep = Build.Obj("SoldierMovementTutorial");
            movementStep.SetActive(false);
            Game.Tutorial.SoldierMovementTutorial movement = Build.Add<Game.Tutorial.SoldierMovementTutorial>(movementStep,
                "ghostFlag", ghost, "tutorialUnit", soldier.GetComponent<FlagManager>());
            Build.On(movement.onFlagMove, narrator, "PlayLineNumber", 1);
            Build.On(upgradeLine.eventAfterPlay, movementStep, "SetActive", true);
        }

        // The wizard tutorial: a highlighted soldier walks out of the castle gate; the first order near the wizard stops
        // him just right of it, releases and dims his flag (no more orders) and fires the event; he may attack 3 s later.
        // In the story ("Demo Wizard Story", Story.WizardTalk) the wizard then talks and the soldier goes home.
        [Scene("Demo Soldier AI Tutorial", "Demo Wizard Story")]
        static void SoldierAITutorialDemo(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            Object.DestroyImmediate(GameObject.Find("RandomBunnySpawner"));
            // The old-style soldiers (SoldierAI) are what UnitControl selects with a click and orders with Mouse1.
            Build.Set(l.camera.GetComponent<UnitControl>(), "SelectableObjects", (LayerMask)LayerMasks.soldierMask);
            Highlighter();
            LineQueue narrator = Narrator("Narrator", Lines("Send your soldier to the wizard!"), Lines("Now he faces the wizard."));

            GameObject wizard = Build.Obj("Wizard", world, 10, groundY + 0.5f, 0);
            Build.Sprite(wizard);
            // The pulsing mark under the entering soldier's flag, with its arrow.
            GameObject mark = Build.Obj("FlagHeighlight", world);
            Build.Sprite(mark);
            GameObject markArrow = Build.Obj("FlagArrow", mark.transform, 0, 2, 0);
            Build.Sprite(markArrow);
            Build.Add<FlagHeighlight>(mark, "alphaCurve", AnimationCurve.Linear(0, 0, 1, 1), "normalizedMovement", 1f, "arrow", markArrow);
            SoldierAITutorial soldier = OldSoldier<SoldierAITutorial>("TutorialSoldier", world, 0, false, "wizard", wizard.transform, "allowToAttack", false);
            soldier.gameObject.AddComponent<SoldierEnterence>();
            Build.On(soldier.OnNearWizardTargeted, narrator, "PlayLineNumber", 1);
            Build.On(Build.Add<EventOnStart>(Build.Obj("StartLine")).onStart, narrator, "PlayLineNumber", 0);
            if (sceneName == "Demo Wizard Story")
                Story.WizardTalk(wizard, soldier);
        }

        [Scene("Demo Cinematic")]
        static void CinematicDemo(string sceneName)
        {
            Level.Plain(sceneName);
            // The cinematic camera moves (its letterbox bars cutting off the action, ActionCutoff, and hiding the bottom
            // bar), a two-line dialogue, the skip bar and the subtitle box.
            GameObject dialogueRoot = Build.Obj("Dialogue");
            dialogueRoot.SetActive(false);
            Build.Add<DialogueSystem>(dialogueRoot, "typingSpeed", 0.05f, "dialogues", new List<DialogueSystem.Dialogues> {
                new DialogueSystem.Dialogues { setence = "The bunnies are coming.", who = "King", totalLength = 3 },
                new DialogueSystem.Dialogues { setence = "Then we fight!", who = "Knight", totalLength = 3 } });

            GameObject director = Build.Obj("CinematicsDirector");
            CinematicsDirector.CinematicPoint toRight = new CinematicsDirector.CinematicPoint { endPos = 25, length = 2, waitAfterwards = 1, disableUnitControl = true, actionCutoff = true,
                onReach = new UnityEngine.Events.UnityEvent(), onOver = new UnityEngine.Events.UnityEvent() };
            CinematicsDirector cd = Build.Add<CinematicsDirector>(director, "cinematicPoints", new List<CinematicsDirector.CinematicPoint> { toRight });
            Build.On(toRight.onOver, dialogueRoot, "SetActive", true);

            // The story's fade from black (it opens the narration) and the voiced subtitles the camera's arrival starts,
            // the first one's end playing the second.
            LineQueue narrator = Narrator("Narrator", Lines("Long ago, the bunnies came."));
            Build.On(StoryFade(out _).OnReach, narrator, "PlayLineNumber", 0);
            GameObject voices = Build.Obj("AudioCinematics");
            AudioCinematicsSystem.CinematicAudioEvent first = Voice("first", "The castle stands alone.");
            AudioCinematicsSystem.CinematicAudioEvent second = Voice("second", "Only its soldiers can save it.");
            AudioCinematicsSystem audio = Build.Add<AudioCinematicsSystem>(voices, "cinematicAudioQueues", new List<AudioCinematicsSystem.CinematicAudioEvent> { first, second });
            Build.On(first.onEnd, audio, "PlayAudioEvent", "second");
            Build.On(toRight.onReach, audio, "PlayAudioEvent", "first");
            Build.On(Build.Add<EventOnStart>(director).onStart, cd, "PlayCinematic", 0);

            GameObject skipCanvas = Build.Obj("SkipCanvas");
            skipCanvas.AddComponent<Canvas>();
            GameObject skipper = Build.Obj("CinematicSkipper", skipCanvas.transform);
            skipper.AddComponent<RectTransform>();
            skipper.AddComponent<Image>();
            Build.Obj("SkipText", skipper.transform).AddComponent<Text>().text = "Hold to skip";
            skipper.AddComponent<CinematicSkipper>();

            GameObject subtitleCanvas = Build.Obj("SubtitleCanvas");
            subtitleCanvas.AddComponent<Canvas>();
            GameObject subtitles = Build.Obj("Subtitles", subtitleCanvas.transform);
            subtitles.AddComponent<RectTransform>();
            Image portrait = Build.Obj("Portrait", subtitles.transform).AddComponent<Image>();
            GameObject subtitleText = Build.Obj("SubtitleText", subtitles.transform);
            subtitleText.AddComponent<Text>();
            subtitleText.AddComponent<TextTyper>();
            Build.Add<SubtitleSystem>(subtitles, "talkerPortrait", portrait);
        }

        static AudioCinematicsSystem.CinematicAudioEvent Voice(string id, string text)
        {
            return new AudioCinematicsSystem.CinematicAudioEvent { queueID = id, clip = Resources.Load<AudioClip>("AudioFiles/Cinematics/" + id),
                subtitleBit = new SubtitleSystem.SubtitleBit { text = text, image = Resources.Load<Sprite>("Portraits/" + id), subtitleDuration = 1 },
                onStart = new UnityEngine.Events.UnityEvent(), onEnd = new UnityEngine.Events.UnityEvent() };
        }

        static Game.Animation.AnimationPart CowPart(string id)
        {
            return new Game.Animation.AnimationPart(id) { onTimeReach = new Game.Animation.AnimationEvent { onTimeReach = new UnityEngine.Events.UnityEvent() }, frames = new[] { new Game.Animation.SpriteFrame(0.2f, Resources.Load<Sprite>("Cow_" + id)) } };
        }

        // ---------------------------------------------------------------- skirmish (J24)
        [Scene("Demo Skirmish")]
        static void Skirmish(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            Build.Set(l.player.GetComponent<PlayerScript>(), "intialGold", 170f);

            GameObject cycle = Build.Obj("DayNightCycle");
            Build.Add<SkirmishDayNightCycle>(cycle, "dayLength", 18f, "nightLength", 6f, "daySpawnScale", AnimationCurve.Linear(0, 1, 1, 1));
            // The hour of the cycle turns the sky and the world's tint.
            cycle.AddComponent<DayNightControl>();

            // The skirmish's tuning, on the object named as its comment asks (it also starts the graph tracker): the
            // buttons, windmills, miners and mine read their costs, health, speed, gold per trip, coins and caps from it.
            Build.Add<SkirmishModeBalance>(Build.Obj("SkirmishModeBalance"), "balanceData", Balance());
            // The Day/Hour canvas, which the HUD switches on in skirmish only (off elsewhere).
            GameObject hud = Build.Obj("SkirmishHUD");
            GameObject dayHour = Build.Obj("DayHourCanvas", hud.transform);
            dayHour.AddComponent<Canvas>();
            dayHour.SetActive(false);
            Build.Add<dayHourCanvas>(dayHour, "day", MenuUI.Label("Day", dayHour.transform, 0, 0, ""), "hour", MenuUI.Label("Hour", dayHour.transform, 0, 0, ""),
                "daysSurvived", MenuUI.Label("DaysSurvived", dayHour.transform, 0, 0, ""), "inColor", Color.white);
            IsSkirmishMode isSkirmish = hud.AddComponent<IsSkirmishMode>();
            Build.On(isSkirmish.onSkirmish, dayHour, "SetActive", true);
            Build.On(isSkirmish.onNotSkirmish, dayHour, "SetActive", false);

            // A windmill slot (bought with gold) and one that starts with its windmill, with the purchase buttons
            // that its buttons parent holds.
            Level.WorldButton<WindmillPurchase>("WindmillPurchase", world, -15, groundY + 3, 2f, "cost", 70f);
            Level.WorldButton<WindmillPurchase>("StartWindmill", world, 10, groundY + 3, 2f, "startWithWindmill", true);
            // The starting base already holds a hay pile.
            GameObject hay = Build.Obj("HayPile", world, 14, groundY + 1, 0);
            Build.Sprite(hay);
            Build.Add<SkirmishBuilding>(hay, "cost", 25f, "width", 2f, "houseType", SkirmishBuilding.HouseType.Haypile, "buildingName", "Hay pile");

            // A gold mine to the right with a miner cow that carries its gold to the windmill's depot.
            GameObject mine = Build.Obj("GoldMine", world, 22, groundY, 0);
            Build.Sprite(mine);
            Build.Add<GoldMine>(mine, "amountOfGoldInMine", 100);
            GameObject cow = Build.Obj("MinerCow", world, 14, groundY + 0.5f, 0);
            Build.Sprite(cow);
            Build.Box(cow, 1, 1);
            Rigidbody2D body = cow.AddComponent<Rigidbody2D>();
            body.isKinematic = true;
            Build.Add<UnitMovement>(cow, "speed", 6f);
            Build.Add<Game.Animation.SpriteAnimation>(cow, "walking", CowPart("walk"), "standing", CowPart("stand"),
                "animationParts", new List<Game.Animation.AnimationPart> { CowPart("happytosad"), CowPart("sadtohappy"), CowPart("frozen"), CowPart("feading") });
            Build.Add<MinerCow>(cow, "maxCowSpeed", 6f, "localSadnessArea", new Rect(0, 0, 0.1f, 0.1f));

            // Enemy towers: one by time with a cap, one by daily waves. Each can be attacked and destroyed like a queen.
            GameObject tower = EnemyTower("EnemySpawningTower", world, -35);
            GameObject point = Build.Obj("SpawnPoint", tower.transform, 0, 2, 0);
            Build.Add<EnemySpawningTower>(tower, "spawningPoint", point, "timeBetweenSpawns", 1f, "powerScaleCurve", AnimationCurve.Linear(0, 0, 1, 1),
                "spawnTypes", new List<EnemySpawningTower.SpawnType> { new EnemySpawningTower.SpawnType { avgPerSecond = 1, maxSpawned = 3 } });
            GameObject waveTower = EnemyTower("EnemyWaveSpawningTower", world, 35);
            GameObject wavePoint = Build.Obj("SpawnPoint", waveTower.transform, 0, 2, 0);
            Build.Add<EnemyWaveSpawningTower>(waveTower, "spawningPoint", wavePoint, "spawnsPerDay", 2,
                "dailyWaves", new List<EnemyWaveSpawningTower.DayWave> { new EnemyWaveSpawningTower.DayWave {
                    toSpawn = new List<EnemyWaveSpawningTower.SpawnType> { new EnemyWaveSpawningTower.SpawnType { numbertoSpawn = 4 } } } });
        }

        // A tower on the bunny layer (soldiers and arrows hit it) that its body holds in place, drawn by its child.
        static GameObject EnemyTower(string name, Transform world, float x)
        {
            GameObject tower = Build.Obj(name, world, x, groundY + 2, 0);
            tower.layer = CreaturePrefabs.bunnyLayer;
            Build.Sprite(Build.Obj("TowerSprite", tower.transform));
            tower.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            Build.Box(tower, 2, 4, true);
            Build.Add<EnemyTowerHealth>(tower, "maxHealth", 30f);
            return tower;
        }

        static SkirmishModeBalance.BalanceData Balance()
        {
            return new SkirmishModeBalance.BalanceData
            {
                buildingBalance = new SkirmishModeBalance.BalanceData.BuildingBalance
                {
                    windmillVariables = new SkirmishModeBalance.BalanceData.BuildingBalance.WindmillVariables { cost = 75, expansionPrices = new[] { 50, 100 }, windmillHp = 300, unitsLimitPerWindmill = 1 },
                    goldDepotVariables = new SkirmishModeBalance.BalanceData.BuildingBalance.GoldDepotVariables { miningLength = 3, cost = 35, cowSpeed = 6, maxGoldPerTrip = 30, health = 80, mineGoldPerVisualCoin = 20 },
                    soldierHouseVariables = new SkirmishModeBalance.BalanceData.BuildingBalance.SoldierHouseVariables { cost = 45, health = 120 },
                    archerHouseVariables = new SkirmishModeBalance.BalanceData.BuildingBalance.ArcherHouseVariables(),
                    hayPileVariables = new SkirmishModeBalance.BalanceData.BuildingBalance.HayPileVariables(),
                    springVariables = new SkirmishModeBalance.BalanceData.BuildingBalance.SpringVariables { cost = 30, springArmSize = 3, springAngle = 60, coolDown = 2 },
                    archeryTowerVariables = new SkirmishModeBalance.BalanceData.BuildingBalance.ArcheryTower()
                },
                globalBalance = new SkirmishModeBalance.BalanceData.GlobalBalance { unitStuff = new SkirmishModeBalance.BalanceData.GlobalBalance.UnitStuff { maxNumberOfUnits = 2 } }
            };
        }
    
        // ---------------------------------------------------------------- edit-mode tools (J32)
        // A level as the editor holds it while being laid out (run with --edit: Application.isPlaying false): a tile
        // group whose "tile up" box is ticked, sprites whose depth follows their height, an editor-only event, the
        // background's scenery and a pair of portals.
        [Scene("Demo Editor")]
        static void Editor()
        {
            GameObject camera = Build.Obj("Main Camera", null, 0, 0, CameraScript.camZPos);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographic = true;

            GameObject tiles = Build.Obj("Tiles");
            Build.Add<TileManager>(tiles, "tileSize", 1f, "tileUp", true);
            Build.Sprite(Build.Obj("Tile A", tiles.transform, 2.7f, 0.2f, 0));
            Build.Sprite(Build.Obj("Tile B", tiles.transform, 5.1f, 1.9f, 0));

            GameObject tree = Build.Obj("Tree", null, -3, 500, 0);
            Build.Sprite(tree);
            tree.AddComponent<yBasedZ>();

            GameObject marker = Build.Obj("EditorMarker", null, 0, 3, 0);
            Build.Sprite(marker);
            marker.SetActive(false);
            Build.On(Build.Add<EventOnEditor>(Build.Obj("EditorEvent")).onEditor, marker, "SetActive", true);

            // The background manager (its children shown) with hills it spreads 40 apart along the editor's range.
            GameObject background = Build.Obj("BackgroundManager");
            Build.Add<BackgroundManager>(background, "seed", 7);
            Build.Add<BackgroundElements>(Build.Obj("Hills", background.transform, 0, -3, 0), "sprites", new[] { Resources.Load<Sprite>("BGStuff/Hill") },
                "seed", 3, "distanceBetweenObjects", 40f);

            // The prefabs the makers' builders below copy, under a switched-off holder (the copies are switched on).
            GameObject prefabs = Build.Obj("Prefabs", null, 0, -20, 0);
            GameObject bush = Build.Obj("Bush", prefabs.transform);
            Build.Sprite(bush, "BGStuff/Bush");
            GameObject rock = Build.Obj("Rock", prefabs.transform);
            Build.Sprite(rock, "BGStuff/Rock");
            GameObject pine = Build.Obj("Pine", prefabs.transform);
            Build.Sprite(pine, "BGStuff/Pine");
            GameObject block = Build.Obj("GroundBlock", prefabs.transform);
            Build.Sprite(block, "Ground/Dirt");
            prefabs.SetActive(false);

            // More scenery the manager rebuilds each frame in edit mode, by seed (both remove themselves in play): bushes
            // and rocks at y -3.5, each its width plus 80 after the last (BackgroundGameobjectElement); pines every 100
            // at y -2 give or take 1, every other one mirrored (BackgroundPrefabs).
            Build.Add<BackgroundGameobjectElement>(Build.Obj("Bushes", background.transform), "gameObjects", new[] { bush, rock },
                "distanceBetweenObjects", 80f, "yPos", -3.5f, "seed", 5);
            Build.Add<BackgroundPrefabs>(Build.Obj("Pines", background.transform), "prefabs", new[] { pine }, "distanceBetweenObjects", 100f,
                "randomVariation", new Vector3(0, 1, 0), "yPos", -2f, "flipType", BackgroundPrefabs.FlipType.AlternateFlip, "seed", 9);
            // A row of 4 clouds from x -10, each overlapping the last by 0.25, every other one mirrored, to drift at 0.3:
            // its update box ticked, BGCloudSpawner builds it in edit mode (and unticks the box).
            Build.Add<Game.BackGround.BGCloudSpawner>(Build.Obj("Clouds", background.transform, -10, 6, 0), "numberOfClouds", 4, "bgCloudSpeed", 0.3f,
                "cloudSprite", Resources.Load<Sprite>("BGStuff/Cloud"), "xOffset", 0.25f, "updateClouds", true);

            // The ground tiler, its update box ticked: in edit mode it lays 8 blocks 2 deep from x -20 (0.625 apart, each
            // with one of the two sprites, by its seed) and sizes its box over the top row.
            GameObject ground = Build.Obj("Ground", null, -20, -5, 0);
            Build.Box(ground, 1, 1);
            Build.Add<Game.BackGround.GroundSpawners>(ground, "numberOfBlocks", 8, "groundDepth", 2, "groundPrefab", block,
                "groundSprites", new[] { Resources.Load<Sprite>("Ground/Grass1"), Resources.Load<Sprite>("Ground/Grass2") }, "updateGround", true);

            // A title being authored, its double-size box ticked: DoubleFontSizer doubles its font size (20) and its box
            // and halves its scale.
            Text title = MenuUI.Label("Title", MenuUI.Canvas("TitleCanvas").transform, 0, 200, "Bunny Castle");
            title.fontSize = 20;
            title.rectTransform.sizeDelta = new Vector2(300, 40);
            Build.Add<DoubleFontSizer>(title.gameObject, "doubleSize", true);

            // A pair of local portals whose pieces the portal manager lays out live from its inspector values
            // (width 5: borders at x -2.6/2.6 scaled 0.2, back border 5.4 wide).
            GameObject portals = Build.Obj("Portals", null, 10, 0, 0);
            Build.Add<PortalManager>(portals, "portalWidth", 5f, "portal1", PortalPieces("Portal1", portals.transform, 0, 5f), "portal2", PortalPieces("Portal2", portals.transform, 8, 5f));
        }

        // The portal mesh stands as the manager's edit-mode layout leaves it in a saved scene: below the holder, turned
        // over, as wide as the portal.
        internal static PortalManager.PortalSettings PortalPieces(string name, Transform parent, float y, float width)
        {
            GameObject holder = Build.Obj(name, parent, 0, y, 0);
            GameObject portal = Build.Obj("Portal", holder.transform);
            portal.transform.localPosition = new Vector3(0, -0.5069f, 0);
            portal.transform.localEulerAngles = new Vector3(0, 0, 180);
            portal.transform.localScale = new Vector3(width, 1.617f, 1);
            Build.Box(portal, 1, 1, true);
            // The portal's particles, whose trail material the play-time setup picks.
            Build.Obj("Particles", portal.transform).AddComponent<ParticleSystemRenderer>();
            PortalManager.PortalSettings p = new PortalManager.PortalSettings { portalHolder = holder.AddComponent<LocalPortalHolder>(), portal = portal.AddComponent<MeshRenderer>() };
            p.leftBorder = Build.Sprite(Build.Obj("LeftBorder", holder.transform));
            p.rightBorder = Build.Sprite(Build.Obj("RightBorder", holder.transform));
            p.backBorder = Build.Sprite(Build.Obj("BackBorder", holder.transform));
            return p;
        }
}
}
