using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The static is only null before the first instance wakes, so the backdrop scene loads additively
/// once and later instances reuse it.
/// </summary>
public class LoadBG : MonoBehaviour {
    public static LoadBG loadBG;
	// Use this for initialization
	void Awake () {
        //load bg if not already loaded
        if(!loadBG)
            SceneManager.LoadScene(LevelLoader.LevelStringName(LevelLoader.LevelName.LevelBackground),LoadSceneMode.Additive);
        //makes defualt for others
        loadBG = this;
	}
}
