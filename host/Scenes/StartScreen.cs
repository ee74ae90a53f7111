// The start screen: a camera with UnitControl and the in-world menu buttons (ButtonEvent, on the GUI layer, their
// onClick wired in the inspector): Play, Multiplayer, Map, Settings, Credits, Quit. The settings and credits panels
// sit on a canvas (hidden until shown), with the version label and the credits' link to the makers' page; the canvas
// asks for the event system its buttons need. The mute button sits on a root of its own.
using Builders;
using Game.Difficulty;
using UnityEngine;

namespace Host
{
    public static class StartScreen
    {
        [Scene("StartScreen")]
        static void Build()
        {
            GameObject camera = Builders.Build.Obj("Main Camera", null, 0, 0, -10);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographicSize = 5;
            Builders.Build.Add<UnitControl>(camera, "GUI", (LayerMask)LayerMasks.guiLayerMask, "SelectableObjects", (LayerMask)0);

            GameObject menu = Builders.Build.Obj("Menu");
            CanvasButtonFunctions canvasButtons = menu.AddComponent<CanvasButtonFunctions>();

            GameObject overlay = MenuUI.Canvas("MenuCanvas");
            MenuUI.Settings(overlay.transform);
            GameObject creditsPanel = MenuUI.Credits(overlay.transform).GetComponent<Credits>().creditsPanel;
            overlay.AddComponent<EventSystemManager>(); // the event system its buttons need, if none is current
            // The game's version in the corner (SetTextToVersionNumber writes it into the label).
            MenuUI.Label("VersionNumber", overlay.transform, -560, -330, "").gameObject.AddComponent<SetTextToVersionNumber>();
            // The credits' link (LinkOpener opens the address, a placeholder here), its click played through SoundEffectCaller.
            UnityEngine.UI.Button site = MenuUI.Button("WebsiteButton", creditsPanel.transform, 0, -300, "Website",
                overlay.AddComponent<LinkOpener>(), "OpenLink", "https://example.com/bunny-castle");
            SoundEffectCaller sound = Builders.Build.Add<SoundEffectCaller>(overlay, "volumeOnButton", 0.8f);
            Builders.Build.On(site.onClick, sound, "CallClip", Resources.Load<AudioClip>("Audio/Menus/LinkClick"));
            DifficultyExplainer explainer = overlay.GetComponentInChildren<DifficultyExplainer>(true);

            // Starting a game marks that the first game was played (the difficulty explainer shows from then on).
            ButtonEvent play = Button("Play", menu.transform, 0, 1.5f, "StartGame");
            Builders.Build.On(play.onClick, explainer, "EnableDifficultyExplainer");
            Button("Multiplayer", menu.transform, 0, 0, "StartMultiplayer");
            Button("Map", menu.transform, 0, -1.5f, "OpenMap");
            Button("Settings", menu.transform, -6, -4, "ShowSettings");
            ButtonEvent credits = Button("Credits", menu.transform, -3, -4, null);
            Builders.Build.On(credits.onClick, canvasButtons, "Credits");
            Button("Quit", menu.transform, 6, -4, "QuitGame");
            // Start fresh (helper HC2, J22): wipes the saved progress and opens the start screen again.
            GameObject fresh = Builders.Build.Obj("StartFresh", menu.transform, 3, -4);
            fresh.layer = LayerMasks.layerIndexOfGUI;
            Builders.Build.Sprite(fresh, "Sprites/GUI/Menu/StartFresh");
            Builders.Build.Box(fresh, 2.5f, 1f);
            Builders.Build.Add<StartFreshButton>(fresh, "alwaysOnText", true, "offset", Vector3.zero);

            MenuUI.Mute();

            // Outside services (helper HE, host/Scenes/Services.cs): the profile window that starts the statistics, and Steam.
            Services.ProfileWindow();
            Services.Steam();
        }

        // An in-world menu button: sprite, collider on the GUI layer, ButtonEvent calling its own handler.
        static ButtonEvent Button(string name, Transform parent, float x, float y, string handler)
        {
            GameObject go = Builders.Build.Obj(name, parent, x, y);
            go.layer = LayerMasks.layerIndexOfGUI;
            Builders.Build.Sprite(go, "Sprites/GUI/Menu/" + name);
            Builders.Build.Box(go, 2.5f, 1f);
            ButtonEvent button = Builders.Build.Add<ButtonEvent>(go, "alwaysOnText", true,
                "unselected", Resources.Load<Sprite>("Sprites/GUI/Menu/" + name),
                "selected", Resources.Load<Sprite>("Sprites/GUI/Menu/" + name + "Pressed"),
                "mouseOver", Resources.Load<Sprite>("Sprites/GUI/Menu/" + name + "Highlight"),
                "offset", Vector3.zero);
            if (handler != null)
                Builders.Build.On(button.onClick, button, handler);
            return button;
        }
    }
}
