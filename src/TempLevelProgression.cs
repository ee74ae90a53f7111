/*
 * Steps through a fixed list of scene names by index. The index is static, so it survives scene
 * loads and is shared by the instance handler and the static methods. LoadLevel checks the upper
 * bound, clears the in-game flag, stores the index and loads the scene. NextLevel moves past the
 * last name to the end screen instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TempLevelProgression : MonoBehaviour {
	//Defuit value for first scene run
	public static int currentLevel = 0;
	/// <summary>
	/// The number prefixes in these names are not used for ordering; the load order comes from the
	/// array position.
	/// </summary>
	public static string[] levelNames = { "1 Baby Monster", "2 Archer Level", "3 Starter", "4 Gate", "5 Jumper Gate", "6 Magic", "7 Wheat Defense" };
	public const int numberOfLevels = 4;
	
	void Update () {
		
	}
	
	public void InstanceLoadLevel (int index) {
		LoadLevel (index);
	}
	
	public static void LoadLevel (int index) {
		// Only the upper bound is checked; a negative index reaches the array read and throws.
		if (index >= levelNames.Length) {
			Debug.LogError ("Level index non existant.");
			return;
		}
		
		PlayerScript.inGame = false;
		currentLevel = index;
		
		SceneManager.LoadScene (levelNames [index]);
	}
	
	public static void NextLevel () {
		// For example, from index 6 the index becomes 7, which equals the array length, so the end
		// screen loads with currentLevel left at 7. Restart from there then only logs the error.
		currentLevel++;
		
		if (currentLevel >= levelNames.Length) {
			LevelLoader.LoadLevel (LevelLoader.LevelName.EndScreen);
		 } else {
			LoadLevel (currentLevel);
		}
	}
	
	public static void Restart () {
		LoadLevel (currentLevel);
	}
}
