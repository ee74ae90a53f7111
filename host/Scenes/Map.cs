// The world map ("Map"): a village per campaign level, linked along the levels' nextLevel chain in rows that wind
// back and forth (right/left along a row, up to the next row), the person who walks the links (MapPerson), the camera
// that follows them (MapFollowCamera, with UnitControl for clicks on the GUI layer), the level window with the three
// medal goals, the play button, the cheat listener, a button to the quest book, a help sign whose tooltip shows while
// hovered and an animated button back to the start screen.
// The quest book ("QuestBook"): LevelSelectionBook with its world buttons on the main page, a page per world whose
// level list (LevelSelectionLevelSelector) and level window (LevelWindow + LoadWindowLevel) come from one template,
// and the buttons and logo that drop away while the book is shown (with the settings button, shown while the book is
// there), a locked entry for the world still to come, and the unlock played on the next world's lock after a world's
// last level is won. It is a scene of its own because its LevelWindow and keys would fight the walking person's (both
// write the static LevelWindow.level).
using System.Collections.Generic;
using Builders;
using Game.Animation;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Map
    {
        public const float villageSpacing = 4f;
        public const int villagesPerRow = 10;

        // The campaign: the first level and every level unlocked by another, in nextLevel order.
        public static List<LevelManager.Level> CampaignLevels()
        {
            List<LevelManager.Level> campaign = new List<LevelManager.Level>();
            bool found;
            LevelManager.Level level = LevelManager.levels[0];
            while (level != null && !campaign.Contains(level))
            {
                campaign.Add(level);
                level = LevelManager.GetLevel(level.nextLevel, out found);
                if (!found || level.unlockLevel == string.Empty)
                    level = null;
            }
            return campaign;
        }

        // Where the village of the i-th campaign level stands.
        public static Vector2 VillagePosition(int i)
        {
            int row = i / villagesPerRow, column = i % villagesPerRow;
            if (row % 2 == 1)
                column = villagesPerRow - 1 - column;
            return new Vector2(column * villageSpacing, row * villageSpacing);
        }

        [Scene("Map")]
        static void BuildMap()
        {
            GameObject camera = Build.Obj("Main Camera", null, 0, 0, -10);
            camera.tag = "MainCamera";
            Camera cam = camera.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 5;
            Build.Add<MapFollowCamera>(camera);
            Build.Add<UnitControl>(camera, "GUI", (LayerMask)LayerMasks.guiLayerMask, "SelectableObjects", (LayerMask)0);

            // Villages first (the person's serialized start village is the first one).
            GameObject villagesRoot = Build.Obj("Villages");
            List<LevelManager.Level> campaign = CampaignLevels();
            MapVillage[] villages = new MapVillage[campaign.Count];
            for (int i = 0; i < campaign.Count; i++)
            {
                Vector2 p = VillagePosition(i);
                GameObject go = Build.Obj(campaign[i].levelName, villagesRoot.transform, p.x, p.y, 0);
                go.layer = LayerMasks.layerIndexOfGUI;
                Build.Sprite(go, "Sprites/Map/Village");
                Build.Box(go, 1.5f, 1.5f);
                GameObject road = Build.Obj("Road", go.transform);
                Build.Sprite(road, "Sprites/Map/Road");
                villages[i] = Build.Add<MapVillage>(go, "levelName", campaign[i].levelName, "unlockRoads", road);
            }
            for (int i = 0; i + 1 < villages.Length; i++)
            {
                Vector2 delta = VillagePosition(i + 1) - VillagePosition(i);
                MapVillage a = villages[i], b = villages[i + 1];
                if (delta.y > 0) { a.up = b; b.down = a; }
                else if (delta.x > 0) { a.right = b; b.left = a; }
                else { a.left = b; b.right = a; }
            }

            GameObject person = Build.Obj("MapPerson", null, 0, 0, -1);
            Build.Sprite(person, "Sprites/Map/Person");
            Build.Add<MapPerson>(person, "_currentVillage", villages[0]);

            // The window and the play button ride with the camera (z 0 in the world).
            LevelWindowObject(camera.transform, 0, -3.3f);
            PlayButton(camera.transform, 6.5f, -3.3f);
            // To the quest book.
            GameObject book = Build.Obj("QuestBook", camera.transform, -6.5f, -3.3f, 10);
            book.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(book, "Sprites/Map/QuestBook");
            Build.Box(book, 2f, 1f);
            Build.Add<GameStart>(book, Look("Sprites/Map/QuestBook", "levelToLoad", "QuestBook"));

            // Back to the start screen: an animated in-world button (AnimatedButton swaps the looped frames on hover and
            // press) whose release loads it through the circle transition (CanvasButtonScript.LoadLevel).
            GameObject back = Build.Obj("BackButton", camera.transform, -6.5f, 3.3f, 10);
            back.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(back, "Sprites/Map/Back");
            Build.Box(back, 2f, 1f);
            back.AddComponent<LoopedAnimation>();
            CanvasButtonScript toStart = Build.Add<CanvasButtonScript>(back, "levelToLoad", LevelLoader.LevelName.StartScreen);
            AnimatedButton backButton = Build.Add<AnimatedButton>(back, "unselected", Frames("Sprites/Map/Back", 2),
                "mouseOver", Frames("Sprites/Map/BackHighlight", 2), "mouseDown", Frames("Sprites/Map/BackPressed", 1));
            Build.On(backButton.onRelease, toStart, "LoadLevel");

            // The help sign: its tooltip (the map's keys) shows only while the mouse is over it (EnableOnMouseOver).
            GameObject help = Build.Obj("Help", camera.transform, 6.5f, 3.3f, 10);
            help.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(help, "Sprites/Map/Help");
            Build.Box(help, 1f, 1f);
            Text tooltip = UIText("HelpTooltip", help.transform, -2.5f, -1f);
            tooltip.text = "A/D/W/S: walk the roads\nReturn: play the level";
            tooltip.gameObject.SetActive(false);
            Build.Add<EnableOnMouseOver>(help, Look("Sprites/Map/Help", "toEnable", tooltip.gameObject));

            Build.Add<MapCheats>(Build.Obj("MapCheats"));
        }

        public static readonly string[] worldPages = System.Enum.GetNames(typeof(WorldType));

        // The campaign split into one page of levels per world, in order.
        public static List<string>[] WorldLevels()
        {
            List<LevelManager.Level> campaign = CampaignLevels();
            int perWorld = (campaign.Count + worldPages.Length - 1) / worldPages.Length;
            List<string>[] worlds = new List<string>[worldPages.Length];
            for (int w = 0; w < worlds.Length; w++)
            {
                worlds[w] = new List<string>();
                for (int i = w * perWorld; i < campaign.Count && i < (w + 1) * perWorld; i++)
                    worlds[w].Add(campaign[i].levelName);
            }
            return worlds;
        }

        [Scene("QuestBook")]
        static void BuildQuestBook()
        {
            // The game camera the book measures its pages against (held still), with UnitControl for clicks.
            GameObject camera = Build.Obj("Main Camera", null, 0, 0, CameraScript.camZPos);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographic = true;
            Build.Add<OrthoSize>(camera);
            Build.Add<CameraScript>(camera, "movementAllowed", false, "screenEdgeMouseScreenFactor", AnimationCurve.Linear(0, 0, 1, 1));
            Build.Add<UnitControl>(camera, "GUI", (LayerMask)LayerMasks.guiLayerMask, "SelectableObjects", (LayerMask)0);

            // What drops away while the book is shown: the buttons (open the book, back to the map) and the logo.
            GameObject buttons = Build.Obj("Buttons", null, 0, -4);
            GameObject logo = Build.Obj("Logo", null, 0, 6);
            Build.Sprite(logo, "Sprites/GUI/Menu/Logo");

            GameObject root = Build.Obj("LevelSelectionBook");
            LevelSelectionBook book = root.AddComponent<LevelSelectionBook>();
            GameObject template = PageTemplate(root.transform);

            // The main page: a button per world. Then a page per world with its levels.
            GameObject mainPage = Build.Obj("MainPage", root.transform);
            LevelSelectionPage main = Build.Add<LevelSelectionPage>(mainPage, "pageID", "MainPage");
            mainPage.AddComponent<LevelSelectionHelper>();
            List<string>[] worlds = WorldLevels();
            for (int w = 0; w < worldPages.Length; w++)
            {
                GameObject pageObject = Build.Obj(worldPages[w], root.transform);
                pageObject.AddComponent<LevelSelectionHelper>();
                LevelSelectionPage page = Build.Add<LevelSelectionPage>(pageObject, "pageID", worldPages[w], "levels", worlds[w]);
                Build.Set(page, "belongingButton", WorldButton(mainPage.transform, worldPages[w], -8 + 3.2f * w, 0, page));
            }

            Build.Set(book, "currentPage", main, "levelSelectionPage", template, "hideButtons", buttons, "hideLogo", logo,
                "dropCurve", AnimationCurve.Linear(0, 0, 1, 1));

            Build.On(MenuButton("OpenBook", buttons.transform, -3, 0).onClick, book, "Show");
            ButtonEvent toMap = MenuButton("Map", buttons.transform, 3, 0);
            Build.On(toMap.onClick, toMap, "OpenMap");
            Build.On(MenuButton("Back", root.transform, -11, 7).onClick, book, "Back");

            // The settings button, among the buttons that drop away: SettingsInStartScreen shows it only while a book is
            // there; it opens the settings panel on the menu canvas.
            GameObject settings = Build.Obj("SettingsInStartScreen", buttons.transform);
            settings.AddComponent<SettingsInStartScreen>();
            ButtonEvent showSettings = MenuButton("Settings", settings.transform, 0, 0);
            Build.On(showSettings.onClick, showSettings, "ShowSettings");
            MenuUI.Settings(MenuUI.Canvas("MenuCanvas").transform);

            // The world still to come, below the others on the main page: its entry stays locked ("LOCKED!", LockedButton).
            GameObject comingSoon = Build.Obj("ComingSoon", mainPage.transform, 0, -3);
            comingSoon.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(comingSoon, "Sprites/QuestBook/ComingSoon");
            Build.Box(comingSoon, 2.5f, 1.5f);
            Build.Add<LockedButton>(comingSoon, Look("Sprites/QuestBook/ComingSoon"));

            // The unlock (LevelSelectionBook.Start, back from a world's last level won): placed over the next world's
            // lock, whose place it takes, the animated lock turns its key and the chain (switched on 2.1 s in) grows and fades.
            GameObject unlock = Build.Obj("WorldUnlockAnimation");
            GameObject unlockLock = Build.Obj("UnlockLock", unlock.transform);
            Build.Sprite(unlockLock, "Sprites/QuestBook/Lock");
            OneTimeAnimation keyTurn = Build.Add<OneTimeAnimation>(unlockLock, "playOnStart", false, "destroyOnEnd", false,
                "animationParts", Frames("Sprites/QuestBook/Unlock", 4));
            unlockLock.SetActive(false);
            GameObject chain = Build.Obj("ChainLock", unlock.transform);
            Build.Sprite(chain, "Sprites/QuestBook/Chain");
            Build.Add<ScaleOverTime>(chain, "animationCurve", AnimationCurve.Linear(0, 1, 1, 2), "speedMulti", 1f, "scaleMulti", 1f).enabled = false;
            Build.Add<AlphaOverTime>(chain, "time", 1f, "tintCurve", AnimationCurve.Linear(0, 1, 1, 0)).enabled = false;
            chain.SetActive(false);
            Build.Add<WorldUnlockAnimation>(unlock, "unlockLock", keyTurn, "chainLock", chain);
        }

        // A world on the main page: its lock and open looks, the animation while hovered, the page it opens.
        static LevelSelectionWorldButton WorldButton(Transform mainPage, string world, float x, float y, LevelSelectionPage page)
        {
            GameObject go = Build.Obj(world + "Button", mainPage, x, y);
            go.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(go, "Sprites/QuestBook/" + world);
            Build.Box(go, 2.5f, 2.5f);
            go.AddComponent<LoopedAnimation>();
            GameObject worldLock = Build.Obj("Lock", go.transform);
            Build.Sprite(worldLock, "Sprites/QuestBook/Lock");
            GameObject worldUnlock = Build.Obj("Open", go.transform);
            GameObject selectionBox = Build.Obj("SelectionBox", go.transform);
            Build.Sprite(selectionBox, "Sprites/QuestBook/SelectionBox");
            return Build.Add<LevelSelectionWorldButton>(go, "worldLock", worldLock, "worldUnlock", worldUnlock,
                "worldAnim", go.GetComponent<LoopedAnimation>(), "selectionBox", selectionBox.AddComponent<LoopedAnimation>(),
                "idleSprite", Resources.Load<Sprite>("Sprites/QuestBook/" + world), "lockedSprite", Resources.Load<Sprite>("Sprites/QuestBook/" + world + "Locked"),
                "page", page, "offset", Vector3.zero);
        }

        // What each world page instantiates (kept inactive): the level list with its row template and arrow on the
        // left, the level window and its play button on the right.
        static GameObject PageTemplate(Transform book)
        {
            GameObject template = Build.Obj("LevelPage", book);
            template.SetActive(false);
            GameObject selectorObject = Build.Obj("LevelSelector", template.transform, -6, 0);
            ((RectTransform)selectorObject.AddComponent<RectTransform>()).sizeDelta = new Vector2(8, 8);
            GameObject list = Build.Obj("LevelList", selectorObject.transform);
            list.AddComponent<RectTransform>();
            GameObject arrow = Build.Obj("Arrow", selectorObject.transform, -3, 0);
            Build.Sprite(arrow, "Sprites/QuestBook/Arrow");

            GameObject row = Build.Obj("Level", selectorObject.transform);
            row.AddComponent<RectTransform>();
            ((RectTransform)row.transform).sizeDelta = new Vector2(6, 1.2f);
            row.layer = LayerMasks.layerIndexOfGUI;
            Build.Box(row, 6, 1.2f);
            UIText("Text", row.transform, 0, 0);
            GameObject skull = Build.Obj("Skull", row.transform);
            skull.AddComponent<RectTransform>();
            Image skullImage = skull.AddComponent<Image>();
            skull.SetActive(false);
            Build.Add<LevelSelectionLevel>(row, "skullIndicator", skullImage);

            LevelWindow window = LevelWindowObject(template.transform, 4, 1);
            GameObject play = Build.Obj("Play", template.transform, 4, -3);
            play.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(play, "Sprites/QuestBook/Play");
            Build.Box(play, 2f, 1f);
            Build.Add<LoadWindowLevel>(play, Look("Sprites/QuestBook/Play"));

            Build.Add<LevelSelectionLevelSelector>(selectorObject, "levelSelection", row, "lvlList", list.transform,
                "levelArrow", arrow.transform, "yDeltaBetweenLevelSelectors", -1.5f, "levelWindow", window);
            return template;
        }

        static ButtonEvent MenuButton(string name, Transform parent, float x, float y)
        {
            GameObject go = Build.Obj(name, parent, x, y);
            go.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(go, "Sprites/GUI/Menu/" + name);
            Build.Box(go, 2.5f, 1f);
            return Build.Add<ButtonEvent>(go, Look("Sprites/GUI/Menu/" + name, "alwaysOnText", true));
        }

        // The level window: the level's name, each medal goal's text and medal (earned: the medal; not yet: the empty
        // medal), the all-medals backplate, and the panel shown for levels without medals.
        public static LevelWindow LevelWindowObject(Transform parent, float x, float y)
        {
            GameObject window = Build.Obj("LevelWindow", parent, x, y, parent.GetComponent<Camera>() ? 10 : 0);
            GameObject description = Build.Obj("Description", window.transform);
            Text levelName = UIText("LevelName", window.transform, 0, 1.2f);
            GameObject medals = Build.Obj("Medals", window.transform);
            LevelWindow.StarVisualizer[] goals = new LevelWindow.StarVisualizer[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject goal = Build.Obj("Goal" + (i + 1), medals.transform, -1.5f, 0.4f - i * 0.8f);
                GameObject medal = Build.Obj("Medal", goal.transform, -1f, 0);
                goals[i] = new LevelWindow.StarVisualizer { text = UIText("Text", goal.transform, 1f, 0), starVisualiser = medal.AddComponent<SpriteRenderer>() };
            }
            GameObject noMedals = Build.Obj("NoMedals", window.transform);
            UIText("Text", noMedals.transform, 0, 0).text = "Story level: no medals";
            GameObject backplate = Build.Obj("TripleStarBackplate", medals.transform);
            Build.Sprite(backplate, "Sprites/Map/TripleStarBackplate");
            GameObject highlight = Build.Obj("CastleHighlight", window.transform);
            return Build.Add<LevelWindow>(window, "descriptionWindow", description,
                "firstVisualizer", goals[0], "secondVisualizer", goals[1], "thirdVisualizer", goals[2],
                "castleHighlight", Build.Sprite(highlight, "Sprites/Map/CastleHighlight"),
                "medalsParent", medals, "noMedalsParent", noMedals, "levelName", levelName,
                "tripleStarBackplate", backplate);
        }

        static void PlayButton(Transform parent, float x, float y)
        {
            GameObject play = Build.Obj("MapPlayButton", parent, x, y, 10);
            play.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(play, "Sprites/Map/Play");
            Build.Box(play, 2f, 1f);
            play.AddComponent<LoopedAnimation>();
            Build.Add<MapPlayButton>(play,
                "unselected", Frames("Sprites/Map/Play", 2),
                "mouseOver", Frames("Sprites/Map/PlayHighlight", 2),
                "mouseDown", Frames("Sprites/Map/PlayPressed", 1));
        }

        // An in-world Button's looks (idle, pressed, hovered) and label offset, then its other inspector values.
        static object[] Look(string sprite, params object[] fields)
        {
            List<object> all = new List<object> { "unselected", Resources.Load<Sprite>(sprite), "selected", Resources.Load<Sprite>(sprite + "Pressed"),
                "mouseOver", Resources.Load<Sprite>(sprite + "Highlight"), "offset", Vector3.zero };
            all.AddRange(fields);
            return all.ToArray();
        }

        static List<SpriteFrame> Frames(string path, int count)
        {
            return Build.Frames(path + "_", count, 0.25f);
        }

        static Text UIText(string name, Transform parent, float x, float y)
        {
            GameObject go = Build.Obj(name, parent, x, y);
            go.AddComponent<RectTransform>();
            return go.AddComponent<Text>();
        }
    }
}
