/*
 * Hands the given URL to Application.OpenURL for the platform to open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LinkOpener : MonoBehaviour {
	
	public void OpenLink (string url) {
		Application.OpenURL (url);
	}
}
