/*
 * Stores level results, per-level best counts, volume settings and multiplayer profile data in
 * Unity PlayerPrefs, under string keys built by joining a fixed prefix with a level name. Each
 * writer and its reader build the same key through a shared MarkStringFor helper, and readers fall
 * back to a sentinel or a default when the key is absent. The best-count writers read the stored
 * value first and overwrite it only when the new value improves on it. Three static fields cache
 * the tutorial flags and the games-played count, so repeated reads skip PlayerPrefs.
 */
using UnityEngine;

//  Game save is a static class, primarily responsible for handling of all data that will persist after application close.
//  Currently it uses Unity's PlayerPrefs for this purpose, but can be easily changed to some other backend (cloud?).
public static class GameSave
{
    /// <summary>
    /// LevelBeaten treats any stored value other than LevelWon as not beaten, and a missing key
    /// reads as 0, which is LevelLost.
    /// </summary>
    public enum LevelState
    {
        LevelLost = 0,
        LevelWon = 1,
    }

    //  Keys
    public const string gameSaveKey = "GameSave ";
    public const string generalKey = "General";

    public const string prefsLevelStateKey = gameSaveKey + "LevelWinStatus: ";
    public const string prefsMinFarmNumKey = gameSaveKey + "LevelMinNumberOfFarms: ";
    public const string prefsMinSoldierNumKey = gameSaveKey + "LevelMinNumberOfSoldiers: ";
    public const string prefsMinArcherNumKey = gameSaveKey + "LevelMinNumberOfArchers: ";
    public const string prefsMinCarrotNumKey = gameSaveKey + "LevelMinNumberOfCarrots: ";
    public const string prefsMaxNumOfMagicWheatNumKey = gameSaveKey + "LevelMaxNumOfMagicWheat: ";
    public const string prefsMinTimeKey = gameSaveKey + "LevelMinTime: ";
    public const string prefsStarsKey = gameSaveKey + "LevelStar: ";
    /// <summary>
    /// The setting keys nest this prefix, so the master volume key is "GameSave Setting:
    /// MasterVolume: ".
    /// </summary>
    public const string prefsSettingKey = gameSaveKey + "Setting: ";
    public const string prefsSettingKeyMasterVolume = prefsSettingKey + "MasterVolume: ";
    public const string prefsSettingKeySFXVolume = prefsSettingKey + "SFXVolume: ";
    public const string prefsSettingKeyMusicVolume = prefsSettingKey + "MusicVolume: ";
    /// <summary>
    /// The general keys have no separator, so this key is "GeneralLastPlayedLevel".
    /// </summary>
    public const string prefsLastPlayedLevelKey = generalKey + "LastPlayedLevel";
    public const string prefsQuestTutorialPassed = generalKey + "questTutorialPassed";
    /// <summary>
    /// This is an in-memory cache: true means passed is already known, and false makes
    /// GetQuestTutorialPassed read PlayerPrefs again.
    /// </summary>
    public static bool tutorialAlreadyPassed = false;
    public const string prefsMultiplayerTutorialPassed = generalKey + "multiplayerTutorialPassed";
    public static bool multiplayerTutorialAlreadyPassed = false;
    public const string prefsMultiplayerPlayerName = prefsSettingKey + "PlayerName: ";
    public const string prefsMultiplayerPlayerPortrait = prefsSettingKey + "PlayerPortrait: ";
    public const string prefsMultiplayerGamesPlayed = prefsSettingKey + "GamesPlayed: ";
    /// <summary>
    /// -1 means the count has not been loaded from PlayerPrefs yet; MultiplayerGetGamesPlayed
    /// replaces it on first use.
    /// </summary>
    public static int multiplayerGamesPlayed = -1;
    /// <summary>
    /// This is the threshold used by MultiplayerPlayerIsNoob and MultiplayerGetNoobLevelsRemaining.
    /// </summary>
    public static int maxNumberOfGamesPlayedForNoobness = 2;

    public const float defaultMasterVolume = 1.0f;
    public const float defaultSFXVolume = 1.0f;
    public const float defaultMusicVolume = 1.0f;

    /// <summary>
    /// This sets the digit count of the number part of RandomName, and so its range of 0 to 9999.
    /// </summary>
    private const int numberOfPlayerNumberDigits = 4;

    //  Save data
    public static void MarkLevelAsWon(string levelName, LevelState levelState = LevelState.LevelWon)
    {
        // The save is flushed at once, so the result survives even if the application closes right
        // after.
        PlayerPrefs.SetInt(MarkStringForLevelState(levelName), (int)levelState);
        PlayerPrefs.Save();
    }

    public static bool LevelBeaten(string levelName)
    {
        switch (PlayerPrefs.GetInt(MarkStringForLevelState(levelName), 0))
        {
            case (int)LevelState.LevelWon:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// The running game is ended before every PlayerPrefs key is deleted, and then the current
    /// level is reset and the start screen loaded, so play resumes from a clean state.
    /// </summary>
    public static void DeleteProgress()
    {
        PlayerScript.EndGame(PlayerScript.GameEndReason.Restart);
        PlayerPrefs.DeleteAll();
        LevelManager.currentLevel = LevelManager.defaultLevel;
        LevelLoader.LoadLevel(LevelLoader.LevelName.StartScreen);
    }

    public static void MarkLevelMinFarmNumber(string levelName, int numOfFarms)
    {
        string key = MarkStringForMinFarmNumber(levelName);
        // -1 stands for no record yet, so the first call always stores its value. For example,
        // with 5 stored, passing 3 stores 3 and passing 7 leaves 5. A value of -1 passed in would
        // be read back as no record.
        int minNum = PlayerPrefs.GetInt(key, -1);

        if (minNum == -1 || numOfFarms < minNum)
        {
            PlayerPrefs.SetInt(key, numOfFarms);
            PlayerPrefs.Save();
        }
    }

    public static bool GetMinNumberOfFarms(string levelName, out int minNumber)
    {
        // The out value is -1 and the method returns false when this level has no record.
        minNumber = PlayerPrefs.GetInt(MarkStringForMinFarmNumber(levelName), -1);
        return (minNumber != -1);
    }

    public static void MarkLevelMinSoldierNumber(string levelName, int numOfSoldiers)
    {
        string key = MarkStringForMinSoldierNumber(levelName);
        int minNum = PlayerPrefs.GetInt(key, -1);

        if (minNum == -1 || numOfSoldiers < minNum)
        {
            PlayerPrefs.SetInt(key, numOfSoldiers);
            PlayerPrefs.Save();
        }
    }

    public static bool GetMinNumberOfSoldiers(string levelName, out int minNumber)
    {
        minNumber = PlayerPrefs.GetInt(MarkStringForMinSoldierNumber(levelName), -1);
        return (minNumber != -1);
    }

    public static void MarkLevelMinArcherNumber(string levelName, int numOfArchers)
    {
        string key = MarkStringForMinArcherNumber(levelName);
        int minNum = PlayerPrefs.GetInt(key, -1);

        if (minNum == -1 || numOfArchers < minNum)
        {
            PlayerPrefs.SetInt(key, numOfArchers);
            PlayerPrefs.Save();
        }
    }

    public static bool GetMinNumberOfArchers(string levelName, out int minNumber)
    {
        minNumber = PlayerPrefs.GetInt(MarkStringForMinArcherNumber(levelName), -1);
        return (minNumber != -1);
    }

    public static void MarkLevelMinCarrotNumber(string levelName, int numOfCarrots)
    {
        string key = MarkStringForMinCarrotNumber(levelName);
        int minNum = PlayerPrefs.GetInt(key, -1);

        if (minNum == -1 || numOfCarrots < minNum)
        {
            PlayerPrefs.SetInt(key, numOfCarrots);
            PlayerPrefs.Save();
        }
    }

    public static bool GetMinNumberOfCarrots(string levelName, out int minNumber)
    {
        minNumber = PlayerPrefs.GetInt(MarkStringForMinCarrotNumber(levelName), -1);
        return (minNumber != -1);
    }

    public static void MarkLevelMaxMagicWheatNumber(string levelName, int numOfMagicWheats)
    {
        string key = MarkStringForMaxMagicWheatNumber(levelName);
        // Unlike the other counters, this one keeps the largest value: with 4 stored, 6 replaces
        // it and 2 does not.
        int minNum = PlayerPrefs.GetInt(key, -1);

        if (minNum == -1 || numOfMagicWheats > minNum)
        {
            PlayerPrefs.SetInt(key, numOfMagicWheats);
            PlayerPrefs.Save();
        }
    }

    public static bool GetMaxNumberOfMagicWheats(string levelName, out int maxNumber)
    {
        maxNumber = PlayerPrefs.GetInt(MarkStringForMaxMagicWheatNumber(levelName), -1);
        return (maxNumber != -1);
    }

    public static void MarkLevelTime(string levelName, float lenghtOfGame)
    {
        string key = MarkStringForMinTime(levelName);
        // The sentinel is compared exactly with -1.0f; any other stored time counts as a record,
        // and only a shorter time replaces it.
        float minTime = PlayerPrefs.GetFloat(key, -1.0f);

        if (minTime == -1.0f || lenghtOfGame < minTime)
        {
            PlayerPrefs.SetFloat(key, lenghtOfGame);
            PlayerPrefs.Save();
        }
    }

    public static bool GetMinTime(string levelName, out float minTime)
    {
        minTime = PlayerPrefs.GetFloat(MarkStringForMinTime(levelName), -1.0f);
        return (minTime != -1.0f);
    }

    public static void MarkLastPlayedLevel(string levelName)
    {
        PlayerPrefs.SetString(prefsLastPlayedLevelKey, levelName);
        PlayerPrefs.Save();
    }

    public static string GetLastPlayedLevel()
    {
        // If no level was recorded, an empty string is returned.
        return PlayerPrefs.GetString(prefsLastPlayedLevelKey, string.Empty);
    }

    public static void MarkQuestTutorialAsPassed()
    {
        // The PlayerPrefs write is skipped once the cached flag is set, so repeated calls cost
        // nothing.
        if (!tutorialAlreadyPassed)
        {
            PlayerPrefs.SetInt(prefsQuestTutorialPassed, 1);
        }

        tutorialAlreadyPassed = true;
    }

    public static bool GetQuestTutorialPassed()
    {
        if (!tutorialAlreadyPassed)
        {
            // Any nonzero stored value counts as passed. Once this becomes true, PlayerPrefs is no
            // longer read for this flag.
            tutorialAlreadyPassed = PlayerPrefs.GetInt(prefsQuestTutorialPassed, 0) == 0 ? false : true;
        }

        return tutorialAlreadyPassed;
    }

    public static void MarkMultiplayerTutorialAlreadyPassed()
    {
        if (!multiplayerTutorialAlreadyPassed)
        {
            PlayerPrefs.SetInt(prefsMultiplayerTutorialPassed, 1);
            PlayerPrefs.Save();
        }

        multiplayerTutorialAlreadyPassed = true;
    }

    public static bool GetMultiplayerTutorialAlreadyPassed()
    {
        if (!multiplayerTutorialAlreadyPassed)
        {
            multiplayerTutorialAlreadyPassed = PlayerPrefs.GetInt(prefsMultiplayerTutorialPassed, 0) == 0 ? false : true;
        }

        return multiplayerTutorialAlreadyPassed;
    }

    public static void MarkMasterVolume(float volume)
    {
        PlayerPrefs.SetFloat(prefsSettingKeyMasterVolume, volume);
        PlayerPrefs.Save();
    }

    public static float GetMasterVolume()
    {
        // If no value is stored, the default of 1.0 is returned; the music and SFX getters work
        // the same way.
        return PlayerPrefs.GetFloat(prefsSettingKeyMasterVolume, defaultMasterVolume);
    }

    public static void MarkMusicVolume(float volume)
    {
        PlayerPrefs.SetFloat(prefsSettingKeyMusicVolume, volume);
        PlayerPrefs.Save();
    }

    public static float GetMusicVolume()
    {
        return PlayerPrefs.GetFloat(prefsSettingKeyMusicVolume, defaultMusicVolume);
    }

    public static void MarkSFXVolume(float volume)
    {
        PlayerPrefs.SetFloat(prefsSettingKeySFXVolume, volume);
        PlayerPrefs.Save();
    }

    public static float GetSFXVolume()
    {
        return PlayerPrefs.GetFloat(prefsSettingKeySFXVolume, defaultSFXVolume);
    }

    public static string RandomName()
    {
        // 10 to the power 4 gives 10000, and the int overload of Random.Range excludes its upper
        // bound, so numbers run from 0 to 9999. For example, 42 is padded to "0042", giving
        // "Player#0042#".
        int biggestNumberWithDigitCount = (int)Mathf.Pow(10, numberOfPlayerNumberDigits);
        string randomNumber = UnityEngine.Random.Range(0, biggestNumberWithDigitCount).ToString();
        randomNumber = randomNumber.PadLeft(numberOfPlayerNumberDigits, '0');
        return "Player#" + randomNumber + "#";
    }

    public static void MultiplayerMarkPlayerName(string name)
    {
        PlayerPrefs.SetString(prefsMultiplayerPlayerName, name);
        PlayerPrefs.Save();
    }

    public static string MultiplayerGetPlayerName()
    {
        // On the first call with no stored name, a random name is generated and written so that
        // later calls return the same name.
        if (PlayerPrefs.HasKey(prefsMultiplayerPlayerName))
        {
            return PlayerPrefs.GetString(prefsMultiplayerPlayerName);
        }
        else
        {
            string name = RandomName();
            PlayerPrefs.SetString(prefsMultiplayerPlayerName, name);
            return name;
        }
    }

    public static void MultiplayerMarkPlayerPortrait(int index)
    {
        PlayerPrefs.SetInt(prefsMultiplayerPlayerPortrait, index);
    }

    public static int MultiplayerGetPlayerPortrait()
    {
        if (PlayerPrefs.HasKey(prefsMultiplayerPlayerPortrait))
        {
            return PlayerPrefs.GetInt(prefsMultiplayerPlayerPortrait);
        }
        else
        {
            // The index is drawn from 0 up to one less than the number of multiplayer portraits,
            // and then stored so the choice stays fixed.
            int i = UnityEngine.Random.Range(0, Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetMultiplayerPortraits().Length);
            PlayerPrefs.SetInt(prefsMultiplayerPlayerPortrait, i);
            return i;
        }
    }

    public static void MultiplayerIncrementGamesPlayed()
    {
        // This goes through the getter so the count is loaded from PlayerPrefs before it is
        // incremented.
        MultiplayerMarkGamesPlayed(MultiplayerGetGamesPlayed() + 1);
    }

    public static void MultiplayerMarkGamesPlayed(int index)
    {
        // The cache and PlayerPrefs are updated together so they match.
        multiplayerGamesPlayed = index;
        PlayerPrefs.SetInt(prefsMultiplayerGamesPlayed, index);
    }

    public static int MultiplayerGetGamesPlayed()
    {
        if (multiplayerGamesPlayed == -1)
        {
            multiplayerGamesPlayed = PlayerPrefs.GetInt(prefsMultiplayerGamesPlayed, 0);
            // A negative stored count is reset to 0 and written back, so callers never see a
            // negative count.
            if (multiplayerGamesPlayed < 0)
            {
                MultiplayerMarkGamesPlayed(0);
            }
        }

        return multiplayerGamesPlayed;
    }

    public static bool MultiplayerPlayerIsNoob()
    {
        // With the threshold of 2, players with 0 or 1 games are noobs, and from 2 games on they
        // are not.
        return maxNumberOfGamesPlayedForNoobness > MultiplayerGetGamesPlayed();
    }

    public static int MultiplayerGetNoobLevelsRemaining()
    {
        // This goes negative once more than two games are played; for example, 3 games gives -1.
        return maxNumberOfGamesPlayedForNoobness - MultiplayerGetGamesPlayed();
    }

    public static void MarkStar(string levelName, int starIndex)
    {
        string keyForStar = MarkStringForStar(levelName, starIndex);
        PlayerPrefs.SetInt(keyForStar, 1);
        PlayerPrefs.Save();
    }

    public static bool StarMarked(string levelName, int starIndex)
    {
        // Only the key's presence is checked, so any stored value counts as marked.
        return PlayerPrefs.HasKey(MarkStringForStar(levelName, starIndex));
    }

    //  Mark Strings
    public static string MarkStringForLevelState(string levelName)
    {
        return prefsLevelStateKey + levelName;
    }

    public static string MarkStringForMinFarmNumber(string levelName)
    {
        return prefsMinFarmNumKey + levelName;
    }

    public static string MarkStringForMinSoldierNumber(string levelName)
    {
        return prefsMinSoldierNumKey + levelName;
    }

    public static string MarkStringForMinArcherNumber(string levelName)
    {
        return prefsMinArcherNumKey + levelName;
    }

    public static string MarkStringForMinCarrotNumber(string levelName)
    {
        return prefsMinCarrotNumKey + levelName;
    }

    public static string MarkStringForMaxMagicWheatNumber(string levelName)
    {
        return prefsMaxNumOfMagicWheatNumKey + levelName;
    }

    public static string MarkStringForMinTime(string levelName)
    {
        return prefsMinTimeKey + levelName;
    }

    public static string MarkStringForStar(string levelName, int starIndex)
    {
        // The star index is appended straight after the level name with no separator, so star 2 of
        // "Forest" uses "GameSave LevelStar: Forest2".
        return prefsStarsKey + levelName + starIndex.ToString();
    }
}
