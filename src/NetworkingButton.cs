using UnityEngine;
using UnityEngine.UI;

public class NetworkingButton : MonoBehaviour {

    /// <summary>
    /// One static switch for every instance; buttons start disabled.
    /// </summary>
    public static bool multiplayerAllowed = false;

    private Button button;

    // Use this for initialization
	void Start () {
        button = GetComponent<Button>();
	}

    // Update is called once per frame
    void Update() {
        button.SetIntractable(multiplayerAllowed);
    }
}
