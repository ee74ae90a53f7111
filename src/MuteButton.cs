/*
 * A single persistent mute button. The first instance keeps its whole root hierarchy alive across
 * scene loads, and any later instance destroys its own root. Its sprites follow AudioPlayer.mute
 * through a mute callback. A static scene-load handler hides the button in the Map scene, and a
 * level-change callback hides its image on the end screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MuteButton : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake; later instances see it and remove themselves.
	/// </summary>
	public static MuteButton instance;

	public Sprite muted, mutedHighlight, unMuted, unMutedHighlight;

	Image image;
	UnityEngine.UI.Button button;
	
	public Vector3 nonMiniMapLocalPos, miniMapLocalPos;
	
	Sprite idealSprite {
		get {
			return AudioPlayer.mute ? muted : unMuted;
		}
	}
	
	Sprite idealHeighlightSprite {
		get {
			return AudioPlayer.mute ? mutedHighlight : unMutedHighlight;
		}
	}
	
	/// <summary>
	/// Static so it can be subscribed once, from the surviving instance's Awake; it does nothing
	/// while there is no instance.
	/// </summary>
	public static void OnSceneLoaded (Scene scene, LoadSceneMode loadMode) {
		if (instance) {
			if (scene.name == "Map") {
				instance.gameObject.SetActive(false);
			} else {
				instance.gameObject.SetActive(true);
			}
		}
	}
	
	private void Awake () {
		// Walks up to the root so the whole hierarchy is kept or destroyed as one.
		Transform topParent = transform;
		while(topParent.parent != null)
		{
		    topParent = topParent.parent;
		}
		
		if (instance != null) {
			// Destroys the duplicate's entire root object, including everything else under it,
			// before any subscriptions are made.
			Destroy (topParent.gameObject);
			
			return;
		} else {
			instance = this;
		}
		
		DontDestroyOnLoad (topParent.gameObject);
		image = GetComponent<Image> ();
		button = GetComponent<UnityEngine.UI.Button> ();
		
		image.sprite = idealSprite;
		// Sets both the normal sprite and the highlighted and pressed sprites for the current mute
		// state.
		OnToggleAction ();
		
		AudioPlayer.AddOnMute (OnToggleAction);
		LevelLoader.AddOnLevelChange (OnLevelChange);
		
		SceneManager.sceneLoaded += OnSceneLoaded;
		
		
		nonMiniMapLocalPos = transform.localPosition;
		// Stored 4 local units below the starting position.
		miniMapLocalPos = nonMiniMapLocalPos + Vector3.down * 4f;
	}
	
	public void OnLevelChange () {
		// Only the image is hidden on the end screen; the object itself stays active.
		image.enabled = LevelLoader.currentLevel != LevelLoader.LevelName.EndScreen;
	}
	
	public void OnToggleAction () {
		image.sprite = idealSprite;
		
		// spriteState is a struct, so it is copied, edited and assigned back to take effect.
		var spriteState = button.spriteState;
		spriteState.highlightedSprite = idealHeighlightSprite;
		spriteState.pressedSprite = idealHeighlightSprite;
		button.spriteState = spriteState;
	}
	
	public void ToggleMute () {
		AudioPlayer.ToggleMute ();
	}
}
