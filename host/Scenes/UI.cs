// The "UI" scene every level loads additively (PauseScript.Start -> PauseMenu.Intialize): the pause menu with its
// confirm panels, the settings (volume sliders, difficulty) and the credits, all below the PauseMenu object, which
// shows itself only while paused; the mute button on a root of its own (it keeps itself across scenes); and the UI
// camera with the minimap and the level's HUD (host/Scenes/Hud.cs).
// MenuUI holds the uGUI pieces this scene and the start screen share.
using Builders;
using Game.Difficulty;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class PauseUI
    {
        [Scene("UI")]
        static void Build()
        {
            GameObject canvas = MenuUI.Canvas("PauseCanvas");
            // The event system its buttons need (EventSystemManager makes one, kept across loads, if none is current).
            canvas.AddComponent<EventSystemManager>();

            GameObject menu = MenuUI.Rect("PauseMenu", canvas.transform, 0, 0);
            PauseMenu pauseMenu = menu.AddComponent<PauseMenu>();

            GameObject main = MenuUI.Rect("MainPanel", menu.transform, 0, 0);
            MenuUI.Label("PausedTitle", main.transform, 0, 250, "PAUSED");
            MenuUI.Button("ResumeButton", main.transform, 0, 150, "Resume", pauseMenu, "SetPause", false);
            MenuUI.Button("RestartButton", main.transform, 0, 90, "Restart", pauseMenu, "RestartYouSureState");
            MenuUI.Button("MapButton", main.transform, 0, 30, "Map", pauseMenu, "MainMenuYouSureState");
            MenuUI.Button("SettingsButton", main.transform, 0, -30, "Settings", pauseMenu, "ShowSettingsMenu");
            MenuUI.Button("CreditsButton", main.transform, 0, -90, "Credits", pauseMenu, "SetCredits", true);
            MenuUI.Button("SurrenderButton", main.transform, 0, -150, "Surrender", pauseMenu, "SurrenderMultiplayer");
            MenuUI.Button("QuitButton", main.transform, 0, -210, "Quit", pauseMenu, "QuitGame");

            GameObject restart = MenuUI.Rect("RestartPanel", menu.transform, 0, 0);
            MenuUI.Label("RestartQuestion", restart.transform, 0, 100, "Restart the level?");
            MenuUI.Button("RestartYesButton", restart.transform, -100, 0, "Yes", pauseMenu, "Restart");
            MenuUI.Button("RestartNoButton", restart.transform, 100, 0, "No", pauseMenu, "MainState");
            restart.SetActive(false);

            GameObject toMap = MenuUI.Rect("MainMenuPanel", menu.transform, 0, 0);
            MenuUI.Label("MapQuestion", toMap.transform, 0, 100, "Leave the level for the map?");
            MenuUI.Button("MapYesButton", toMap.transform, -100, 0, "Yes", pauseMenu, "LoadMap");
            MenuUI.Button("MapNoButton", toMap.transform, 100, 0, "No", pauseMenu, "MainState");
            toMap.SetActive(false);

            Builders.Build.Set(pauseMenu, "MainPanel", main.GetComponent<RectTransform>(),
                "RestartPanel", restart.GetComponent<RectTransform>(), "MainMenuPanel", toMap.GetComponent<RectTransform>());

            MenuUI.Settings(menu.transform);

            GameObject credits = MenuUI.Credits(menu.transform);
            MenuUI.Button("CreditsBackButton", credits.GetComponent<Credits>().creditsPanel.transform, 0, -250, "Back", pauseMenu, "SetCredits", false);

            MenuUI.Mute();

            MiniMap();
        }

        // Added by helper HI (J19 minimap): the UI camera over the level with the minimap on it. MiniMapBounds (the
        // window on the bottom bar, in viewport fractions) reads that camera's aspect, and the hide-UI cheat turns
        // it off; the minimap camera (its snapshot sprite below it) stays disabled from its Awake until
        // MiniMapBounds.Awake switches it on, so it is made first and wakes first.
        static void MiniMap()
        {
            GameObject uiCamera = Builders.Build.Obj("UI Camera", null, 0, 0, CameraScript.camZPos);
            Camera camera = uiCamera.AddComponent<Camera>();
            camera.clearFlags = CameraClearFlags.Depth;
            camera.cullingMask = 1 << LayerMasks.layerIndexOfUI;
            camera.depth = 1;

            GameObject miniMap = Builders.Build.Obj("MiniMapCamera", uiCamera.transform, 0, 0, MiniMapCamera.miniMapCamZ);
            miniMap.AddComponent<Camera>().depth = 2;
            miniMap.AddComponent<MiniMapCamera>();
            Builders.Build.Obj("Snapshot", miniMap.transform).AddComponent<SpriteRenderer>();

            Builders.Build.Obj("MiniMapBounds", uiCamera.transform).AddComponent<MiniMapBounds>();

            // The level's HUD on this camera, the bunnies' marks on the minimap (host/Scenes/Hud.cs).
            Hud.Place(uiCamera.transform, miniMap.transform);
        }
    }

    public static class MenuUI
    {
        public static GameObject Canvas(string name)
        {
            GameObject canvas = new GameObject(name, typeof(RectTransform));
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            return canvas;
        }

        public static GameObject Rect(string name, Transform parent, float x, float y)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
            return go;
        }

        public static Text Label(string name, Transform parent, float x, float y, string text)
        {
            Text label = Rect(name, parent, x, y).AddComponent<Text>();
            label.text = text;
            label.alignment = TextAnchor.MiddleCenter;
            return label;
        }

        // A uGUI button whose onClick is wired in the inspector to target.method (with a stored argument, if any).
        public static UnityEngine.UI.Button Button(string name, Transform parent, float x, float y, string caption, Object target, string method, object argument = null)
        {
            GameObject go = Rect(name, parent, x, y);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(160, 40);
            Image image = go.AddComponent<Image>();
            UnityEngine.UI.Button button = go.AddComponent<UnityEngine.UI.Button>();
            button.targetGraphic = image;
            Builders.Build.On(button.onClick, target, method, argument);
            Label("Text", go.transform, 0, 0, caption);
            return button;
        }

        // The settings: SettingsMenu hides its panel on Awake; the panel holds the three volume sliders and the
        // difficulty strip with its explainer.
        public static SettingsMenu Settings(Transform parent)
        {
            GameObject holder = Rect("Settings", parent, 0, 0);
            GameObject panel = Rect("SettingsPanel", holder.transform, 0, 0);
            SettingsMenu settings = Builders.Build.Add<SettingsMenu>(holder, "settingsPanel", panel);

            Label("SettingsTitle", panel.transform, 0, 250, "SETTINGS");
            VolumeSlider("MasterVolume", panel.transform, 150, "Master", GameVolumeSlider.VolumeType.master);
            VolumeSlider("MusicVolume", panel.transform, 90, "Music", GameVolumeSlider.VolumeType.music);
            VolumeSlider("SFXVolume", panel.transform, 30, "Sound effects", GameVolumeSlider.VolumeType.sfx);
            Difficulty(panel.transform, -80);
            return settings;
        }

        // A 0..1 slider bound to one volume: its change event goes to OnSliderVolumeChange with the slider's value.
        public static Slider VolumeSlider(string name, Transform parent, float y, string caption, GameVolumeSlider.VolumeType type)
        {
            GameObject go = Rect(name, parent, 60, y);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 20);
            Slider slider = go.AddComponent<Slider>();
            slider.minValue = 0;
            slider.maxValue = 1;
            GameVolumeSlider volume = Builders.Build.Add<GameVolumeSlider>(go, "volumeType", type);
            Builders.Build.On(slider.onValueChanged, volume, "OnSliderVolumeChange");
            Label(name + "Label", parent, -150, y, caption);
            return slider;
        }

        // DifficultySetter slides the strip of four labels so the chosen one sits at its own x; Left/Right cycle it.
        // The explainer below reads the setter's level (one text per DifficultyLevel, Story included).
        public static DifficultySetter Difficulty(Transform parent, float y)
        {
            GameObject go = Rect("Difficulty", parent, 0, y);
            GameObject contents = Rect("DifficultyContents", go.transform, 0, 0);
            Text easy = Label("Easy", contents.transform, 0, 0, "EASY");
            Text medium = Label("Medium", contents.transform, 200, 0, "MEDIUM");
            Text hard = Label("Hard", contents.transform, 400, 0, "HARD");
            Text unfair = Label("Unfair", contents.transform, 600, 0, "UNFAIR");
            DifficultySetter setter = Builders.Build.Add<DifficultySetter>(go,
                "easyIndicator", easy, "mediumIndicator", medium, "hardIndicator", hard, "unfairIndicator", unfair,
                "contents", contents.GetComponent<RectTransform>(), "speed", 1500f, "slowDistance", 100f);
            Button("DifficultyLeft", go.transform, -200, 0, "<", setter, "Left");
            Button("DifficultyRight", go.transform, 200, 0, ">", setter, "Right");

            Text text = Label("DifficultyExplainer", go.transform, 0, -60, "");
            Builders.Build.Add<DifficultyExplainer>(text.gameObject, "difficultyTexts", new System.Collections.Generic.List<string>
            {
                "A bunny repeller guards your first farm and the bunnies come in small numbers",
                "A small bunny repeller guards your first farm",
                "More bunnies and no help",
                "The most bunnies there are",
                "Each level's own story",
            });
            return setter;
        }

        // The credits panel (hidden by Credits.Awake) with its scrolling text.
        public static GameObject Credits(Transform parent)
        {
            GameObject holder = Rect("Credits", parent, 0, 0);
            GameObject panel = Rect("CreditsPanel", holder.transform, 0, 0);
            Text text = Label("CreditsText", panel.transform, 0, -200, "CREDITS\n\nDesign, code, art and sound: the makers of this game\n\nThank you for playing!");
            Builders.Build.Add<Credits>(holder, "creditsPanel", panel, "scrollingText", text.GetComponent<RectTransform>());
            return holder;
        }

        // The mute button sits on a root of its own: a second copy destroys its whole root.
        public static MuteButton Mute()
        {
            GameObject canvas = Canvas("MuteCanvas");
            GameObject go = Rect("MuteButton", canvas.transform, 600, 320);
            go.AddComponent<Image>();
            go.AddComponent<UnityEngine.UI.Button>();
            MuteButton mute = Builders.Build.Add<MuteButton>(go,
                "muted", Resources.Load<Sprite>("Sprites/GUI/Muted"), "mutedHighlight", Resources.Load<Sprite>("Sprites/GUI/MutedHighlight"),
                "unMuted", Resources.Load<Sprite>("Sprites/GUI/UnMuted"), "unMutedHighlight", Resources.Load<Sprite>("Sprites/GUI/UnMutedHighlight"));
            Builders.Build.On(go.GetComponent<UnityEngine.UI.Button>().onClick, mute, "ToggleMute");
            return mute;
        }
    }
}
