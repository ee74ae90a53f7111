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
        // Ground top as the units' code has it (SetSpriteToGround, AiHelper).
        public const float groundY = -4.422376f;
        public const float castleX = 0f;
        public const float levelMin = -40f, levelMax = 40f;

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
            Plain(sceneName);
        }

        public class Layout
        {
            public GameObject camera, player, world, ground, castle, preGame;
        }

        // The objects every level holds. What a level changes (gold, bunny cap, bound) it sets on the returned objects.
        public static Layout Plain(string sceneName)
        {
            Layout l = new Layout();

            // Camera: CameraScript needs OrthoSize and a Camera below it; UnitControl works through it.
            l.camera = Build.Obj("Main Camera", null, 0, 0, CameraScript.camZPos);
            l.camera.tag = "MainCamera";
            Camera cam = l.camera.AddComponent<Camera>();
            cam.orthographic = true;
            Build.Add<OrthoSize>(l.camera);
            Build.Add<CameraScript>(l.camera, "minXPosition", levelMin, "maxXPosition", levelMax,
                "screenEdgeMouseScreenFactor", AnimationCurve.Linear(0, 0, 1, 1));
            Build.Add<UnitControl>(l.camera, "GUI", (LayerMask)LayerMasks.guiLayerMask, "SelectableObjects", (LayerMask)0);

            // Level state and its helpers.
            l.player = Build.Obj("GameManager");
            Build.Add<PlayerScript>(l.player, "intialGold", 100f);
            Build.Add<PauseScript>(l.player);
            Build.Add<LoadBG>(l.player);
            Build.Add<CheatManager>(l.player);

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

            // The world: ground (layer 13, its top at the units' ground height) and the castle.
            l.world = Build.Obj("World");
            l.ground = Build.Obj("Ground", l.world.transform, 0, groundY - 5f, 0);
            l.ground.layer = 13;
            Build.Box(l.ground, levelMax - levelMin, 10f);
            l.castle = Castle(l.world.transform);

            // Bunnies come from the spawner: the count by the game's difficulty, kept a safe distance from the castle.
            GameObject spawner = Build.Obj("RandomBunnySpawner", l.world.transform, castleX, groundY, 0);
            Build.Add<RandomBunnySpawner>(spawner, "useGameDifficulty", true, "safeDistance", 8f);

            // The pre-game screen holds time at 0 until Return or its button releases the level.
            l.preGame = Build.Obj("PreGameScreen");
            l.preGame.AddComponent<Canvas>();
            GameObject description = Build.Obj("LevelDescription", l.preGame.transform);
            description.AddComponent<RectTransform>();
            Text descriptionText = description.AddComponent<Text>();
            Build.Add<PreGameScreen>(l.preGame, "levelDescription", descriptionText);

            return l;
        }

        // The castle with its unit buttons (GUI layer); bought units are placed under the castle's parent.
        public static GameObject Castle(Transform world)
        {
            GameObject castle = Build.Obj("Castle", world, castleX, groundY + 1.25f, 0);
            castle.AddComponent<Game.Castle.Gate>();
            return castle;
        }
    }
}
