// The objects of the outside services that other scenes hold (their builders call these): the player's profile window
// and the Steam manager on the start screen, the tutorial level's achievement, and the online high-score panel.
using Builders;
using Game.Difficulty;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Services
    {
        // The profile window (UserInformationWindow: it starts the statistics and hides itself on Awake) on its own
        // canvas, and the "Profile" button that asks for a game through it (GameRequested: opens the window while the
        // profile is incomplete, else sends the profile and starts the game). OK tries to start the game.
        public static UserInformationWindow ProfileWindow()
        {
            GameObject canvas = MenuUI.Canvas("ProfileCanvas");
            canvas.AddComponent<GraphicRaycaster>();
            GameObject window = MenuUI.Rect("UserInformationWindow", canvas.transform, 0, 0);

            GameObject nameObject = MenuUI.Rect("NameField", window.transform, 0, 100);
            nameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 40);
            nameObject.AddComponent<Image>();
            Text nameText = MenuUI.Label("Text", nameObject.transform, 0, 0, "");
            InputField nameField = nameObject.AddComponent<InputField>();
            nameField.textComponent = nameText;
            Text complaint = MenuUI.Label("NameFieldNotComplaint", window.transform, 0, 60, "Please enter a name");
            complaint.gameObject.SetActive(false);

            Dropdown age = Choice("AgeDropDown", window.transform, 0, "Age", "under 10", "10 to 15", "15 to 20", "20 to 25", "25 to 30", "over 30");
            Dropdown gender = Choice("GenderDropDown", window.transform, -60, "Gender", "Male", "Female", "Other");

            UserInformationWindow info = Build.Add<UserInformationWindow>(window, "nameFieldNotComplaint", complaint.gameObject,
                "nameField", nameField, "ageDropDown", age, "genderDropDown", gender);
            MenuUI.Button("ProfileOK", window.transform, 0, -140, "OK", info, "TryStartGame");
            MenuUI.Button("Profile", canvas.transform, 500, -300, "Profile", info, "GameRequested");
            return info;
        }

        // A dropdown whose entry 0 means "not set".
        static Dropdown Choice(string name, Transform parent, float y, params string[] entries)
        {
            GameObject go = MenuUI.Rect(name, parent, 0, y);
            Dropdown dropdown = go.AddComponent<Dropdown>();
            foreach (string entry in entries)
                dropdown.options.Add(new Dropdown.OptionData(entry));
            return dropdown;
        }

        // Steam's manager object (it keeps itself across scenes).
        public static void Steam()
        {
            Build.Obj("SteamManager").AddComponent<SteamManager>();
        }

        // The achievement a level grants when it ends (won, if mustWin).
        public static void Achievement(SteamManager.AchivementType type, bool mustWin)
        {
            Build.Add<AchivementOnLevelEnd>(Build.Obj("Achievement"), "achivementType", type, "mustWin", mustWin);
        }

        // The high-score panel: a canvas (raycaster, group faded by the script) holding HighScoreScript with the title,
        // the difficulty strip (its change reloads the list), the scrolled contents the rows go into, and the two row
        // prefabs (rank, name, time; the input row with the name field and the submit button). "HighScoresButton"
        // shows the panel, "CloseHighScores" (or Escape) hides it.
        public static HighScoreScript HighScores(bool submitNewScoreOnAwake)
        {
            GameObject canvas = MenuUI.Canvas("HighScoreCanvas");
            canvas.AddComponent<GraphicRaycaster>();
            canvas.AddComponent<CanvasGroup>().alpha = 0;
            GameObject panel = MenuUI.Rect("HighScores", canvas.transform, 0, 0);
            GameObject displayed = MenuUI.Label("HighScoreTitle", panel.transform, 0, 300, "High scores for").gameObject;
            GameObject contents = MenuUI.Rect("HighScoreContents", panel.transform, 0, 180);

            GameObject prefabs = MenuUI.Rect("HighScorePrefabs", panel.transform, 0, 0);
            prefabs.SetActive(false);
            RectTransform item = ScoreRow("HighScoreItem", prefabs.transform);
            MenuUI.Label("Name", item, 0, 0, "");
            MenuUI.Label("Time", item, 200, 0, "");
            RectTransform input = ScoreRow("HighScoreInput", prefabs.transform);
            GameObject nameObject = MenuUI.Rect("HighScoreName", input, 0, 0);
            nameObject.AddComponent<Image>();
            InputField nameField = nameObject.AddComponent<InputField>();
            nameField.textComponent = MenuUI.Label("Text", nameObject.transform, 0, 0, "");
            nameField.characterLimit = HighScoreScript.NAME_MAX_LENGTH;

            HighScoreScript highScores = Build.Add<HighScoreScript>(panel, "contents", contents.GetComponent<RectTransform>(),
                "displayed", displayed.GetComponent<RectTransform>(), "highScoreDisplayerPrefab", item, "highScoreInputFieldPrefab", input,
                "submitNewScoreOnAwake", submitNewScoreOnAwake);
            MenuUI.Button("SubmitScore", input, 350, 0, "Submit", highScores, "SubmitCurrent");
            MenuUI.Label("Time", input, 200, 0, ""); // after the button: the row's last text is its time

            GameObject strip = MenuUI.Rect("HighScoreDifficulty", panel.transform, 0, 240);
            GameObject labels = MenuUI.Rect("HighScoreDifficultyContents", strip.transform, 0, 0);
            DifficultySetter setter = Build.Add<DifficultySetter>(strip,
                "easyIndicator", MenuUI.Label("Easy", labels.transform, 0, 0, "EASY"),
                "mediumIndicator", MenuUI.Label("Medium", labels.transform, 200, 0, "MEDIUM"),
                "hardIndicator", MenuUI.Label("Hard", labels.transform, 400, 0, "HARD"),
                "unfairIndicator", MenuUI.Label("Unfair", labels.transform, 600, 0, "UNFAIR"),
                "contents", labels.GetComponent<RectTransform>(), "speed", 1500f, "slowDistance", 100f, "autoUpdateGameDifficulty", false);
            Build.On(setter.OnChange, highScores, "OnDifficultyChange");
            MenuUI.Button("HighScoreLeft", strip.transform, -200, 0, "<", setter, "Left");
            MenuUI.Button("HighScoreRight", strip.transform, 200, 0, ">", setter, "Right");

            MenuUI.Button("CloseHighScores", panel.transform, 450, 300, "X", highScores, "SetFadeOut", false);
            MenuUI.Button("HighScoresButton", MenuUI.Canvas("HighScoreButtonCanvas").transform, -500, -300, "High scores", highScores, "SetFadeOut", true);
            return highScores;
        }

        // One row 40 high, its rank on the left.
        static RectTransform ScoreRow(string name, Transform parent)
        {
            GameObject row = MenuUI.Rect(name, parent, 0, -20);
            row.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 40);
            MenuUI.Label("Rank", row.transform, -200, 0, "");
            return row.GetComponent<RectTransform>();
        }
    }
}
