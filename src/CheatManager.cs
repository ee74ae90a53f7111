/*
 * Watches keyboard input each frame for typed cheat words and runs the matching action. Update
 * shifts each typed character into a fixed 20-character window, lowercases it and checks which
 * cheat word the window ends with. Only the first match in the if-chain runs, and the window is
 * blanked before the action so the same word cannot fire again on the next frame. The money,
 * bunny-limit, rain, speed and UI cheats act only while PlayerScript.inGame is true. The unlock
 * and save-deletion cheats instead rewrite saved progress and load another scene.
 */
using System.Text;
using UnityEngine;
using Game.AI;

public class CheatManager : MonoBehaviour {

    /// <summary>
    /// Window width; it must be at least the longest cheat word (moneymoneymoney, 15 letters), or
    /// that word could never match.
    /// </summary>
    public const int maxCheatLength = 20;

    public const string bunnyRain = "makeitrain";
    public const string getMoney = "moneymoneymoney";
    public const string levelUnlock = "unlockunlock";
    public const string medalsUnlock = "medalsareeasy";
    public const string deleteSave = "forgetme";
    public const string bunnyLimitIncrease = "nolimit";
    public const string win = "winwinwin";
    public const string lose = "loseloselose";
    public const string fasterUnits = "fastfast";
    public const string hideUI = "hideui";
    public const string multiplayerUnlock = "ilikepie";

    [HideInInspector]
    public StringBuilder currentlyTyped;

    public const float speedMulti = 15f;
	
	void Awake(){
        currentlyTyped = new StringBuilder(maxCheatLength);
        // Starts the window as 20 spaces, so Remove(0, 1) in Update always has a character to
        // drop.
        ClearCheatString();
	}

	void Update() {

        // Make a very fault resistant string builder, we don't want to allocate memory, so this code is a bit ugly
        string input = Input.inputString;
        // Each new character drops the oldest one from the front and is appended, so the window
        // holds the last 20 characters typed. For example, after typing fastfast the window ends
        // in those 8 letters.
        for (int i = 0; i < input.Length; i++) {
            currentlyTyped.Remove(0, 1);
            currentlyTyped.Append(input[i]);
        }
        // Pins the length back to 20 whatever happened above, padding with null characters if it
        // ever fell short.
        currentlyTyped.Length = maxCheatLength;
        string cheatText = currentlyTyped.ToString().ToLower();

        // EndsWith lets a cheat match whatever text came before it, and the chain stops at the
        // first match, so at most one cheat runs per frame.
        if (cheatText.EndsWith(getMoney)) {
            ClearCheatString();
            GetMoney();
        } else if (cheatText.EndsWith(bunnyRain)) {
            ClearCheatString();
            BunnyRain();
        } else if (cheatText.EndsWith(levelUnlock)) {
            ClearCheatString();
            UnlockAllLevels();
        } else if (cheatText.EndsWith(medalsUnlock)) {
            ClearCheatString();
            UnlockAllMedals();
        } else if (cheatText.EndsWith(deleteSave)) {
            ClearCheatString();
            DeleteSave();
        } else if (cheatText.EndsWith(bunnyLimitIncrease)) {
            ClearCheatString();
            IncreaseBunnyLimit();
        } else if(cheatText.EndsWith(win)) {
            ClearCheatString();
            PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.KilledAllBunnies);
        } else if(cheatText.EndsWith(lose)) {
            ClearCheatString();
            PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.TooManyBunnies);
        }else if(cheatText.EndsWith(fasterUnits)) {
            ClearCheatString();
            FastBunnies();
        } else if(cheatText.EndsWith(hideUI)) {
            ClearCheatString();
            HideUI();
        } else if(cheatText.EndsWith(multiplayerUnlock)) {
            ClearCheatString();
            UnlockMultiplayer();
        }
    }
    
    void UnlockMultiplayer() {
        Debug.Log("UnlockMultiplayer");
        NetworkingButton.multiplayerAllowed = true;
    }

    /// <summary>
    /// Empties the window and refills it with 20 spaces, so the letters just typed cannot complete
    /// a cheat again.
    /// </summary>
    void ClearCheatString() {
        currentlyTyped.Remove(0, currentlyTyped.Length);
        currentlyTyped.Append(string.Empty.PadRight(maxCheatLength, ' '));
    }

    void UnlockAllLevels() {
        Debug.Log("Unlocked");
        foreach (var thisLevel in LevelManager.levels) {
            // Every level in LevelManager.levels is saved as won, and then the Map scene is
            // loaded.
            GameSave.MarkLevelAsWon(thisLevel.levelName, GameSave.LevelState.LevelWon);
        }
        LevelLoader.LoadLevel(LevelLoader.LevelName.Map);
    }

    void UnlockAllMedals() {
        Debug.Log("UnlockedMedals");
        foreach (var thisLevel in LevelManager.levels) {
            GameSave.MarkLevelAsWon(thisLevel.levelName, GameSave.LevelState.LevelWon);
            thisLevel.UnlockAllMedals();
        }
        LevelLoader.LoadLevel(LevelLoader.LevelName.Map);
    }

    void DeleteSave() {
        // The running game is ended with a Restart reason before PlayerPrefs.DeleteAll wipes every
        // saved key. The current level is then reset to the default and the start screen is
        // loaded.
        PlayerScript.EndGame(PlayerScript.GameEndReason.Restart);
        PlayerPrefs.DeleteAll();
        LevelManager.currentLevel = LevelManager.defaultLevel;
        LevelLoader.LoadLevel(LevelLoader.LevelName.StartScreen);
    }

    void GetMoney() {
        if (!PlayerScript.inGame) return;
        PlayerScript.currentGold += 1000;
    }

    void IncreaseBunnyLimit() {
        if (!PlayerScript.inGame) return;
        PlayerScript.instance.maxNumberOfBunnies = 600;
    }

    void BunnyRain() {

        if (!PlayerScript.inGame)
            return;

        int numBunnies = 100;
        float minSpawnX = CameraScript.minXPos;
        // The gap between spawns is the level width split into 100 steps. With minXPos 0 and
        // maxXPos 200 the gap is 2, giving bunnies at x = 0, 2, ..., 198, all at height 35.
        float spawnXdist = ((CameraScript.maxXPos - minSpawnX) / numBunnies);

        // spawn a hundred bunnies scattered out between both edges of the level
        for (int i = 0; i < numBunnies; i++) {
            // The race is re-rolled before each spawn rather than once for the whole rain.
            BunnyManager.SetRandomRace();
            BunnyManager.SpawnNew(new Vector2(minSpawnX + (spawnXdist * i), 35), BunnyManager.GetRandomAge());
        }

    }

    void FastBunnies() {
        if (!PlayerScript.inGame) return;


        // Toggles the speed: if it is already 15 it goes back to 1, otherwise it becomes 15.
        if (UnitMovement.speedMulti == speedMulti) {
            UnitMovement.speedMulti = 1;
        } else {
            UnitMovement.speedMulti = speedMulti;
        }
    }

    void HideUI() {

        if (!PlayerScript.inGame) return;

        // Get the camera of the minimap bounds thingy
        if (MiniMapBounds.instance) {

            // Disables the Camera on the root of the minimap bounds' hierarchy, and then
            // deactivates the minimap camera's object.
            Transform camTransform = MiniMapBounds.instance.transform.SuperParent();
            Camera camera = camTransform.GetComponent<Camera>();
            camera.enabled = false;

            // the minimap camera
            MiniMapCamera.thisCamera.gameObject.SetActive(false);
        }
    }
}
