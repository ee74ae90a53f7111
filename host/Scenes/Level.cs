// The plain layout every level scene holds (one builder for all names in LevelManager.levels): the game camera with
// its scripts and the player's controls, the level state (PlayerScript), the ground units and bunnies stand on, the
// castle with its unit buttons and farm, the bunny spawner and the pre-game screen. Level content (objectives,
// devices, bosses) is added by the builders of those levels on top of Level.Plain.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Builders;
using Game.AI;
using Game.Spawning;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Level
    {
        // An in-world button: a sprite and a box on the GUI layer that UnitControl clicks.
        public static T WorldButton<T>(string name, Transform parent, float x, float y, float size, params object[] fields) where T : Component
        {
            GameObject button = Build.Obj(name, parent, x, y, 0);
            button.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(button);
            Build.Box(button, size, size);
            return Build.Add<T>(button, fields);
        }

        // An in-world button on the castle.
        public static T UnitButton<T>(GameObject castle, string name, float x, params object[] fields) where T : Component
        {
            return WorldButton<T>(name, castle.transform, x, 1.5f, 0.9f, fields);
        }

        // Ground top as the units' code has it (SetSpriteToGround, AiHelper).
        public const float groundY = -4.422376f;
        public const float castleX = 0f;
        public const float levelMin = -40f, levelMax = 40f;
        // The level whose ends join: its camera loops (CameraScriptLoopable), and what crosses an end comes out at the other.
        public const string loopedLevel = "Loopa";

        // Every level name, and the scenes a level loads additively, that no other builder claims by name.
        static string[] Names()
        {
            HashSet<string> claimed = new HashSet<string>(typeof(Level).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Select(m => m.GetCustomAttribute<SceneAttribute>()).Where(a => a != null && a.NamesFrom == null)
                .SelectMany(a => a.names));
            return LevelManager.levels.Select(l => l.levelName)
                .Concat(new[] { LevelLoader.LevelStringName(LevelLoader.LevelName.LevelBackground), LevelLoader.LevelStringName(LevelLoader.LevelName.UI) })
                .Where(n => !claimed.Contains(n)).Distinct().ToArray();
        }

        [Scene(NamesFrom = nameof(Names))]
        static void LevelScene(string sceneName)
        {
            // The backdrop and pause UI scenes, when nobody else builds them, are loaded but hold nothing.
            if (sceneName == LevelLoader.LevelStringName(LevelLoader.LevelName.LevelBackground) || sceneName == LevelLoader.LevelStringName(LevelLoader.LevelName.UI))
                return;
            Layout l = Plain(sceneName);
            // The game's levels have a farm (the demo levels of other builders place their own where they need one).
            l.farm = Farm(l.world.transform);
            // A world's last level (before the last world) leads back to the quest book, where the next world unlocks
            // (EndGameCanvas.NextLevel).
            List<string>[] worlds = Map.WorldLevels();
            if (worlds.Take(worlds.Length - 1).Any(w => w.Count > 0 && w[w.Count - 1] == sceneName))
                l.player.GetComponent<PlayerScript>().levelStuff.goToWorldSelectionOnEnd = true;

            // Outside services (helper HE, host/Scenes/Services.cs): the first level, the tutorial, grants its achievement when won,
            // and names its width (the recording places everything within it).
            if (sceneName == LevelManager.levels[0].levelName)
            {
                Services.Achievement(SteamManager.AchivementType.tutorial, true);
                LevelScripting.FarmerTutorialAt(l.farm);
                Build.Add<OverideBackgroundSize>(Build.Obj("BackgroundSize"), "backgroundBound", new Bound1D(levelMin, levelMax));
            }
        }

        public class Layout
        {
            public GameObject camera, player, world, ground, castle, farm, preGame;
        }

        // The farm west of the castle (LevelScene adds it): its house holds the farmer button, its wheat grows on the ground.
        public const float farmHouseX = -10f;

        // The objects every level holds. What a level changes (gold, bunny cap, bound) it sets on the returned objects.
        public static Layout Plain(string sceneName)
        {
            Layout l = new Layout();

            // Camera: the rig (CameraScript with its OrthoSize, in the looped level CameraScriptLoopable, which copies the
            // camera below it; UnitControl works through it) moves along x at the height OrthoSize gives it (the middle of
            // its minDimensions); the view below it (Camera) holds the ScreenShake that the bomb, the giant's stomp and
            // the queen shake.
            l.camera = Build.Obj("Main Camera", null, 0, 0, CameraScript.camZPos);
            GameObject view = Build.Obj("Camera", l.camera.transform);
            view.tag = "MainCamera";
            view.AddComponent<Camera>().orthographic = true;
            Build.Add<ScreenShake>(view);
            object[] scroll = { "minXPosition", levelMin, "maxXPosition", levelMax, "screenEdgeMouseScreenFactor", AnimationCurve.Linear(0, 0, 1, 1) };
            if (sceneName == loopedLevel)
                Build.Add<CameraScriptLoopable>(l.camera, scroll);
            else
                Build.Add<CameraScript>(l.camera, scroll);
            Build.Add<UnitControl>(l.camera, "GUI", (LayerMask)LayerMasks.guiLayerMask, "SelectableObjects", (LayerMask)0);

            // Level state and its helpers; the pause script loads the UI scene, which holds the level's HUD
            // (host/Scenes/Hud.cs), whose minimap marks up to 20 bunnies.
            l.player = Build.Obj("GameManager");
            Build.Add<PlayerScript>(l.player, "intialGold", 100f).levelStuff.bunniesToMarkOnMap = 20;
            Build.Add<PauseScript>(l.player);
            Build.Add<LoadBG>(l.player);
            Build.Add<CheatManager>(l.player);
            // The backdrop's manager: its world is the world of the quest book's page the level is on (Map.WorldLevels;
            // other levels are of the first world), which picks the world's music.
            int world = System.Array.FindIndex(Map.WorldLevels(), levels => levels.Contains(sceneName));
            Build.Add<BackgroundManager>(Build.Obj("BackgroundManager"), "worldType", (WorldType)Mathf.Max(world, 0));
            // The recording's replay (key U), an editor tool: it removes itself outside the editor, later copies too.
            Build.Add<GamePlayback>(Build.Obj("PlayBacker"), "visuals", Viewer.PlaybackVisuals());

            // The hold-R restart bar: an Image filling up with a Text below it.
            GameObject canvas = Build.Obj("Canvas");
            canvas.AddComponent<Canvas>();
            GameObject restart = Build.Obj("RestartShortcut", canvas.transform);
            restart.AddComponent<RectTransform>();
            restart.AddComponent<Image>();
            GameObject restartText = Build.Obj("Text", restart.transform);
            restartText.AddComponent<RectTransform>();
            restartText.AddComponent<Text>().text = "Restarting";
            restart.AddComponent<RestartShortcut>();

            // The world: the ground (its pieces, layer 13, have their top at the units' ground height) and the castle.
            l.world = Build.Obj("World");
            l.ground = Build.Obj("Ground", l.world.transform, 0, groundY, 0);
            Sprite groundSprite = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 16);
            Build.Add<GroundSpriteCreator>(l.ground, "groundSprites", new List<Sprite> { groundSprite }, "numberOfBlocksPerChunck", 4, "chunkDepth", 1);
            l.castle = Castle(l.world.transform);

            // The project's collision matrix for arrows: they hit only bunnies and the ground.
            for (int layer = 0; layer < 32; layer++)
                if (layer != CreaturePrefabs.bunnyLayer && layer != CreaturePrefabs.groundLayer)
                    Physics2D.IgnoreLayerCollision(UnitPrefabs.arrowLayer, layer);
            // Bunnies pass through the flags and their buttons.
            Physics2D.IgnoreLayerCollision(CreaturePrefabs.bunnyLayer, UnitPrefabs.guiLayer);
            Physics2D.IgnoreLayerCollision(CreaturePrefabs.bunnyLayer, UnitPrefabs.flagLayer);

            // Bunnies come from the spawner: the count by the game's difficulty, kept a safe distance from the castle.
            GameObject spawner = Build.Obj("RandomBunnySpawner", l.world.transform, castleX, groundY, 0);
            Build.Add<RandomBunnySpawner>(spawner, "useGameDifficulty", true, "safeDistance", 8f);

            // The pre-game screen holds time at 0 until Return or its button releases the level.
            l.preGame = Build.Obj("PreGameScreen");
            l.preGame.AddComponent<Canvas>();
            GameObject description = Build.Obj("LevelDescription", l.preGame.transform);
            description.AddComponent<RectTransform>();
            Text descriptionText = description.AddComponent<Text>();
            PreGameScreen preGameScreen = Build.Add<PreGameScreen>(l.preGame, "levelDescription", descriptionText);
            GameObject release = Build.Obj("StartButton", l.preGame.transform);
            release.AddComponent<RectTransform>();
            release.AddComponent<Image>();
            Build.On(release.AddComponent<UnityEngine.UI.Button>().onClick, preGameScreen, "RelaseGame");

            return l;
        }

        // The castle with its unit buttons (GUI layer); bought units are placed under the castle's parent.
        public static GameObject Castle(Transform world)
        {
            GameObject castle = Build.Obj("Castle", world, castleX, groundY, 0);
            castle.AddComponent<Game.Castle.Gate>();
            UnitButton<SoldierHigher>(castle, "SoldierHigher", -1.5f, "SoldierCost", 20f);
            UnitButton<ArrowHigher>(castle, "ArrowHigher", -0.5f, "SoldierCost", 30f, "soldier", Resources.Load<GameObject>("Units/Archer/Archer"));
            UnitButton<CarrotHigher>(castle, "CarrotHigher", 0.5f, "SoldierCost", 15f, "soldier", Resources.Load<GameObject>("Units/CarrotPerson/CarrotMan"));
            // The generic buyer here hires a builder, placed at random beside the castle.
            UnitButton<GenericHigher>(castle, "GenericHigher", 1.5f, "SoldierCost", 25f, "unitPrefab", Resources.Load<GameObject>("Units/Builder/Builder"));

            // A wall east of the castle, bought by the button above it: hidden until bought; then it blocks units.
            GameObject wall = Build.Obj("Wall", world, 5f, groundY + 1f, 0);
            wall.layer = LayerMasks.layerIndexOfAllObsticle;
            Build.Sprite(wall);
            Build.Box(wall, 0.5f, 2f);
            GameObject wallButton = Build.Obj("WallPurchase", world, 5f, groundY + 3f, 0);
            wallButton.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(wallButton);
            Build.Box(wallButton, 0.9f, 0.9f);
            Build.Add<PurchaseGameobjectActivation>(wallButton, "obj", wall, "cost", 25f);
            return castle;
        }

        // The farm: six wheats 1.2 apart ending beside the farm house, and the house's farmer button (GUI layer).
        public static GameObject Farm(Transform world)
        {
            GameObject farmHouse = Build.Obj("FarmHouse", world, farmHouseX, groundY, 0);
            GameObject farmObject = Build.Obj("Farm", farmHouse.transform, -8f, 0, 0);
            for (int i = 0; i < 6; i++)
            {
                GameObject wheat = Build.Obj("Wheat" + i, farmObject.transform, 1.2f * i, 0, 0);
                wheat.layer = UnitPrefabs.wheatLayer;
                Build.Sprite(wheat, "Sprites/Farm-Farmer/Wheat/Wheat_Full");
                Build.Box(wheat, 1, 1, true);
                wheat.AddComponent<WheatInstance>();
            }
            Game.AI.Farm farm = Build.Add<Game.AI.Farm>(farmObject, "distanceBetweenWheats", 1.2f, "width", 6, "customWheatSetup", true);
            GameObject farmerButton = Build.Obj("FarmerHigher", farmHouse.transform, 0, 2.5f, 0);
            farmerButton.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(farmerButton);
            Build.Box(farmerButton, 0.9f, 0.9f);
            Build.Add<FarmerHigher>(farmerButton, "farm", farm, "farmerCost", 10f);
            return farmHouse;
        }
    }
}
