/*
 * Runs a single level. One PlayerScript instance keeps the clock, gold and level settings in
 * static fields, sets the level up in Awake and Start, and ends it through EndGame. Per-frame
 * checks call EndScreenGameOver: the timer in Update and the bunny population in FixedUpdate.
 * EndScreenGameOver runs EndGame once and then shows the end screen. EndGame writes the result
 * into EndGameInformation and fires onLevelEnd. Scene changes from PlayNextLevel and the map
 * methods call EndGame first, so a running level left this way is recorded as won. Other code
 * hooks in through the static start and end events and reads gameTime, currentGold and the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Game;
using Game.Audio;
using Game.UI;
using System;
using Game.Difficulty;
using UnityEngine.EventSystems;

public class PlayerScript : MonoBehaviour, TimerObject
{ 

    public float intialGold;
    public const float dayLength = 5f;
    public static float monthLength=150f;
    public float ForDebuggingMoneyAdd;

    public static float currentGold;
    /// <summary>
    /// Seconds of fixed time since Awake set gameStart; every read also refreshes lastGameTime.
    /// </summary>
    public static float gameTime
    {
        get
        {
            lastGameTime = Time.fixedTime - gameStart;
            return lastGameTime;
        }
    }
    public static float lastGameTime = 0f;

    /// <summary>
    /// Counts days of dayLength seconds, e.g. 12.5 s of game time gives day 2.5.
    /// </summary>
    public static float currentDay { get { return gameTime / dayLength; } }

    public static bool inGame=false;
    public static float gameStart;

    public bool noLosing;

    public static PlayerScript instance;
    public static BooleanEvent onBunnyChange = new BooleanEvent();
    public PlayerScript.LevelStuff levelStuff;


    public bool skipPreGameScreen;
    public static UnityEvent onLevelStart;
    public static UnityEvent onLevelEnd;

    /// <summary>
    /// Message for the last ending; only some end reasons overwrite it.
    /// </summary>
    public static string reasonOfEnd = string.Empty;

    /// <summary>
    /// Removing before adding keeps one registration per action even if a caller subscribes again.
    /// The event is created on first use.
    /// </summary>
    public static void AddOnLevelStart(UnityAction action)
    {
        if (onLevelStart==null)
        {
            onLevelStart = new UnityEvent();
        }
        onLevelStart.RemoveListener(action);
        onLevelStart.AddListener(action);
    }

    public static void AddOnLevelEnd(UnityAction action)
    {
        if (onLevelEnd == null)
        {
            onLevelEnd = new UnityEvent();
        }
        onLevelEnd.RemoveListener(action);
        onLevelEnd.AddListener(action);
    }
    /// <summary>
    /// Creates the event when missing, so a remove before any add does nothing instead of failing.
    /// </summary>
    public static void RemoveOnLevelStart(UnityAction action)
    {
        if (onLevelStart == null)
        {
            onLevelStart = new UnityEvent();
        }
        onLevelStart.RemoveListener(action);
    }

    public static void RemoveOnLevelEnd(UnityAction action)
    {
        if (onLevelEnd == null)
        {
            onLevelEnd = new UnityEvent();
        }
        onLevelEnd.RemoveListener(action);
    }

    [Serializable]
    public class LevelStuff
    {
        public enum ClockPictureType { Non, Queen, Cow}
        public ClockPictureType pictureType;

        /// <summary>
        /// Start sets up the UI timer only for values above 0. At -1, NormalizedTime stays
        /// negative, so Update never ends the level by time.
        /// </summary>
        [Header("If less than 0 than no timer is added")]
        public float timeToLose=-1;
        public bool timerMeansLosing = true;
        public float soundtrackStartTime;
        public string levelDescription="The bunnies are swarming! You probably know what to do";
        public string levelObjective=string.Empty;
        public int bunniesToMarkOnMap;
        public List<Advice> advice;

        public bool goToWorldSelectionOnEnd;
        public bool customEnding;

        public Sprite clockSprite
        {
            // Non, or any value without a case, gives no sprite.
            get
            {
                switch (pictureType)
                {
                    case ClockPictureType.Queen:
                        return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetQueenClockSprite();
                    case ClockPictureType.Cow:
                        return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCowClockSprite();
                }
                return null;
            }
        }
        [Serializable]
        public class Advice
        {
            public GameEndReason causeOfLose;
            public List<string> possibleAdvice;
        }

    }

    public static int monthsPast;

    public static string objectiveDescription;
    /// <summary>
    /// Reads through the current instance, so it needs a live PlayerScript.
    /// </summary>
    public static float timerNormTime { get { return instance.NormalizedTime(); } }

    void Awake()
    {

        // Runs for every PlayerScript, including duplicates. Only the first becomes instance;
        // later ones destroy their GameObject and stop here.
        AudioManager.Intialize();
        if (instance != null)
        {
            Destroy(gameObject); return;
        }
        else
        {
            BackgroundMusic.startTime = levelStuff.soundtrackStartTime;
            winOnBunniesKilledAllowed = false;
            // Seeds Unity's random generator from the current millisecond, so the seed is one of
            // 1000 values.
            UnityEngine.Random.InitState(DateTime.Now.Millisecond);
            BunnyManager.Intialise();
            MultipleFlagSelection.Intialize();
            instance = this;
            currentGold = intialGold;
            onBunnyChange=new BooleanEvent();
            EndGameInformation.gameEndDifficulty = GameDifficulty.gameDifficulty;
            gameStart = Time.fixedTime;
            BadgePerson.pointOfInterest = float.NaN;
            // When no level was chosen, the level is looked up by the name of the first loaded
            // scene. If that also fails, a Level is built with that name and NonMedal in all three
            // medal slots.
            if (LevelManager.currentLevel==LevelManager.defaultLevel)
            {
                var name=SceneManager.GetSceneAt(0).name;
                LevelManager.currentLevel = LevelManager.GetLevel(name);
                if (LevelManager.currentLevel == LevelManager.defaultLevel)
                {
                    LevelManager.currentLevel = new LevelManager.Level(name,string.Empty,name,new LevelManager.NonMedal(), new LevelManager.NonMedal(), new LevelManager.NonMedal());
                }
            }
        }
    }

    // Use this for initialization
    void Start () {
        StatisticsManager.Intialise();
        BunnyManager.AddOnBunnyPopulationChange(OnBunnyPopulationChange);
        // inGame comes from gameScene, so a non-game scene never passes EndGame's guard.
        inGame = gameScene;
        GameSave.MarkLastPlayedLevel(LevelManager.currentLevel.levelName);
        BunnyManager.ResetBunnyKilledCounter();

        if (levelStuff.timeToLose > 0)
        {
            UITimer.SetupTimer(this);
        }
        if (onLevelStart!=null)
        {
            onLevelStart.Invoke();
        }

        if (skipPreGameScreen)
        {
            // Releases the pre-game screen after two end-of-frame waits rather than during Start.
            StartCoroutine(ReleaseNextFrame());
        }
        // Cleared again here. Only OnBunnyPopulationChange sets it, so the population checks
        // cannot end the level until BunnyManager reports a first change.
        winOnBunniesKilledAllowed = false;
        StartCoroutine(LateStart());
    }

    IEnumerator ReleaseNextFrame()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        PreGameScreen.SilentRelease();
    }

    /// <summary>
    /// After two end-of-frame waits, a noob multiplayer player gets a fixed objective. Any
    /// non-empty objective is then put on a description prefab with a TextAlphaOverTime set to
    /// timeBeforeDestroy 4 and destroyOnDone.
    /// </summary>
    private IEnumerator LateStart()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (MultiplayerManager.isActive)
        {
            if (GameSave.MultiplayerPlayerIsNoob())
            {
                levelStuff.levelObjective = "The enemy appears in the background!";
            }
        }
        if (levelStuff.levelObjective!=string.Empty)
        {
            var text=Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetLevelDescriptionPrefab().GetComponentInChildren<Text>();
            text.text = levelStuff.levelObjective;
            var alpha= text.gameObject.AddComponent<TextAlphaOverTime>();
            alpha.timeBeforeDestroy = 4;
            alpha.destroyOnDone = true;
        }
    }

    /// <summary>
    /// Fraction of the time limit used, e.g. 60 s of a 200 s limit gives 0.3; negative while
    /// timeToLose is -1.
    /// </summary>
    public float NormalizedTime()
    {
        return gameTime/levelStuff.timeToLose;
    }

    public Sprite ClockPicture()
    {
       return levelStuff.clockSprite;
    }

    /// <summary>
    /// Unity's object-to-bool conversion makes this false once the component is destroyed.
    /// </summary>
    public bool Alive()
    {
        return this;
    }

    // Update is called once per frame
    void Update () {
        //lost due to time
	    if (NormalizedTime() >= 0.995f)
        {
            // Fires slightly before the full limit, e.g. at 199 s of 200. With timerMeansLosing
            // off, running out the clock counts as KilledAllBunnies, which EndGame treats as a
            // win. Calls in later frames return early because EndGame has cleared inGame.
            PlayerScript.EndScreenGameOver(levelStuff.timerMeansLosing ? GameEndReason.CowTimeOut: GameEndReason.KilledAllBunnies);
        }
    }

    void FixedUpdate()
    {
        // Whole months elapsed, e.g. 310 s / 150 gives 2.
        monthsPast= (int)(gameTime / monthLength);
        CheckBunnyPopulationChange();
    }

    void OnDestroy()
    {
        inGame = false;
        if (inGame)
        {
                StatisticsManager.OnLevelRestart();
        }
    }

    /// <summary>
    /// Returns false with no side effects when no game is running, no instance exists, or the
    /// application is quitting. Otherwise it clears inGame first, so only the first ending of a
    /// level takes effect, and then picks the result and message by reason.
    /// </summary>
    public static bool EndGame(GameEndReason endReason)
    {
        if (!inGame || !instance || BunnyManager.applicationQuitting){
            return false;
        }
        inGame = false;
        EndGameInformation.won = false;
        // Reasons without a branch, such as ObjectiveBunnyKilled, Restart and NoReason, count as
        // losses. QueenArrived and ObjectiveBunnyReached win but leave reasonOfEnd as it was.
        if (endReason == GameEndReason.TooManyBunnies)
        {
            reasonOfEnd = "Woah, what happened here? You realize you had to kill the bunnies, right? You're dismissed. Maybe being a farmer suits you better.";
        }
        else if (endReason == GameEndReason.KilledAllBunnies)
        {
            EndGameInformation.won = true;
            reasonOfEnd = "You Won, killed dem bunnies";
        }
        else if (endReason == GameEndReason.WindmillEaten)
        {
            reasonOfEnd = "You let the windmill be destroyed! How are we gonna make the party cake now?! :'(";
        }
        else if (endReason == GameEndReason.CowTimeOut)
        {
            reasonOfEnd = "So our general can't even feed a baby cow because of some bunnies? We shall think twice before calling you to escort our princess.";
        }
        else if (endReason == GameEndReason.QueenEaten)
        {
            reasonOfEnd = "The princess can't simply be dead because of bunnies. I hope this is some kind of joke. If it's not, pray for your own death to come before we meet again.";
        }
        else if (endReason == GameEndReason.QueenArrived)
        {
            EndGameInformation.won = true;
        }
        else if (endReason == GameEndReason.NomNomTooHungry)
        {
            reasonOfEnd = "HUNGRY NomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNomNom :'(";
        }
        else if (endReason == GameEndReason.GiantFountainDestroyed)
        {
            reasonOfEnd = "NOOOOOOOOOOOO...... I never got to ride the park slide ;'( why would you let the icecream do this.";
        }
        else if (endReason == GameEndReason.ObjectiveBunnyReached)
        {
            EndGameInformation.won = true;
        }
        else if (endReason == GameEndReason.Surrender)
        {
            reasonOfEnd = "u noob cake, don't give up so easy :(";
        }
        else if (endReason == GameEndReason.CowArrived)
        {
            EndGameInformation.won = true;
            reasonOfEnd = "Yaaay the baby cow made it! Ahhhh isn't life amazing?";
        }
        EndGameInformation.endReason= endReason;
        EndGameInformation.gameEndTime = gameTime;
        // Only wins save level stats. onLevelEnd fires after EndGameInformation is filled in, so
        // listeners can read the outcome.
        if (EndGameInformation.won)
        {
            LevelManager.currentLevel.SaveLevelStats();
        }
        if (onLevelEnd != null)
        {
            onLevelEnd.Invoke();
        }
        return true;

    }

    /// <summary>
    /// noLosing blocks every ending here, wins included, because it is checked before EndGame runs.
    /// A won level with customEnding skips BadgePerson's end screen.
    /// </summary>
    public static bool EndScreenGameOver(GameEndReason endReason)
    {
        if (!inGame || !instance || instance.noLosing)
        {
            return false;
        }
        if (EndGame(endReason))
        {
            if (Application.isPlaying)
            {
                if (!EndGameInformation.won || !instance.levelStuff.customEnding)
                    BadgePerson.PopEndScreen();
            }
            return true;
        }
        return false;
    }

    public void RequestEndScreen()
    {
        // Skips the call when a BadgePerson instance already exists, so repeated requests do not
        // pop a second screen.
        if (Application.isPlaying&& !BadgePerson.instance)
        {
            BadgePerson.PopEndScreen();
        }
    }

    private static bool winOnBunniesKilledAllowed = false;

    /// <summary>
    /// Called every FixedUpdate. For example, with maxNumberOfBunnies at 250, a count of 250 loses,
    /// and a count of 0 wins when winOnBunniesKilled is set. The too-many check comes first.
    /// </summary>
    public static void CheckBunnyPopulationChange() { 
        if (instance&&inGame&&winOnBunniesKilledAllowed)
        {
            var bunnyCount = BunnyManager.numberOfBunniesOfAllTypes;
            if (bunnyCount >= instance.maxNumberOfBunnies)
            {
                EndScreenGameOver(GameEndReason.TooManyBunnies);
            }
            else if (bunnyCount <= 0 && instance.winOnBunniesKilled)
            {
                EndScreenGameOver(GameEndReason.KilledAllBunnies);
            }
        }
    }
    public static void OnBunnyPopulationChange()
    {
        winOnBunniesKilledAllowed = true;
    }

    public static void GetGold(float amount)
    {
        currentGold += amount;
    }

    public void PlayNextLevel()
    {
        // If the level is still running, EndGame with KilledAllBunnies marks it won and saves its
        // stats before the transition starts.
        EndGame(GameEndReason.KilledAllBunnies);
        CircleTransitionScript.LoadLevel(() => {
            var destinationName = LevelManager.currentLevel.nextLevel;
           LevelManager.GetLevel(destinationName).LoadLevel(false);

        }, true);
    }

    public void LoadMap()
    {
        // Same ending as PlayNextLevel, but the transition loads the map scene.
        EndGame(GameEndReason.KilledAllBunnies);
        CircleTransitionScript.LoadLevel(() => {
            LevelLoader.LoadLevel(LevelLoader.LevelName.Map);

        }, true);
    }
    public void LoadMapAndMoveAwayFromLevel()
    {
        MapPerson.moveAwayFromLevelAtStart = LevelManager.currentLevel.levelName;
        EndGame(GameEndReason.KilledAllBunnies);
        CircleTransitionScript.LoadLevel(() => {
            LevelLoader.LoadLevel(LevelLoader.LevelName.Map);

        }, true);
    }

    public void KillAllBunnies()
    {
        BunnyManager.KillAllOfAllTypes();
    }

    public void KillOnlyNormalBunnies()
    {
        BunnyManager.KillAll();
    }

    public void MeltAllGiants()
    {
        GiantHealth.MeltAllGiants();
    }

    /// <summary>
    /// All fields are static, so the outcome belongs to the type and is shared by every reader, not
    /// held in any instance.
    /// </summary>
    public struct EndGameInformation
    {
        public static bool won;
        public static DifficultyLevel gameEndDifficulty;
        public static GameEndReason endReason;
        public static float gameEndTime;
    }
    //when player doesn't kill things but still wants to lose
    public enum GameEndReason { TooManyBunnies, KilledAllBunnies, QueenEaten, QueenArrived, WindmillEaten, NomNomTooHungry, CowTimeOut, ObjectiveBunnyReached, ObjectiveBunnyKilled, GiantFountainDestroyed, Restart, Surrender,CowArrived,NoReason }

    /// <summary>
    /// Count at which CheckBunnyPopulationChange ends the level with TooManyBunnies.
    /// </summary>
    public int maxNumberOfBunnies = 250;
    public bool winOnBunniesKilled = true;

    /// <summary>
    /// Copied into inGame in Start.
    /// </summary>
    public bool gameScene = true;

    /// <summary>
    /// Non-generic subclass of UnityEvent&lt;bool&gt;, the form Unity needs to serialize such an
    /// event.
    /// </summary>
    public class BooleanEvent : UnityEvent<bool>
    {

    }
}
