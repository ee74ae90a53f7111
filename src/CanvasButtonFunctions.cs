/*
 * Button handlers that reload the first loaded scene and clear the pause flag, or open the
 * credits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CanvasButtonFunctions : MonoBehaviour {
	
	[SerializeField]
	public Sprite flag;
	[SerializeField]
	public Sprite redFlag;
	
	public void Restart () {
		SceneManager.LoadScene (SceneManager.GetSceneAt (0).name);
		// The pause flag is cleared after the load request so the reloaded scene does not start
		// paused.
		PauseScript.Paused = false;
	}
	
	public void Credits () {
		global::Credits.CreditsState (true, true);
	}
}
