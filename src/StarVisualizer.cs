/*
 * The star-conditions panel. Start writes the explanation for each of the three star conditions. A
 * coroutine then waits for the end of two frames before reading the level's star results. It
 * colours each medal white if earned and black if not, shows the diamond only when every star is
 * earned, writes the level name with a colon, and hides the medals when the first star is a
 * NonMedal. The map, next-level and restart handlers load directly, without any transition.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StarVisualizer : MonoBehaviour {

	[System.Serializable]
	public class StarConditionDisplayer {
		public Image medal;
		public Text explenation;
	}

	public StarConditionDisplayer StarCondition1;
	public StarConditionDisplayer StarCondition2;
	public StarConditionDisplayer StarCondition3;

	public TextCrosser textCrosser;

	public GameObject tripleStarDimond;

	public GameObject medalParent;

	public Text levelName;
	
	public void Start () {
		// The explanation Text fields must be assigned; unlike the medals, they are not
		// null-checked.
		StarCondition1.explenation.text = Extentions.DoubleSpace (LevelManager.currentLevel.firstStar.Explenation ());
		StarCondition2.explenation.text = Extentions.DoubleSpace (LevelManager.currentLevel.secondStar.Explenation ());
		StarCondition3.explenation.text = Extentions.DoubleSpace (LevelManager.currentLevel.thirdStar.Explenation ());

		StartCoroutine (AfterFrames ());
	}

	IEnumerator AfterFrames () {
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();

		if (StarCondition1.medal != null)
			StarCondition1.medal.color = LevelManager.currentLevel.star1 ? Color.white : Color.black;
		if (StarCondition2.medal != null)
			StarCondition2.medal.color = LevelManager.currentLevel.star2 ? Color.white : Color.black;
		if (StarCondition3.medal != null)
			StarCondition3.medal.color = LevelManager.currentLevel.star3 ? Color.white : Color.black;

		if (!(tripleStarDimond == null))
			tripleStarDimond.gameObject.SetActive (LevelManager.currentLevel.starAll);

		if (levelName) {
			levelName.text = LevelManager.currentLevel.displayLevelName + ":";
		}

		if (medalParent) {
			// A level whose first condition is a NonMedal shows no medals at all.
			medalParent.SetActive (!(LevelManager.currentLevel.firstStar is LevelManager.NonMedal));
		}
	}
	
	public void OpenMap () {
		// Loads the Map scene by name, bypassing LevelLoader.
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Map");
	}
	
	public void NextLevel () {
		LevelManager.GetLevel (LevelManager.currentLevel.nextLevel).LoadLevel (true);
	}
	
	public void Restart () {
		LevelManager.currentLevel.LoadLevel (true);
	}
}
