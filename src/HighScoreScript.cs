using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Game.Difficulty;

public class HighScoreScript : MonoBehaviour {

    public static HighScoreScript instance;                             // Static instance of HighScoreScript which allows it to be accessed by any other script.
    public const int NAME_MAX_LENGTH = 12;                              // a const so the server can also know how many letters to send back
    public static string serverURL = "http://127.0.0.1:55505";         // server url, set from the host's setting
    public RectTransform contents;                                      // the contents RectTransform, needed for the scrollView resizing
    public RectTransform displayed;                                     // the RectTransform of the top section of the high score (like "HighScore for diFFiculty:" and "x")
    public RectTransform highScoreDisplayerPrefab;                      // Std highscore item prefab
    public RectTransform highScoreInputFieldPrefab;                     // Prefab with highscore item + added input field
    public bool submitNewScoreOnAwake;
    [HideInInspector] public bool alreadySubmitted;                     // Once true, a difficulty change no longer offers a score submit

    // "HideInInspector" means that it will not show up in the Inspector, because it's value will be constantly changing
    [HideInInspector] public InputField currentInputField;              // The current input field
    [HideInInspector] public float currentInputFieldTime;               // Time of the current input field, time that run has finished

    [HideInInspector] public bool showHighScores;                       // Shows wether highscores is showing or not
    [HideInInspector] public GraphicRaycaster thisCanvasRayCaster;      // Rays cast from the mouse, used to figure out what UI is being clicked
    [HideInInspector] public CanvasGroup canvasGroup;                   // Used to show or not show the highscores
    [HideInInspector] public DifficultySetter difficultySetter;         // Easy, medium or hard defaulted to easy
    public static float timeToReset;                                    // Game reset time, used only when the player won, to not exploit stuff

    public Vector3 offset;                                              // Offset between highscore items, used to make displaying them easier

    [HideInInspector] public static HighScoreItem[] items;              // Everytime we get a highscore representation the items will be stored here

    private int counter;

    // used for when we appctually re-new our last request ^^  Mostly used to stop our last request and ask for a new one
    public static Coroutine lastScoreRequest;

    public struct HighScoreItem {
        public string name;
        public float time;

        public HighScoreItem(string name, float time) {
            this.name = name;
            this.time = time;
        }
    }

    // Allows the player to input their name
    public int InputFieldLocation{
        get {
            // Returns the rank slot for a new winning time, or -1 when no submit applies. Empty
            // entries (time at or below zero) are not counted. With items {-1, 10, 20} and an end
            // time of 15, the result is 2 - 1 = 1.
            if (items != null && submitNewScoreOnAwake && PlayerScript.EndGameInformation.won && difficultySetter.currentDiffcultyLevel == PlayerScript.EndGameInformation.gameEndDifficulty) {
                int amountEmpty = 0;
                for (int i = 0; i < items.Length; i++) {
                    if(items[i].time <= 0) {
                        amountEmpty++;  // maybe we only have one highscore item and that is really far away
                    } else if(PlayerScript.EndGameInformation.gameEndTime < items[i].time) {
                        return i - amountEmpty;
                    }
                }
                // The time beat no listed entry, so its slot follows the last real one.
                return items.Length - amountEmpty;
            }
            return -1;
        }
    }

    void Awake() {
        instance = this;
        thisCanvasRayCaster = GetComponentInParent<GraphicRaycaster>();
        canvasGroup = GetComponentInParent<CanvasGroup>();
        difficultySetter = GetComponentInChildren<DifficultySetter>();
        // Each row sits one prefab height below the one before, so a prefab 40 high gives an
        // offset.y of -40.
        offset.y = -highScoreDisplayerPrefab.sizeDelta.y;
        showHighScores = false; alreadySubmitted = false;
        timeToReset = 0;
        StartCoroutine(UpdateTime());
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            SetFadeOut(false);
        }
        // With a rate of 5 per second, a full fade in or out takes about 0.2 seconds of unscaled
        // frame time.
        canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, (showHighScores) ? 1 : 0, 5 * Time.deltaTime);
        // While the list is hidden it must not catch clicks meant for the game.
        thisCanvasRayCaster.enabled = showHighScores;
    }

    public void OnDifficultyChange() {
        if (alreadySubmitted) {
            submitNewScoreOnAwake = false;
        }
        // Clearing the list makes Displayer skip its work until the new request returns.
        HighScoreScript.items = null;
        Vector3 cPos = contents.localPosition;
        // Scroll the list back to the top for the new difficulty.
        cPos.y = 0;
        contents.localPosition = cPos;
        StartGetScoreCorutine(submitNewScoreOnAwake && PlayerScript.EndGameInformation.won && difficultySetter.currentDiffcultyLevel == PlayerScript.EndGameInformation.gameEndDifficulty);
    }

    // Displays the items
    public void Displayer(bool addInputField = false) {
        
        // If there is no highscore items then return
        if (items == null || items.Length == 0) {
            return;
        }

        // The rows of the list shown before (another difficulty's, or the same one's before a submit) give way to this one's.
        foreach (Transform old in contents)
            Destroy(old.gameObject);

        Vector3 localPos = highScoreDisplayerPrefab.localPosition;    // position of an prefab, used for figuring out of the distance between the displayer and inputfield and the top of the items

        int rank = 1; // the starting rank (usually 1)

        if (addInputField) {

            Vector3 targetPos = localPos; // default position
            int targetRank = rank;

            bool foundPosition = true;
            float gameEndTime = PlayerScript.EndGameInformation.gameEndTime;

            for (int i = 0; i < items.Length; i++) {

                // if it is just an display time skip this one
                if (items[i].time < 0) {
                    continue;
                }

                // The first entry slower than the run marks the player's slot. The slot takes this
                // row's place and rank, and every later row shifts down by one.
                if (foundPosition && items[i].time > gameEndTime) {
                    
                    foundPosition = false;
                    
                    targetPos = localPos;
                    localPos += offset;

                    targetRank = rank;
                    rank++;
                }

                // the "false" is to tell the script that this one shouldn't have an input field
                InsertTextField(localPos, items[i], rank, false);
                localPos += offset;
                rank++;
            }

            // No entry was slower, so the input row goes after all the listed rows.
            if (foundPosition) {       // if it means that the player coudldn't beat any highscores then put it at the end of the lineup
                targetPos = localPos;
                targetRank = rank;
            }

            // The bottom item which the player inputs their name into
            InsertTextField(targetPos, new HighScoreItem(string.Empty, gameEndTime), targetRank, true);

        } else {

            for (int i = 0; i < items.Length; i++) {

                // Skip the lame items
                if (items[i].time < 0) {
                    continue;
                }

                InsertTextField(localPos, items[i], rank++);
                localPos += offset;

            }
        }

        // reseting the contents height depending on how many highscore entries there are
        Vector2 delta = contents.sizeDelta;
        float startPos = highScoreDisplayerPrefab.localPosition.y, endPos = localPos.y;

        // Height spans from the first row to the last row, plus one row's height. Rows grow in
        // negative y, so startPos - endPos is positive.
        delta.y = startPos - endPos + highScoreDisplayerPrefab.sizeDelta.y;
        contents.sizeDelta = delta;

    }

    // One row under contents: a copy of the item prefab (or, for the player's own row, of the input field prefab) at
    // localPos; its texts are the rank, the name and the time, in that order.
    public void InsertTextField(Vector3 localPos, HighScoreItem item, int rank, bool InputField = false) {
        RectTransform row = Instantiate(InputField ? highScoreInputFieldPrefab : highScoreDisplayerPrefab, contents);
        row.localPosition = localPos;
        Text[] texts = row.GetComponentsInChildren<Text>();
        texts[0].text = rank + ".";
        texts[texts.Length - 1].text = LevelManager.XSecondsAndYMinutes(item.time);
        if (InputField) {
            currentInputField = row.GetComponentInChildren<InputField>();
            currentInputFieldTime = item.time;
        } else {
            texts[1].text = item.name;
        }
    }

    public void SubmitCurrent() {
        alreadySubmitted = true;
        SubmitScore(currentInputField.text, PlayerScript.EndGameInformation.gameEndTime, PlayerScript.EndGameInformation.gameEndDifficulty);
    }

    // Starts the get score corutine
    public void StartGetScoreCorutine(bool withScoreSubmit) {
        if(lastScoreRequest != null) {
            // The last request is stopped so its late answer can't overwrite the new list.
            instance.StopCoroutine(lastScoreRequest);
        }
        lastScoreRequest = StartCoroutine(GetScores(difficultySetter.currentDiffcultyLevel, withScoreSubmit));
    }

    // Submits the score to the server
    public void SubmitScore(string name, float timePassed, DifficultyLevel difficulty) {
        StartCoroutine(CallServer(name, timePassed, difficulty));
    }

    // Fades the highscores in and out
    public void SetFadeOut(bool fadeHighScore) {
        if (fadeHighScore) {
            // Unlike OnDifficultyChange, this call does not check that the shown difficulty
            // matches the one played.
            StartGetScoreCorutine(submitNewScoreOnAwake && PlayerScript.EndGameInformation.won);
        }
        showHighScores = fadeHighScore;
    }

    // Makes a time request, which sets the timeToReset variable to the request result + the current time in seconds since the game started
    public static IEnumerator UpdateTime() {
        var url = serverURL + "/TIME";
        WWW timeRequest = new WWW(url);
        yield return timeRequest;
        // The server writes a dot decimal, whatever the player's culture. A failed request gives
        // empty text and throws here.
        timeToReset = Time.realtimeSinceStartup + Convert.ToSingle(timeRequest.text, CultureInfo.InvariantCulture);
    }
    
    public static IEnumerator GetScores(DifficultyLevel difficulty, bool addInputField = false) {

        // The difficulty's integer value is appended straight after "/LIST", for example "/LIST2".
        string postRequest = serverURL + "/LIST" + (int)difficulty;
        WWW www = new WWW(postRequest);
        yield return www;

        if (www.isDone) {
            string getText = www.text;
            // Each line is "name,time". Lines without a comma, such as a trailing empty line,
            // become -1 placeholders that the display skips.
            string[] stringItems = getText.Split('\n');
            items = new HighScoreItem[stringItems.Length];

            for (int i = 0; i < items.Length; i++) {
                string[] nameAndTime = stringItems[i].Split(',');
                if(nameAndTime.Length > 1) {
                    items[i] = new HighScoreItem(nameAndTime[0], Convert.ToSingle(nameAndTime[1], CultureInfo.InvariantCulture));
                } else {
                    items[i] = new HighScoreItem("-1", -1); // the "no time" highscore item thingy
                }
            }
            instance.Displayer(addInputField);
        }

    }

    // POST CALL
    public static IEnumerator CallServer(string name, float timePassed, DifficultyLevel difficultyLevel) {

        // Names are padded to NAME_MAX_LENGTH. Longer names are not cut here.
        name = name.PadRight(NAME_MAX_LENGTH);

        string postRequest = serverURL;
        WWWForm form = new WWWForm();
        form.AddField("Name", name);
        // The float is written with a dot decimal, as the server reads it.
        form.AddField("Time", timePassed.ToString(CultureInfo.InvariantCulture));
        form.AddField("Difficulty", ((int)difficultyLevel).ToString());
        WWW www = new WWW(postRequest, form);
        yield return www;
    }
}
