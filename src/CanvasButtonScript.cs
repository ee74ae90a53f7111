/*
 * Button handlers that load a chosen level behind a circle transition, quit the application, or
 * interrupt the storyteller's queued lines.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CanvasButtonScript : MonoBehaviour {

	public LevelLoader.LevelName levelToLoad;
	
	public void LoadLevel () {
		CircleTransitionScript.LoadLevel (() => {
		LevelLoader.LoadLevel (levelToLoad);
		}, true);
	}
	
	public void LeaveGame () {
		Application.Quit ();
	}

	public void LineQueueIntrupt () {
		Game.Audio.StoryTeller.Intrupt ();
	}
}
