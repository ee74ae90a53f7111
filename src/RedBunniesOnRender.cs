/*
 * Gives bunnies a single-colour look only in the view of the camera this component is on. The
 * shared bunny material is switched to a single-colour shader and tint before that camera renders
 * and switched back to the default shader and white afterwards.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RedBunniesOnRender : MonoBehaviour {

    [HideInInspector] public Shader miniMapShader;

    public Color minimapColor = Color.red;

	// Use this for initialization
	void Awake () {
        miniMapShader = Shader.Find("Sprites/SingleColor");
    }

    void OnPreRender() {
        BunnyManager.bunnyMat.shader = miniMapShader;
        BunnyManager.bunnyMat.color = minimapColor;
    }

    void OnPostRender() {
        BunnyManager.bunnyMat.shader = BunnyManager.defaultBunnyShader;
        BunnyManager.bunnyMat.color = Color.white;
    }
}
