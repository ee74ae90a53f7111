/*
 * Holds the game's fixed table of levels and decides, at the end of a run, which of each level's
 * three medals were earned. Each Level names the level before it (its unlock requirement) and the
 * one after it, and carries three StarCondition objects. Each condition checks the run that just
 * ended by reading static counters and end-of-game data from other game classes. Loading a level
 * clears the four "new" star flags and sets currentLevel. After a win, SaveLevelData has that
 * level write its stats and stars through GameSave, raise the "new" flags, and check whether every
 * medal in the game is now held for the Steam achievement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;
using UnityEngine.Events;
using System.Linq;

/// <summary>
/// This class mainly manages the data of a level
/// This describes the medals of the levels and how
/// they are saved for each level
/// </summary>
public static class LevelManager
{
    #region VariousFunctions
    #region UnitLimitationMethods

    //NumberOfUnitsOfType
    //UnitsOtherThanXPurchased
    //MedalUnitLimitation
    //UnitTypeMedal
    public static int NumberOfUnitsOfType(UnitType unitType)
    {
        // Reads the live static counters kept by the unit classes, so the answer is only
        // meaningful during or right after a run. Any value other than Soldier or Archer falls
        // through to the carrot count.
        if (unitType == UnitType.Soldier)
        {
            return SoldierHigher.numberOfSoldiers;
        }
        else if (unitType == UnitType.Archer)
        {
            return ArrowHigher.numberOfArchers;
        }
        else
        {
            return CarrotHigher.numberOfCarrots;
        }

    }
    public static bool UnitsOtherThanXPurchased(UnitType unitType)
    {
        // Returns true as soon as any unit type other than the given one has a non-zero count. The
        // given type's own count is ignored. For example, with Archer, 3 archers and no soldiers
        // or carrots gives false, while 1 soldier gives true.
        if (NumberOfUnitsOfType(UnitType.Soldier) != 0 && unitType != UnitType.Soldier)
        {
            return true;
        }
        if (NumberOfUnitsOfType(UnitType.Archer) != 0 && unitType != UnitType.Archer)
        {
            return true;
        }
        if (NumberOfUnitsOfType(UnitType.CarrotPerson) != 0 && unitType != UnitType.CarrotPerson)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Builds the medal text for a UnitLimitation. The three arguments mirror maxOfType,
    /// noOtherUnits and unitType, and the cases match how UnitLimitation.CurrentPlayStarAchieved
    /// tests them.
    /// </summary>
    public static string MedalUnitLimitation(UnitType unitType, int max, bool only)
    {
        // Stays "UnknownUnit" only for a value outside the three enum members.
        string unitString = "UnknownUnit";
        if (unitType == UnitType.Soldier)
        {
            unitString = "Soldier";
        }
        else if (unitType == UnitType.Archer)
        {
            unitString = "Archer";
        }
        else if (unitType == UnitType.CarrotPerson) { unitString = "Carrot"; }

        // A zero limit with only set reads as "no units of any kind". For example, (Soldier, 0,
        // true) gives "No purchased units!" and (Soldier, 0, false) gives "No Soldiers".
        if (max == 0)
        {
            return only ? "No purchased units!" : "No " + unitString + "s";
        }
        else if (max < 0)
        {
            // A negative max means "this type and nothing else", with no cap on the count, e.g.
            // (Archer, -1, any) gives "Archers Only".
            unitString = unitString + "s";

            return unitString + " Only";
        }
        else
        {

            // Pluralises only when max is above 1. For example, (CarrotPerson, 1, true) gives "Use
            // only 1 Carrot" and (Soldier, 3, false) gives "No more than 3 Soldiers".
            if (only)
            {
                return "Use only " + max + (max > 1 ? " " + unitString + "s" : " " + unitString);
            }
            else
            {
                return "No more than " + max + (max > 1 ? " " + unitString + "s" : " " + unitString);
            }
        }
    }
    /// <summary>
    /// Picks the medal prefab for a unit type. Any value outside the three unit types falls back to
    /// the farm medal, and UnitTypeMedalSprite below follows the same mapping for sprites.
    /// </summary>
    public static GameObject UnitTypeMedal(UnitType unitType)
    {
        if (unitType == UnitType.Soldier)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetWarriorsMedal();
        }
        else if (unitType == UnitType.Archer)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetArrowMedal();
        }
        else if (unitType == UnitType.CarrotPerson)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCarrotMedal();
        }
        else
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetFarmMedal();
        }
    }
    public static Sprite UnitTypeMedalSprite(UnitType unitType)
    {
        if (unitType == UnitType.Soldier)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetWarriorsMedalSprite();
        }
        else if (unitType == UnitType.Archer)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetArrowMedalSprite();
        }
        else if (unitType == UnitType.CarrotPerson)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCarrotMedalSprite();
        }
        else
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetFarmMedalSprite();
        }
    }
    #endregion
    /// <summary>
    /// Clears the flags that mark stars as earned during the latest run. LoadLevel and LoadASync
    /// call this before switching scenes, so the flags set in SaveLevelStats describe only the run
    /// that follows.
    /// </summary>
    public static void ZeroStarNews()
    {
        tripleStarNew = false;
        star3New = false; star2New = false; star1New = false;
    }
    #region CurrentLevel
    //_currentLevel
    //currentLevel
    //GetLevel
    public static Level currentLevel
    {
        get
        {
            // defaultLevel is a sentinel, and this is a reference comparison. The lookup runs only
            // while no real level has been assigned, or resolved here, since start-up.
            if (_currentLevel == defaultLevel)
            {
                {
               // Uses the scene at index 0 of the loaded scenes, so a game started directly in a
               // level scene still resolves its Level. If that scene's name is not in the table,
               // GetLevel returns a new placeholder. The placeholder is cached, so this lookup
               // does not run again.
               Level currentLevel = GetLevel(UnityEngine.SceneManagement.SceneManager.GetSceneAt(0).name);
               _currentLevel = currentLevel;
                }
            }

            return _currentLevel;
        }
        set
        {
            _currentLevel = value;
        }
    }
    #endregion
    #region Levels and GetLevels
    //SaveLevelData

    //DayX
    //XSecondsAndYMinutes
    public static Level GetLevel(string levelName)
    {
        // Linear search with an exact, case-sensitive comparison, so names must match character
        // for character, including the double space in "Bashadar's  Hall". If two entries share a
        // name, the first one wins.
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i].levelName == levelName)
            {
                return levels[i];
            }
        }
       // A name not in the table yields a new medal-less Level whose nextLevel is its own name and
       // whose unlockLevel is empty. Each call creates a separate object, so it is never equal to
       // a table entry or to defaultLevel by reference.
       return new Level(levelName, string.Empty, levelName, new NonMedal(), new NonMedal(), new NonMedal());
    }
    /// <summary>
    /// Same search as the overload above, but it reports whether a table entry was found.
    /// IntializeDisplayNames relies on that flag to stop walking the chain.
    /// </summary>
    public static Level GetLevel(string levelName, out bool levelFound)
    {
        levelFound = true;
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i].levelName == levelName)
            {
                return levels[i];
            }
        }
        // Set before the placeholder is built, so callers can tell a real entry from a made-up
        // one.
        levelFound = false;
       return new Level(levelName, string.Empty, levelName, new NonMedal(), new NonMedal(), new NonMedal());
    }
    public static void SaveLevelData()
    {
        // Only won runs are saved. Reading currentLevel here can trigger its lazy scene lookup.
        if (PlayerScript.EndGameInformation.won)
        {
            currentLevel.SaveLevelStats();
        }
    }
    public static string DayX(float seconds)
    {
        // Five seconds of play count as one day, truncated, e.g. 12 seconds gives "Day 2" and 4.9
        // seconds gives "Day 0".
        return "Day " + (int)(seconds / 5f);
    }
    public static string XSecondsAndYMinutes(float seconds)
    {
        // Formats the time through SetTextMeshToGameTime.TimeToDate. TimeLimitation uses it to
        // word its medal text.
        return SetTextMeshToGameTime.TimeToDate(seconds, true);
    }
    #endregion
    #region IntializingAllAchived and achived achieving an achivement
    public static void CheckIfAllMedalsAchieved()
    {
        // Without an initialised Steam session nothing is checked, so the achievement can only be
        // granted while Steam is up.
        if (!SteamManager.steamIntialized) { return; }
        for (int i = 0; i < levels.Length; i++)
        {
            // Levels whose first star is a NonMedal (tutorial, start screen, end screen) are
            // skipped entirely.
            if (!(levels[i].firstStar is NonMedal))
            {
                // Each medalled level needs all three stars plus the triple mark (index 4). The
                // triple mark is written only by SaveLevelStats when all three stars come in one
                // run, and the first level missing anything ends the check.
                if (!levels[i].star1 ||
                !levels[i].star2 ||
                !levels[i].star3 || !levels[i].starAll)
                {
                    return;
                }
            }
        }
        // Reached only when every medalled level in the table passed the check above.
        SteamManager.AchivementUnlcoked(SteamManager.AchivementType.allMedals);
    }
    #endregion
    #region FirstIntializing,Name,and Abstract header
    /// <summary>
    /// Base for one medal rule. CurrentPlayStarAchieved judges the run that just ended from global
    /// game state, Explenation gives the text shown to the player, and the sprite methods choose
    /// the icon. Subclasses override only what differs.
    /// </summary>
    abstract public class StarCondition
    {
        abstract public bool CurrentPlayStarAchieved();
        abstract public string Explenation();
        /// <summary>
        /// Fetches the generic medal prefab from the resource paths, sets its SpriteRenderer's
        /// sprite to this condition's MedalSprite, and returns that same GameObject.
        /// </summary>
        public virtual GameObject Medal()
        {
            SpriteRenderer medalObject = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetGenericMedalPrefab().GetComponent<SpriteRenderer>();
            medalObject.sprite = MedalSprite();
            return medalObject.gameObject;
        }
        /// <summary>
        /// Default icon for subclasses that do not override it, such as GameBeaten and
        /// CannonFireLimitation.
        /// </summary>
        public virtual Sprite MedalSprite()
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetWarriorsMedalSprite();
        }
    }
    /// <summary>
    /// This is levels that don't have the star system; these levels act as storyline levels toward the main game
    /// For example: Age of Monarchy: some of the intro levels aren't levels you beat with comlete precision, but just are larger intochuctionary exercises
    /// For this case, firstStar is a NonMedal(instead of a null value) but the intended meaning is the same.
    /// </summary>
    public class NonMedal : StarCondition
    {
        /// <summary>
        /// Never achieved, so SaveLevelStats never marks a star for a NonMedal slot.
        /// </summary>
        public override bool CurrentPlayStarAchieved()
        {
            return false;
        }

        public override string Explenation()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns no sprite, so Medal() would assign a null sprite for a NonMedal slot.
        /// </summary>
        public override Sprite MedalSprite()
        {
            return null;
        }
    }
    public class GameBeaten : StarCondition
    {
        public override bool CurrentPlayStarAchieved()
        {
            // Passes for any won run, with no further requirement.
            return  PlayerScript.EndGameInformation.won;
        }

        public override string Explenation()
        {
            return "Beat the level";
        }
    }
    public class FarmLimitation : StarCondition
    {
        public int maxNumberOfFarms;

        public FarmLimitation(int maxNumberOfFarms)
        {
            this.maxNumberOfFarms = maxNumberOfFarms;
        }
        public override bool CurrentPlayStarAchieved()
        {
           
               
            // Farmers, laser farmers and chicken farmers all count toward the same limit.
            int numOpenFarms = (FarmerHigher.numberOfFarmers + LaserFarmer.numberOfLaserFarmers+ChickenFarmer.numberOfInstances);
            // Inclusive: with a limit of 2, 1 farmer plus 1 laser farmer plus 0 chickens totals 2
            // and still passes, while a total of 3 fails.
            return maxNumberOfFarms>=numOpenFarms; 
        }

        public override string Explenation()
        {
            // A limit of 0 reads "No farms". Otherwise the word is singular only for exactly 1,
            // e.g. 2 gives "Only 2 Farms".
            if (maxNumberOfFarms == 0)
            {
                return "No farms";
            }
            else
            {
                return "Only " + maxNumberOfFarms + (maxNumberOfFarms == 1 ? " Farm" : " Farms");
            }
        }
        public override Sprite MedalSprite()
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetFarmMedalSprite();
        }
    }
    public class UnitLimitation : StarCondition
    {
        /// <summary>
        /// A negative value switches to "this type only": the count is not capped, and only the
        /// absence of other types is checked.
        /// </summary>
        public int maxOfType;
        /// <summary>
        /// When true, buying any other unit type fails the medal, even if the count of unitType is
        /// within the limit.
        /// </summary>
        public bool noOtherUnits;
        public UnitType unitType;

        public UnitLimitation(int maxOfType, bool noOtherUnits, UnitType unitType)
        {
            this.maxOfType = maxOfType;
            this.noOtherUnits = noOtherUnits;
            this.unitType = unitType;
        }
        public override bool CurrentPlayStarAchieved()
        {
            // Example with -1 and Archer: 7 archers and nothing else pass, while 1 archer plus 1
            // soldier fails.
            if (maxOfType < 0)
            {
                return !UnitsOtherThanXPurchased(unitType);
            }
            else
            {
                int numberOfUnits = NumberOfUnitsOfType(unitType);

                // Example with (1, true, CarrotPerson): 1 carrot and no soldiers or archers pass.
                // 2 carrots fail the count, and 1 carrot plus 1 archer fails the no-others rule.
                // With (0, false, Soldier), any number of archers or carrots pass as long as no
                // soldier was bought.
                return maxOfType >= numberOfUnits && (!noOtherUnits || !UnitsOtherThanXPurchased(unitType));
            }
        }

        public override string Explenation()
        {
           return MedalUnitLimitation(unitType,maxOfType, noOtherUnits);
        }
        public override Sprite MedalSprite()
        {
            return UnitTypeMedalSprite(unitType);
        }
    }
    public enum ObjectiveType
    { Windmill, Queen }
    public class FlawlessObjective : StarCondition
    {
        /// <summary>
        /// Chooses which objective must stay unhurt. Queen checks escort units, and Windmill checks
        /// windmills and their destroyed count.
        /// </summary>
        public ObjectiveType objectiveType;

        public FlawlessObjective(ObjectiveType objectiveType)
        {
            this.objectiveType = objectiveType;
        }
        public override bool CurrentPlayStarAchieved()
        {
            if (objectiveType == ObjectiveType.Queen)
            {
                // With no escort list at all, the Queen case passes.
                if (Game.AI.EscortUnit.instances != null)
                {
                    for (int i = 0; i < Game.AI.EscortUnit.instances.Count; i++)
                    {
                        // Tolerates a little damage: any escort whose DamagedSineStart exceeds
                        // 0.15 fails the medal, and 0.15 itself still passes.
                        if (Game.AI.EscortUnit.instances[i].eatableCarrotPerson.DamagedSineStart()>0.15f)
                        {
                            return false;
                        }
                    }
                }
            }
            else if (objectiveType == ObjectiveType.Windmill)
            {
                // A destroyed windmill fails at once, before the survivors are looked at.
                if (EatableObjectives.numberOfDestroyedWindmills != 0)
                {
                    return false;
                }
                if (EatableObjectives.instances != null)
                {
                    for (int i = 0; i < EatableObjectives.instances.Count; i++)
                    {
                        // Practically any damage to a surviving objective fails the Windmill case,
                        // unlike the 0.15 tolerance given to the escort.
                        if (EatableObjectives.instances[i].DamagedSineStart() > 0.00001f)
                        {
                        

                            return false;
                        }
                    }
                }
            }

            return true;
        }

        public override string Explenation()
        {
            // Queen is shown to the player as "Princess", e.g. "Undamaged Princess". Every other
            // value reads "Undamaged Windmill".
            return "Undamaged " + (objectiveType == ObjectiveType.Queen ? "Princess" : "Windmill");
        }
        public override Sprite MedalSprite()
        {
            if (objectiveType == ObjectiveType.Queen) { return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPrincessMedalSprite(); }
            else { return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetWindmillMedalSprite(); }
        }
    }
    public class CannonFireLimitation : StarCondition
    {
        /// <summary>
        /// Compared inclusively against the global CatapultFire.numberOfTimesFired counter.
        /// </summary>
        public int maxTimesFired;

        public CannonFireLimitation(int maxTimesFired)
        {
            this.maxTimesFired = maxTimesFired;
        }
        public override bool CurrentPlayStarAchieved()
        {
            // Inclusive: with maxTimesFired 0, no shot is allowed, and with 3, up to 3 shots pass.
            return Game.AI.Upgrades.CatapultFire.numberOfTimesFired <= maxTimesFired;       
        }

        public override string Explenation()
        {
            if (maxTimesFired == 0)
            {
                return "Don't fire cannon";
            }
            else
            {
                // For example, 3 gives "Max 3 Cannon balls". Singular is not handled, so 1 gives
                // "Max 1 Cannon balls".
                return "Max " + maxTimesFired + " Cannon balls";
            }
        }
    }
    public class TimeLimitation : StarCondition
    {
        /// <summary>
        /// Time limit in seconds of game time, compared against the end time of a won run.
        /// </summary>
        public float secondLimitations;
        public const int decimalPoints = 1;

        public TimeLimitation(float secondLimitations)
        {
            this.secondLimitations = secondLimitations;
        }
        public override bool CurrentPlayStarAchieved()
        {
            // The end time is truncated to whole seconds before comparing, so fractions are
            // dropped.
            float gameEndTimeFormatted = (int)PlayerScript.EndGameInformation.gameEndTime;

            // With a limit of 55, an end time of 55.9 becomes 55 and passes, while 56.0 fails. The
            // comparison itself is inclusive.
            return secondLimitations >= gameEndTimeFormatted; 
        }

        public override string Explenation()
        {
            // The limit is truncated too before formatting, so a limit of 75.5 would read as 75
            // seconds.
            int secondLimitationsText = (int)secondLimitations;
            return "Win in " + XSecondsAndYMinutes(secondLimitationsText);
        }
        public override Sprite MedalSprite()
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetTimeMedalSprite();
        }
    }
    #endregion
    #region Level
    public class Level
    {
        /// <summary>
        /// Both the key for GetLevel and the scene name passed to LevelLoader and SceneManager when
        /// loading.
        /// </summary>
        public string levelName = null;
        /// <summary>
        /// Static, so one flag covers every Level. Display numbers are computed once for the whole
        /// table, on first use of displayLevelName.
        /// </summary>
        public static bool displayNamesIntialized = false;
        /// <summary>
        /// Filled only by IntializeDisplayNames for levels reachable from firstLevel. It stays null
        /// for others, such as StartScreen.
        /// </summary>
        public string _displayLevelName = null;
        /// <summary>
        /// Name of the following level, or string.Empty at the end of the chain. Used for
        /// numbering, NextLevel and nextLevelUnlocked.
        /// </summary>
        public string nextLevel;
        /// <summary>
        /// Name of the level that must be beaten to unlock this one. string.Empty means no
        /// requirement, see Unlocked.
        /// </summary>
        public string unlockLevel;
        public StarCondition firstStar;
        public StarCondition secondStar;
        public StarCondition thirdStar;
        /// <summary>
        /// levelName with any leading spaces and digits stripped, e.g. "1 FarmLand" becomes
        /// "FarmLand".
        /// </summary>
        public string unNumberedLevelName;

        public Level(string levelName, string unlockLevel, string nextLevel, StarCondition firstStar, StarCondition secondStar, StarCondition thirdStar)
        {
            this.levelName = levelName;
            this.unlockLevel = unlockLevel;
            this.nextLevel = nextLevel;
            this.firstStar = firstStar;
            this.secondStar = secondStar;
            this.thirdStar = thirdStar;
            // Stars are only stored here. Whether they were earned is looked up through GameSave
            // by levelName when needed.
            StringBuilder unNumberedLevelNameToBe = new StringBuilder(levelName);

            //if unnumbered level is length 0, it defenitly won't have space or a number starting it
            if (unNumberedLevelNameToBe.Length > 0)
            {
                // Strips one character at a time until the first one is neither a space nor a
                // digit.
                while (unNumberedLevelNameToBe[0] == ' ' || char.IsNumber(unNumberedLevelNameToBe[0]))
                {
                    unNumberedLevelNameToBe.Remove(0, 1);
                }
            }

            unNumberedLevelName = unNumberedLevelNameToBe.ToString();
        }
        public static void IntializeDisplayNames()
        {
            // One-time pass over the chain, guarded by the shared static flag.
            if (displayNamesIntialized) { return; }
            displayNamesIntialized = true;
            int numberStartingAt = 1;
            bool levelFound;
            // Starts the walk at firstLevel and follows nextLevel links, numbering from 1. Levels
            // not on that chain keep a null display name.
            Level currentLevel = GetLevel(firstLevel, out levelFound);
            // The 200-step cap bounds the walk even if nextLevel links were to loop.
            for (int i = 0; i < 200; i++)//i estimated 200; far more than necessary
            {
                {
                // Stops at the first name not in the table. For "EndGame", nextLevel is empty, and
                // GetLevel("") finds nothing.
                if (!levelFound) { break; }
                // Produces names like "1- FarmLand" and "2- Golden Tales", following the chain
                // order rather than array order.
                currentLevel._displayLevelName = numberStartingAt.ToString() + "- "+ currentLevel.levelName;
                currentLevel = GetLevel(currentLevel.nextLevel, out levelFound);
                numberStartingAt++;
                }
            }
        }
        public string displayLevelName
        {
            get
            {
                // Ensures numbering has run before the first read, so callers need no set-up call.
                IntializeDisplayNames();
                if (_displayLevelName == null)
                {
                    return levelName;
                }
                else
                {
                    return _displayLevelName;
                }
            }
        }
       
        public bool star1
        {
            get
            {
                // A star counts only if GameSave has it marked and the slot holds a real medal. A
                // stale mark on a NonMedal slot reads as false.
                return GameSave.StarMarked(levelName, 1) && !(firstStar is NonMedal);
            }
        }
        public bool star2
        {
            get
            {
                return GameSave.StarMarked(levelName,2) && !(secondStar is NonMedal);
            }
        }
        public bool star3
        {
            get
            {
                return GameSave.StarMarked(levelName, 3) && !(thirdStar is NonMedal);
            }
        }
        public bool starAll 
        {
            get
            {
                // Slot 4 is the triple-star mark written by SaveLevelStats. Unlike star1 to star3,
                // it has no NonMedal guard.
                return GameSave.StarMarked(levelName, 4);
            }
        }
        public bool nextLevelUnlocked
        {
            get
            {
                // False at the end of the chain. A next name missing from the table resolves to a
                // placeholder with no unlock requirement.
                return nextLevel != string.Empty && GetLevel(nextLevel).Unlocked();
            }
        }

        public bool alreadyWon
        {
            get
            {
                return GameSave.LevelBeaten(levelName);
            }
        }
        public int numberOfStars
        {
            get
            {
                // Counts only slots 1 to 3, so the result is 0 to 3 and the triple mark is not
                // included.
                int ret = 0;
                if (star1)
                {
                    ret++;
                }
                if (star2)
                {
                    ret++;
                }
                if (star3)
                {
                    ret++;
                }
                return ret;
            }
        }
        public bool Unlocked()
        {
            // An empty requirement unlocks the level outright, except for a level named like
            // defaultLevel.
            if (unlockLevel == string.Empty)
            {
                // A level named like the sentinel defaultLevel is treated as unlocked only after a
                // won run. Otherwise it falls through to the check below.
                if(levelName!= LevelManager.defaultLevel.levelName|| PlayerScript.EndGameInformation.won)
                {
                    return true;//no requirement to unlock self
                }
            }
           
            // Reached when a requirement exists, or for the sentinel's name without a win. The
            // unlock then depends on GameSave's beaten state for unlockLevel.
            return GameSave.LevelBeaten(unlockLevel);
        }
        public void LoadLevel(bool withFade = true)
        {
            // Clears the "new" star flags first, so the next SaveLevelStats reflects only the
            // coming run.
            ZeroStarNews();
            // Ends the running game with the Restart reason before the scene changes.
            PlayerScript.EndGame(PlayerScript.GameEndReason.Restart);

            if (withFade)
            {
                // With a fade, the level switch and currentLevel update happen inside the
                // transition callback. Until the transition runs that callback, currentLevel still
                // points to the old level.
                CircleTransitionScript.LoadLevel(() =>
                {
                    // Sets the static LevelManager.currentLevel, which replaces the sentinel so no
                    // scene-name lookup is needed.
                    currentLevel = this;
                    LevelLoader.LoadLevel(levelName);
                }, true);
            }
            else
            {
                currentLevel = this;
                LevelLoader.LoadLevel(levelName);
            }
        }

        /// <summary>
        /// Must run after the run has ended with won set and before the live counters change,
        /// because both the saved stats and the star checks read those same static values.
        /// </summary>
        public void SaveLevelStats()
        {
            if (PlayerScript.EndGameInformation.won)
            {
                // Records the win, the end time, and this run's unit, farmer and magic wheat
                // counts under levelName. How GameSave merges them with earlier values is up to
                // GameSave.
                GameSave.MarkLevelAsWon(levelName, GameSave.LevelState.LevelWon);
                GameSave.MarkLevelTime(this.levelName, PlayerScript.EndGameInformation.gameEndTime);
                GameSave.MarkLevelMinFarmNumber(this.levelName, FarmerHigher.numberOfFarmers);
                GameSave.MarkLevelMinSoldierNumber(this.levelName, SoldierHigher.numberOfSoldiers);
                GameSave.MarkLevelMinArcherNumber(this.levelName, ArrowHigher.numberOfArchers);
                GameSave.MarkLevelMinCarrotNumber(this.levelName, CarrotHigher.numberOfCarrots);
                GameSave.MarkLevelMaxMagicWheatNumber(this.levelName, EatableObjectives.NumberOfMagicWheatsAlive());
                // Each star is judged on its own. A star earned in an earlier run is not cleared
                // when this run misses it.
                if (firstStar.CurrentPlayStarAchieved())
                {
                    GameSave.MarkStar(this.levelName, 1);
                    star1New = true;

                }

                if (secondStar.CurrentPlayStarAchieved())
                {
                    GameSave.MarkStar(this.levelName, 2);
                    star2New = true;

                }

                if (thirdStar.CurrentPlayStarAchieved())
                {
                    GameSave.MarkStar(this.levelName, 3);
                    star3New = true;

                }
                // Needs all three stars from this run. ZeroStarNews clears the flags on load, so
                // stars from earlier runs do not count toward it.
                tripleStarNew = star1New && star2New && star3New;
                if (tripleStarNew)
                {
                    // Only this path writes the triple mark. That mark is required by starAll and
                    // by CheckIfAllMedalsAchieved.
                    GameSave.MarkStar(this.levelName, 4);//4 markings will be the triple star.

                }
                // Runs after the marks above are saved, so this level's new stars count in the
                // check.
                CheckIfAllMedalsAchieved();
            }


        }
        /// <summary>
        /// Marks stars 1 to 3 directly through GameSave. It does not write the triple mark (4), so
        /// starAll and the all-medals check are unaffected.
        /// </summary>
        public void UnlockAllMedals()
        {
            GameSave.MarkStar(this.levelName, 1);
            GameSave.MarkStar(this.levelName, 2);
            GameSave.MarkStar(this.levelName, 3);

        }
        public void MarkAsBeat()
        {
            GameSave.MarkLevelAsWon(levelName, GameSave.LevelState.LevelWon);
        }

        public void DebugStars()
        {
            Debug.Log(star1 + "," + star2 + "," + star3 + "," + starAll);
        }

        /// <summary>
        /// Resolves by name each time, so the end of the chain gives a placeholder Level for the
        /// empty name.
        /// </summary>
        public Level NextLevel()
        {
            return GetLevel(nextLevel);
        }
        /// <summary>
        /// Static, so it holds the most recent async load started by any Level.
        /// </summary>
        public static AsyncOperation lastAsyncOperation = null;
        public AsyncOperation LoadASync()
        {
            ZeroStarNews();
            PlayerScript.EndGame(PlayerScript.GameEndReason.Restart);
            currentLevel = this;
            // Unlike LoadLevel, this sets currentLevel before the load starts and always loads
            // with no fade. Single mode replaces all loaded scenes.
            lastAsyncOperation = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Single);

            // Lets the scene activate as soon as loading finishes.
            lastAsyncOperation.allowSceneActivation = true;
            return lastAsyncOperation;
        }
    }
    #endregion
   
   
    #endregion
    #region LevelStaticList

    #region GameLevels (static list of Levels)
    /// <summary>
    /// Table order does not matter for lookup or numbering. The chain comes from each entry's
    /// unlockLevel and nextLevel names, each normally naming its neighbours, and it runs from
    /// FarmLand to EndGame.
    /// </summary>
    public static Level[] levels = new Level[]
    {
        new Level("FarmLand",string.Empty,"Golden Tales",new NonMedal(),new NonMedal(),new NonMedal()),//purely for tutorial, there are no medals
        
        new Level("StartScreen",string.Empty ,string.Empty,new NonMedal(),new NonMedal(),new NonMedal()),

        //1 PreChoice Storyline(Age of Monarchy)
        new Level("Golden Tales","FarmLand","Rabbit Trap",new TimeLimitation(75f),new TimeLimitation(65f),new TimeLimitation(55f)),
        new Level("Rabbit Trap","Golden Tales","Monarch",new TimeLimitation(110f),new TimeLimitation(80f),new TimeLimitation(65f)),
        new Level("Monarch","Rabbit Trap","Erin's Lair",new TimeLimitation(70f),new TimeLimitation(60f),new TimeLimitation(50f)),
        new Level("Erin's Lair","Monarch","Bunny Rain",new TimeLimitation(150f),new TimeLimitation(120f),new TimeLimitation(90f)),
        new Level("Bunny Rain","Erin's Lair","Sacrifice",new FarmLimitation(0),new TimeLimitation(35f),new TimeLimitation(25f)),
        new Level("Sacrifice","Bunny Rain","Hat Hill",new UnitLimitation(1,true,UnitType.CarrotPerson),new TimeLimitation(45f),new TimeLimitation(40f)),
        new Level("Hat Hill","Sacrifice","Best Defense",new TimeLimitation(50f),new TimeLimitation(40f),new TimeLimitation(25f)),
        new Level("Best Defense","Hat Hill","Willow Song",new FlawlessObjective(ObjectiveType.Windmill),new UnitLimitation(1,true,UnitType.Soldier),new TimeLimitation(75f)),
        new Level("Willow Song","Best Defense","Cross",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(45f),new TimeLimitation(30f)),
        new Level("Cross","Willow Song","Narine",new FlawlessObjective(ObjectiveType.Queen),new UnitLimitation(1,true,UnitType.CarrotPerson),new UnitLimitation(0,false,UnitType.Soldier)),
        new Level("Narine","Cross","Mother Cow",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(75f),new TimeLimitation(55f)),
        new Level("Mother Cow","Narine","Skyfell",new FlawlessObjective(ObjectiveType.Windmill),new TimeLimitation(100f),new TimeLimitation(80f)),
        new Level("Skyfell","Mother Cow","Mirror Mirror",new TimeLimitation(90f),new TimeLimitation(60f),new TimeLimitation(40f)),
        new Level("Mirror Mirror","Skyfell","Milka",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(30f),new TimeLimitation(20f)),
        new Level("Milka","Mirror Mirror","Windgate",new FlawlessObjective(ObjectiveType.Windmill),new UnitLimitation(0,false,UnitType.Soldier),new TimeLimitation(35f)),
        new Level("Windgate","Milka","Aper",new FlawlessObjective(ObjectiveType.Windmill),new TimeLimitation(45f),new TimeLimitation(35f)),
        new Level("Aper","Windgate","Loud Stones",new TimeLimitation(140f),new TimeLimitation(120f),new TimeLimitation(70f)),
        new Level("Loud Stones","Aper","Galand",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(45f),new TimeLimitation(30f)),
        new Level("Galand","Loud Stones","Brave Bay",new TimeLimitation(140f),new TimeLimitation(130f),new TimeLimitation(120f)),
        new Level("Brave Bay","Galand","Loot Land",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(50f),new TimeLimitation(35f)),
        new Level("Loot Land","Brave Bay","Sailor Sun",new TimeLimitation(75f),new TimeLimitation(60f),new TimeLimitation(45f)),
        new Level("Sailor Sun","Loot Land","Heroic Siege",new FlawlessObjective(ObjectiveType.Windmill),new UnitLimitation(3,true,UnitType.Soldier),new TimeLimitation(100f)),
        new Level("Heroic Siege","Sailor Sun","Big Boss",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(150f),new TimeLimitation(130f)),
        new Level("Big Boss","Heroic Siege","Bashadar's  Hall",new TimeLimitation(180f),new TimeLimitation(150f),new TimeLimitation(120f)),
        new Level("Bashadar's  Hall","Big Boss","Adamant",new TimeLimitation(60f),new TimeLimitation(40f),new TimeLimitation(20f)),
        new Level("Adamant","Bashadar's  Hall","Dark Breed",new FarmLimitation(2),new UnitLimitation(2,true,UnitType.Archer),new TimeLimitation(80f)),
        new Level("Dark Breed","Adamant","Gold Machine",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(15f),new TimeLimitation(10f)),
        new Level("Gold Machine","Dark Breed","Agustisne's Cave",new TimeLimitation(60f),new TimeLimitation(50f),new TimeLimitation(40f)),
        //2 PreChoice Storyline(Age of Messengers)
        new Level("Agustisne's Cave","Gold Machine","Red Valley",new TimeLimitation(60f),new TimeLimitation(40f),new TimeLimitation(25f)),
        new Level("Red Valley","Agustisne's Cave","Small Rift",new TimeLimitation(90f),new TimeLimitation(80f),new TimeLimitation(60f)),
        new Level("Small Rift","Red Valley","Petrified",new TimeLimitation(40f),new TimeLimitation(30f),new TimeLimitation(20f)),
        new Level("Petrified","Small Rift","Hollow",new TimeLimitation(40f),new TimeLimitation(35f),new TimeLimitation(25f)),
        new Level("Hollow","Petrified","Hammer Time",new TimeLimitation(120f),new TimeLimitation(90f),new TimeLimitation(50f)),
        new Level("Hammer Time","Hollow","Loopa",new TimeLimitation(50f),new TimeLimitation(40f),new TimeLimitation(30f)),
        new Level("Loopa","Hammer Time","Rogue Worm",new TimeLimitation(45f),new TimeLimitation(35f),new TimeLimitation(30f)),
        new Level("Rogue Worm","Loopa","Olin",new FlawlessObjective(ObjectiveType.Windmill),new UnitLimitation(2,true,UnitType.Archer),new TimeLimitation(60f)),
        new Level("Olin","Rogue Worm","Miners Belt",new UnitLimitation(2,true,UnitType.Archer),new UnitLimitation(0,false,UnitType.Archer),new TimeLimitation(70f)),
        new Level("Miners Belt","Olin","Timmo",new TimeLimitation(75f),new TimeLimitation(50f),new TimeLimitation(25f)),
        new Level("Timmo","Miners Belt","Bunny Bender",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(60f),new TimeLimitation(45f)),
        new Level("Bunny Bender","Timmo","Sea Cave",new TimeLimitation(60f),new TimeLimitation(45f),new TimeLimitation(30f)),
        new Level("Sea Cave","Bunny Bender","Dangamancer",new FlawlessObjective(ObjectiveType.Windmill),new TimeLimitation(270f),new TimeLimitation(240f)),
        new Level("Dangamancer","Sea Cave","Austri",new UnitLimitation(1,true,UnitType.CarrotPerson),new TimeLimitation(90f),new TimeLimitation(70f)),
        new Level("Austri","Dangamancer","Waterfall",new FlawlessObjective(ObjectiveType.Windmill),new UnitLimitation(2,true,UnitType.Soldier),new TimeLimitation(40f)),
        new Level("Waterfall","Austri","Amanita",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(120f),new TimeLimitation(90f)),
        new Level("Amanita","Waterfall","Nomnomtron",new TimeLimitation(85f),new TimeLimitation(75f),new TimeLimitation(65f)),
        new Level("Nomnomtron","Amanita","Crystal",new UnitLimitation(2,true,UnitType.CarrotPerson),new TimeLimitation(100f),new TimeLimitation(80f)),
        new Level("Crystal","Nomnomtron","Cowstone",new FlawlessObjective(ObjectiveType.Windmill),new UnitLimitation(2,true,UnitType.Soldier),new TimeLimitation(60f)),
        new Level("Cowstone","Crystal","Sacred Citrine",new TimeLimitation(120f),new TimeLimitation(105f),new TimeLimitation(85f)),
        new Level("Sacred Citrine","Cowstone","Double Rainbow",new FlawlessObjective(ObjectiveType.Queen),new UnitLimitation(5,true,UnitType.Archer),new UnitLimitation(4,true,UnitType.Archer)),
        new Level("Double Rainbow","Sacred Citrine","Astra",new FlawlessObjective(ObjectiveType.Windmill),new UnitLimitation(4,true,UnitType.Soldier),new TimeLimitation(80f)),
        new Level("Astra","Double Rainbow","Bjorklund",new TimeLimitation(60f),new TimeLimitation(50f),new TimeLimitation(40f)),
        new Level("Bjorklund","Astra","Nibis",new FlawlessObjective(ObjectiveType.Windmill),new TimeLimitation(60f),new TimeLimitation(45f)),
        new Level("Nibis","Bjorklund","Nebula",new TimeLimitation(80f),new TimeLimitation(65f),new TimeLimitation(45f)),
        new Level("Nebula","Nibis","Mana Spark",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(20f),new TimeLimitation(15f)),
        new Level("Mana Spark","Nebula","Frost Fire",new FlawlessObjective(ObjectiveType.Windmill),new TimeLimitation(55f),new TimeLimitation(35f)),
        new Level("Frost Fire","Mana Spark","Glauberion",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(80f),new TimeLimitation(60f)),
        new Level("Glauberion","Frost Fire","Chobo Garden",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(20f),new TimeLimitation(15f)),
        new Level("Chobo Garden","Glauberion","Aurora",new TimeLimitation(55f),new TimeLimitation(50f),new TimeLimitation(45f)),
        new Level("Aurora","Chobo Garden","Blue Giant",new TimeLimitation(85f),new TimeLimitation(70f),new TimeLimitation(40f)),
        new Level("Blue Giant","Aurora","Rime",new TimeLimitation(40f),new TimeLimitation(30f),new TimeLimitation(20f)),
        new Level("Rime","Blue Giant","Orion",new TimeLimitation(75f),new TimeLimitation(60f),new TimeLimitation(45f)),
        new Level("Orion","Rime","Tiny Kings",new UnitLimitation(2,true,UnitType.Archer),new TimeLimitation(120f),new TimeLimitation(95f)),
        new Level("Tiny Kings","Orion","Foxelope",new FlawlessObjective(ObjectiveType.Windmill),new UnitLimitation(3,true,UnitType.Soldier),new TimeLimitation(120f)),
        new Level("Foxelope","Tiny Kings","Aquarius",new TimeLimitation(35f),new TimeLimitation(25f),new TimeLimitation(20f)),
        new Level("Aquarius","Foxelope","Cosmic Ark",new TimeLimitation(80f),new TimeLimitation(60f),new TimeLimitation(35f)),
        new Level("Cosmic Ark","Aquarius","Wisheart",new FlawlessObjective(ObjectiveType.Windmill),new UnitLimitation(4,true,UnitType.Soldier),new TimeLimitation(140f)),
        new Level("Wisheart","Cosmic Ark","Solar",new FlawlessObjective(ObjectiveType.Queen),new FlawlessObjective(ObjectiveType.Windmill),new TimeLimitation(25f)),
        new Level("Solar","Wisheart","Nightfall",new TimeLimitation(45f),new TimeLimitation(35f),new TimeLimitation(25f)),
        new Level("Nightfall","Solar","Bjorn",new TimeLimitation(110f),new TimeLimitation(90f),new TimeLimitation(70f)),
        new Level("Bjorn","Nightfall","Okant",new UnitLimitation(0,false,UnitType.Soldier),new UnitLimitation(2,true,UnitType.CarrotPerson),new TimeLimitation(60f)),
        new Level("Okant","Bjorn","Ice Scream",new TimeLimitation(60f),new TimeLimitation(50f),new TimeLimitation(40f)),
        new Level("Ice Scream","Okant","Lua",new TimeLimitation(90f),new TimeLimitation(70f),new TimeLimitation(50f)),
        new Level("Lua","Ice Scream","Elf Land Park",new UnitLimitation(0,false,UnitType.Soldier),new TimeLimitation(100f),new TimeLimitation(80f)),
        new Level("Elf Land Park","Lua","Ragga",new TimeLimitation(180f),new TimeLimitation(140f),new TimeLimitation(80f)),
        new Level("Ragga","Elf Land Park","Bemba",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(65f),new TimeLimitation(50f)),
        new Level("Bemba","Ragga","Oxum",new TimeLimitation(120f),new TimeLimitation(95f),new TimeLimitation(70f)),
        new Level("Oxum","Bemba","Dayo",new TimeLimitation(70f),new TimeLimitation(55f),new TimeLimitation(35f)),
        new Level("Dayo","Oxum","Ekon",new UnitLimitation(1,true,UnitType.CarrotPerson),new TimeLimitation(80f),new TimeLimitation(70f)),
        new Level("Ekon","Dayo","Aiye",new FlawlessObjective(ObjectiveType.Windmill),new FarmLimitation(1),new FarmLimitation(0)),
        new Level("Aiye","Ekon","Kahina",new FlawlessObjective(ObjectiveType.Windmill),new UnitLimitation(1,true,UnitType.Soldier),new FarmLimitation(1)),
        new Level("Kahina","Aiye","Secret City",new TimeLimitation(70f),new TimeLimitation(60f),new TimeLimitation(50f)),
        new Level("Secret City","Kahina","Oju Wara",new TimeLimitation(125f),new TimeLimitation(110f),new TimeLimitation(90f)),
        new Level("Oju Wara","Secret City","Oberon",new TimeLimitation(145f),new TimeLimitation(130f),new TimeLimitation(110f)),
        new Level("Oberon","Oju Wara","Nega",new TimeLimitation(140f),new TimeLimitation(120f),new TimeLimitation(90f)),
        new Level("Nega","Oberon","Weeza",new TimeLimitation(60f),new TimeLimitation(50f),new TimeLimitation(40f)),
        new Level("Weeza","Nega","Skank",new FlawlessObjective(ObjectiveType.Queen),new TimeLimitation(85f),new TimeLimitation(70f)),
        new Level("Skank","Weeza","Ayan",new TimeLimitation(65f),new TimeLimitation(50f),new TimeLimitation(40f)),
        new Level("Ayan","Skank","Obo Loto",new FlawlessObjective(ObjectiveType.Windmill),new FarmLimitation(1),new FarmLimitation(0)),
        new Level("Obo Loto","Ayan","Hare",new TimeLimitation(120f),new TimeLimitation(95f),new TimeLimitation(70f)),
        new Level("Hare","Obo Loto","Bunyoro",new TimeLimitation(120f),new TimeLimitation(100f),new TimeLimitation(80f)),
        new Level("Bunyoro","Hare","Stoner Kingdom",new TimeLimitation(80f),new TimeLimitation(70f),new TimeLimitation(60f)),
        new Level("Stoner Kingdom","Bunyoro","Mangata",new UnitLimitation(6,true,UnitType.Archer),new UnitLimitation(5,true,UnitType.Archer),new UnitLimitation(4,true,UnitType.Archer)),
        new Level("Mangata","Stoner Kingdom","Oyane",new FlawlessObjective(ObjectiveType.Windmill),new TimeLimitation(60f),new TimeLimitation(45f)),
        new Level("Oyane","Mangata","Purple Haze",new UnitLimitation(2,true,UnitType.Soldier),new TimeLimitation(35f),new TimeLimitation(30f)),
        new Level("Purple Haze","Oyane","Blue Dream",new TimeLimitation(180f),new TimeLimitation(150f),new TimeLimitation(120f)),
        new Level("Blue Dream","Purple Haze","Colomy",new TimeLimitation(100f),new TimeLimitation(80f),new TimeLimitation(60f)),
        new Level("Colomy","Blue Dream","Meraki",new TimeLimitation(75f),new TimeLimitation(60f),new TimeLimitation(45f)),
        new Level("Meraki","Colomy","Shaman",new UnitLimitation(0,false,UnitType.Soldier),new TimeLimitation(60f),new TimeLimitation(50f)),
        new Level("Shaman","Meraki","EndGame",new TimeLimitation(145f),new TimeLimitation(125f),new TimeLimitation(105f)),

        new Level("EndGame",string.Empty,string.Empty,new NonMedal(),new NonMedal(),new NonMedal()),

    };
    #endregion
    /// <summary>
    /// Units a UnitLimitation can count. NumberOfUnitsOfType maps each value to a counter on the
    /// matching unit class.
    /// </summary>
    public enum UnitType
    {
        Soldier, Archer, CarrotPerson
    };

    /// <summary>
    /// Sentinel Level held in _currentLevel until a real level is assigned or resolved.
    /// currentLevel compares against this exact instance, and Unlocked compares against its name.
    /// </summary>
    public static readonly Level defaultLevel = new Level("DefaultLevel", string.Empty, "1 FarmLand", new TimeLimitation(5), new TimeLimitation(200), new TimeLimitation(9999f));
    /// <summary>
    /// Backing field for currentLevel. Starting at defaultLevel is what triggers the first
    /// scene-based lookup.
    /// </summary>
    public static Level _currentLevel = defaultLevel;
    /// <summary>
    /// Display numbering in IntializeDisplayNames starts from this name and walks nextLevel links.
    /// </summary>
    public const string firstLevel = "FarmLand";
    /// <summary>
    /// Like the medals in Duck game for example, to signify that you have made a change
    /// typically red begins as the default color though
    /// </summary>
    public static bool tripleStarNew = false;
    /// <summary>
    /// Like the medals in Duck game for example, to signify that you have made a change
    /// typically the color begins as the default color though
    /// </summary>
    public static bool star1New = false;
    /// <summary>
    /// Like the medals in Duck game for example, to signify that you have made a change
    /// typically the color begins as the default color though
    /// </summary>
    public static bool star2New = false;
    /// <summary>
    /// Like the medals in Duck game for example, to signify that you have made a change
    /// typically the color begins as the default color though
    /// </summary>
    public static bool star3New = false;
    #endregion
}
