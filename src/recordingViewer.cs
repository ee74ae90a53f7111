/*
 * Downloads a list of players from the statistics server and shows one clickable row for each;
 * clicking a row hands its id to LevelExplorer and loads that scene. Awake starts the fetch
 * coroutine, which parses comma-separated lines of name, age, sex and id. It stores them in
 * players and then builds the buttons from a template row, which it destroys at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;

public class recordingViewer : MonoBehaviour {
    public const string port = "50000";
    public const string fetchPeopleListUrl = "/list/people";
    public RectTransform playerInfoButton;
    public Player[] players;

    [System.Serializable]
    public class Player {
        public string name;
        public string sex;
        public string age;
        public string id;
    }

	// Use this for initialization
	void Awake(){
        StartCoroutine(FetchPeopleList());
    }

    /// <summary>
    /// This methods fetch player info list from the server
    /// </summary>
    IEnumerator FetchPeopleList(){
        WWW peopleList = new WWW(StatisticsManager.ip_adrsess + ":" + port + fetchPeopleListUrl);
        yield return peopleList;

        string[] peopleLines = peopleList.text.Split('\n');

        // One player fewer than lines, which drops the last piece, such as the empty one after a
        // trailing newline: "a,1,m,7\n" splits into two pieces and yields one player.
        Player[] players = new Player[peopleLines.Length - 1];

        for(int i = 0; i < players.Length; i++){
            players[i] = new Player();
            string[] fields = peopleLines[i].Split(',');
            // A line with fewer than four fields is logged and skipped, leaving that player's
            // fields unset.
            if(fields.Length != 4){
                Debug.LogError("Unexpected person info at index: " + i.ToString());
                if(fields.Length < 4){
                    continue;
                }
            }
            players[i].name = fields[0];
            players[i].age = fields[1];
            players[i].sex = fields[2];
            players[i].id = fields[3];
        }

        this.players = players;
        ConstructButtons();
    }

    /// <summary>
    /// Constructs the buttons.
    /// </summary>
    void ConstructButtons(){
        // Rows are spaced by twice the template's local y; for example, a template at y = -30 puts
        // rows at -30, -90 and -150.
        Vector3 delta = playerInfoButton.localPosition * 2;
        for(int i = 0; i < players.Length; i++){
            GameObject button = Instantiate(playerInfoButton.gameObject);
            button.transform.SetParent(playerInfoButton.parent,false);
            button.transform.localPosition += Vector3.up * delta.y * i;
            // Texts are filled by child order, so the template needs at least four Text children:
            // name, sex, age and id.
            Text[] texts = button.GetComponentsInChildren<Text>();
            texts[0].text = players[i].name;
            texts[1].text = players[i].sex;
            texts[2].text = players[i].age;
            texts[3].text = players[i].id;
            // Copied into a local so each listener keeps its own row's id instead of sharing the
            // loop variable.
            string id = players[i].id;            
            button.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { ListLevelsById(id); });
        }
        Destroy(playerInfoButton.gameObject);
    }

    /// <summary>
    /// Lists the levels by identifier.
    /// </summary>
    /// <param name="id">Identifier.</param>
    void ListLevelsById(string id){
        LevelExplorer.personID = id;
        SceneManager.LoadScene("LevelExplorer");
    }
}
