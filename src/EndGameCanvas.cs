/*
 * Drives the end-of-level screen. Awake decides from the win flag and the current level's unlock
 * state whether a next level can be offered, swaps the menu sprite when it cannot, and writes a
 * won or lost headline. Button handlers and the Return key then send the player to a restart, the
 * next level, the map or the start screen. Most of these go through a circle transition whose
 * callback performs the load.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class EndGameCanvas : MonoBehaviour {
	
	public Sprite noNextButtonMenu;
	public SpriteRenderer buttonMenu;
	
	public UnityEngine.UI.Text levelName;
	
	public bool nextLevelAvilable;
	
	
	public void Awake () {
		// A next level is offered only after a win on a level whose next level is unlocked; both
		// the sprite swap below and NextLevel read this flag.
		nextLevelAvilable = PlayerScript.EndGameInformation.won && LevelManager.currentLevel.nextLevelUnlocked;
		
		if (!nextLevelAvilable) {
			buttonMenu.sprite = noNextButtonMenu;
		}
		
		UpdateLevelNameText ();
	}
	
	public void Update () {
		// Return acts as the next-level button on any frame while this screen is active.
		if (Input.GetKeyDown (KeyCode.Return))
			NextLevel ();
	}
	
	public void Restart () {
		// When a networked local player exists it is restarted first, with true here where
		// NextRound passes false.
		if (NetworkingPlayer.localPlayer)
			NetworkingPlayer.localPlayer.Restart (true);
		CircleTransitionScript.LoadLevel (() => {
			LevelManager.currentLevel.LoadLevel (false);
		}, true);
	}
	
	public void NextRound () {
		// The next round of a match keeps the crowns won so far.
		if (NetworkingPlayer.localPlayer)
			NetworkingPlayer.localPlayer.Restart (false);
	}
	
	public void StartScreen () {
		CircleTransitionScript.LoadLevel (() => {
			LevelLoader.LoadLevel (LevelLoader.LevelName.StartScreen);
		}, true);
	}
	
	public void NextLevel () {
		// Levels flagged for world selection always go to the map, even when a next level is
		// unlocked; otherwise the next level loads directly, without a circle transition.
		if (PlayerScript.instance.levelStuff.goToWorldSelectionOnEnd) {
			LevelSelectionBook.loadWorldAfterLevel = LevelManager.currentLevel.levelName;//go to previous level on load to have the book spawn on the last world
			CircleTransitionScript.LoadLevel (() => {
				LevelLoader.LoadLevel (LevelLoader.LevelName.Map);
			}, true);
		} else if (nextLevelAvilable) {
			LevelManager.GetLevel (LevelManager.currentLevel.nextLevel).LoadLevel (true);
		}
	}
	
	public void Map () {
		CircleTransitionScript.LoadLevel (() => {
			LevelLoader.LoadLevel (LevelLoader.LevelName.Map);
		}, true);
	}
	
	public void MapNextLevel () {
		CircleTransitionScript.LoadLevel (() => {
			// The next level is recorded as last played inside the transition callback, just
			// before the map loads.
			GameSave.MarkLastPlayedLevel (LevelManager.currentLevel.nextLevel);
			LevelLoader.LoadLevel (LevelLoader.LevelName.Map);
		}, true);
	}
	
	public void MapMoveToNextLevel () {
		// Unlike MapNextLevel, this records the current level; the map person and the level book
		// are also both pointed at the current level.
		GameSave.MarkLastPlayedLevel (LevelManager.currentLevel.levelName);
    	MapPerson.moveAwayFromLevelAtStart = LevelManager.currentLevel.levelName;
		CircleTransitionScript.LoadLevel (() => {
	    	LevelSelectionBook.levelToLoad = LevelManager.currentLevel.levelName;
			LevelLoader.LoadLevel (LevelLoader.LevelName.Map);
		}, true);
	}
	
	public void SetCredits (bool on) {
		Credits.CreditsState (on, true);
	}
	
	public void UpdateLevelNameText () {
		string text = LevelManager.currentLevel.levelName;
		
		// Removes every digit and hyphen. For example, "2-1 Forest" becomes " Forest" and then "
		// FOREST", keeping the leading space.
		text = Regex.Replace (text, "[\\d-]", string.Empty);
		
		text = text.ToUpper ();
		
		if (PlayerScript.EndGameInformation.won) {
			// levelName may be unassigned, and then no headline is written.
			if (levelName) levelName.text = "YOU SAVED " + text;
		} else {
			if (levelName) levelName.text = text + " WAS LOST";
		}
	}
	
	public void PlayEndScreenBam () {
		// Passes whether the current level has exactly three stars.
		Game.Audio.EndScreenAudio.PlayVictorySound (LevelManager.currentLevel.numberOfStars == 3);
	}
	
	public void ExitGame () {
		Application.Quit();
	}
}
