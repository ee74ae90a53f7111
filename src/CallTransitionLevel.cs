using UnityEngine;

public class CallTransitionLevel : MonoBehaviour {

	public LevelLoader.LevelName levelToLoad;
	// Use this for initialization
	void Start () {
		// Loads the chosen level as soon as this object starts.
		LevelLoader.LoadLevel(levelToLoad);
	}

}
