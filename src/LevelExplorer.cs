/*
 * Downloads the list of recorded levels for personID from the statistics server and shows one
 * button per level with its name and play count. The response is parsed as one "name,timesPlayed"
 * line per level. Choosing a button stores that level in LevelIndexChooser.level and loads the
 * scene that lists its play-throughs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class LevelExplorer : MonoBehaviour {

    [Serializable]
    public class Level
    {
        public string name;
        public string timesPlayed;
    }

    public const string fetchPeopleListUrl = "/rec";

    public static string personID;

    public RectTransform levelInfoButton; // prefab container containing name and times played
    public Level[] levels;

    void Awake()
    {
        StartCoroutine(FetchLevelsList());
    }

    IEnumerator FetchLevelsList()
    {
        WWW levelsList = new WWW(StatisticsManager.ip_adrsess + ":50000/list/people/" + personID + fetchPeopleListUrl);
        yield return levelsList;

        string[] levelLines = levelsList.text.Split('\n');

        Level[] levels = new Level[levelLines.Length];


        for (int i = 0; i < levels.Length; i++)
        {
            levels[i] = new Level();
            string[] levelValues = levelLines[i].Split(',');
            // One line without exactly two comma-separated values discards the whole list. An
            // empty response splits into one empty line, so it shows no buttons.
            if (levelValues.Length != 2)
            {
                Debug.LogError("Unexpected level info at index: " + i);
                Debug.LogError("PROBABLY NO LEVELS FOR THIS PLAYER");
                levels = new Level[0];
                break;
            }
            levels[i].name = levelValues[0];
            levels[i].timesPlayed = levelValues[1];
        }

        this.levels = levels;
        ConstructButtons();
    }

    void ConstructButtons()
    {
        // Spacing is twice the template's local position. A template at y = -30 gives -60, so
        // clone 2 is moved 120 units down.
        Vector3 layout = levelInfoButton.localPosition * 2;
        for (int i = 0; i < levels.Length; i++)
        {

            GameObject newDisplay = Instantiate(levelInfoButton.gameObject);
            newDisplay.transform.SetParent(levelInfoButton.parent, false);
            newDisplay.transform.localPosition += Vector3.up * layout.y * i;

            // Relies on the first two Text children being the name and the count.
            Text[] texts = newDisplay.GetComponentsInChildren<Text>();
            texts[0].text = levels[i].name;
            texts[1].text = levels[i].timesPlayed;

            // Copied per iteration because a for loop's counter is shared by all closures; using
            // levels[i] inside the delegate would see the final i.
            Level level = levels[i];
            newDisplay.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate
                {
                    ListPlayThroughsByName(level);
                });
        }

        // The template is removed once all clones exist.
        Destroy(levelInfoButton.gameObject);
    }

    void ListPlayThroughsByName(Level level)
    {
        LevelIndexChooser.level = level;

        SceneManager.LoadScene("LevelIndexChooser");
    }

    public void Back()
    {
        SceneManager.LoadScene("RecordingViewerScene");
    }
}
