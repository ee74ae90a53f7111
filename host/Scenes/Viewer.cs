// The recordings viewer (a tool for the game's makers): RecordingViewerScene lists the people on the server
// (recordingViewer), LevelExplorer a person's recorded levels, LevelIndexChooser the plays of one level, and PlayBacker
// holds GamePlayback, which loads the recorded level and plays the recording over it (in the editor only).
// Each list is a row template (RectTransform with a uGUI Button and its Text children, in the order the script fills
// them) that the script copies one row apart and then destroys.
using Builders;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Viewer
    {
        [Scene("RecordingViewerScene")]
        static void People()
        {
            GameObject list = List("People");
            RectTransform row = Row("PersonButton", list.transform, "Name", "Sex", "Age", "Id");
            Build.Add<recordingViewer>(list, "playerInfoButton", row);
        }

        [Scene("LevelExplorer")]
        static void Levels()
        {
            GameObject list = List("Levels");
            RectTransform row = Row("LevelButton", list.transform, "LevelName", "TimesPlayed");
            LevelExplorer explorer = Build.Add<LevelExplorer>(list, "levelInfoButton", row);
            MenuUI.Button("BackButton", list.transform.parent, -500, 300, "Back", explorer, "Back");
        }

        [Scene("LevelIndexChooser")]
        static void Plays()
        {
            GameObject list = List("Plays");
            RectTransform row = Row("PlayButton", list.transform, "Index");
            LevelIndexChooser chooser = Build.Add<LevelIndexChooser>(list, "levelInfoButton", row);
            MenuUI.Button("BackButton", list.transform.parent, -500, 300, "Back", chooser, "Back");
        }

        // GamePlayback keeps itself across the load of the recorded level; its slider (under it) scrubs the replay.
        [Scene("PlayBacker")]
        static void PlayBacker()
        {
            GameObject camera = Build.Obj("Main Camera", null, 0, 0, -10);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographic = true;

            GameObject playBacker = Build.Obj("PlayBacker");
            Build.Add<GamePlayback>(playBacker, "visuals", PlaybackVisuals());
            GameObject canvas = Build.Obj("PlaybackCanvas", playBacker.transform);
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Canvas>();
            GameObject slider = MenuUI.Rect("PlaybackSlider", canvas.transform, 0, -320);
            slider.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 20);
            Slider s = slider.AddComponent<Slider>();
            s.minValue = 0;
            s.maxValue = 1;
        }

        // The replay's sprites (the PlayBacker scene's and each level's GamePlayback).
        public static GamePlayback.Visual PlaybackVisuals()
        {
            return new GamePlayback.Visual
            {
                bunnySprite = Resources.Load<Sprite>("Sprites/Playback/Bunny"),
                soldierSprite = Resources.Load<Sprite>("Sprites/Playback/Soldier"),
                archerSprite = Resources.Load<Sprite>("Sprites/Playback/Archer"),
                farmerSprite = Resources.Load<Sprite>("Sprites/Playback/Farmer"),
                flagSprite = Resources.Load<Sprite>("Sprites/Playback/Flag"),
                cursor = Resources.Load<Sprite>("Sprites/Playback/Cursor"),
                cowSprite = Resources.Load<Sprite>("Sprites/Playback/Cow"),
                queenSprite = Resources.Load<Sprite>("Sprites/Playback/Queen"),
                carrotSprite = Resources.Load<Sprite>("Sprites/Playback/Carrot"),
            };
        }

        // A canvas holding the list (its rows are laid out from the list's origin downwards).
        static GameObject List(string name)
        {
            GameObject canvas = MenuUI.Canvas(name + "Canvas");
            canvas.AddComponent<GraphicRaycaster>();
            return MenuUI.Rect(name, canvas.transform, 0, 250);
        }

        // The row template at y = -25 under the list: copy i lands at -25 - 50 i.
        static RectTransform Row(string name, Transform list, params string[] texts)
        {
            GameObject row = MenuUI.Rect(name, list, 0, -25);
            RectTransform rect = row.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(600, 50);
            Image image = row.AddComponent<Image>();
            UnityEngine.UI.Button button = row.AddComponent<UnityEngine.UI.Button>();
            button.targetGraphic = image;
            for (int i = 0; i < texts.Length; i++)
                MenuUI.Label(texts[i], row.transform, -225 + i * 150, 0, "");
            return rect;
        }
    }
}
