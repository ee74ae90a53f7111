/*
 * Lists the play-throughs of the level chosen in LevelExplorer as buttons numbered from 0.
 * Clicking one downloads that play-through's recording text and passes it to
 * GamePlayback.PlayUncodedLevel. The static level must be set before this scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class LevelIndexChooser : MonoBehaviour {

    public const string fetchPeopleListUrl = "/rec";

    public static LevelExplorer.Level level;

    public RectTransform levelInfoButton;

    void Awake()
    {
        ConstructButtons();
    }

    void ConstructButtons()
    {
        Vector3 layout = levelInfoButton.localPosition * 2;

        int max;
        // timesPlayed is text from the server. A value of 3 makes buttons 0, 1 and 2, while an
        // unparsable value logs an error and leaves the template in place.
        if (int.TryParse(level.timesPlayed, out max))
        {
            for (int i = 0; i < max; i++)
            {
                GameObject newDisplay = Instantiate(levelInfoButton.gameObject);
                newDisplay.transform.SetParent(levelInfoButton.parent, false);
                newDisplay.transform.localPosition += Vector3.up * layout.y * i;

                Text[] texts = newDisplay.GetComponentsInChildren<Text>();
                texts[0].text = i.ToString();

                // Captured as a per-iteration string so each button requests its own index rather
                // than the loop's final value.
                string index = i.ToString();
                newDisplay.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate
                    {
                        StartCoroutine(GetLevelData(index));
                    });
            }

            Destroy(levelInfoButton.gameObject);
        }
        else
        {
            Debug.Log("Error number 45315 << send to Alex");
        }
    }

    IEnumerator GetLevelData(string levelIndex)
    {
        // The request path combines the person ID, the level name and the chosen index.
        WWW levelsList = new WWW(StatisticsManager.ip_adrsess + ":50000/list/people/" + LevelExplorer.personID + "/rec/" + level.name + "/" + levelIndex);
        Debug.Log(levelsList.url);
        yield return levelsList;

        if (levelsList.text.Length <= 1)
            Debug.LogError("Error 7503 << send to Alex, couldn't fetch level :/");

        GamePlayback.PlayUncodedLevel(levelsList.text);
    }

    void PlayLevel(string index)
    {
        Debug.Log(index);
    }

    public void Back()
    {
        SceneManager.LoadScene("LevelExplorer");
    }


}
