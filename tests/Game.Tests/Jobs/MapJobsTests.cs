using System;
using System.Linq;
using System.Reflection;
using Game.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Jobs
{
    // The world map (J2), the quest book (J3) and the pre-game screen (J4), driven through the host's scenes
    // (host/Scenes/Map.cs: "Map" and "QuestBook"; the levels of host/Scenes/Level.cs).
    public class MapJobsTests
    {
        // Statics these jobs rest on, as a fresh program has them (Engine.Reset sends no OnDestroy).
        internal static string Start(string scene, string prefs = null)
        {
            LevelManager._currentLevel = LevelManager.defaultLevel;
            LevelWindow.level = null;
            MapVillage.instances = null;
            MapPerson.moveAwayFromLevelAtStart = string.Empty;
            LevelSelectionBook.levelToLoad = LevelSelectionBook.loadWorldAfterLevel = string.Empty;
            PreGameScreen.onRelease = null;
            PauseScript._Pause = false;
            return GameRun.Start(scene, prefs);
        }

        static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }

        static MapPerson Person { get { return MapPerson.instance; } }

        static Vector2 PersonAt { get { return Person.transform.position; } }

        static Vector2 VillageAt(string level) { return MapVillage.MapVillageOfLevel(level).transform.position; }

        // J2: D toward a locked village does nothing; the cheat marks every level won and reloads the map; D walks
        // to the next village, whose goals the window shows; Return plays it, and it is saved as the last played.
        [Fact]
        public void WorldMapWalksAndPlaysTheChosenLevel()
        {
            Start("Map");
            GameRun.Script("0.2 key D\n1 type cheatcheat");
            Assert.Equal(VillageAt("FarmLand"), PersonAt);
            GameRun.Script("0.5 key D\n1.5 dump");
            Assert.True(LevelManager.levels.All(l => l.alreadyWon));
            Assert.Equal(VillageAt("Golden Tales"), PersonAt);
            Assert.Equal("Golden Tales", LevelWindow.level.levelName);
            Assert.Equal("2- Golden Tales", LevelWindow.instance.levelName.text);
            Assert.Equal("Win in 1:15", LevelWindow.instance.firstVisualizer.text.text);
            GameRun.Script("0.1 key Return\n1.5 dump");
            Assert.Equal("Golden Tales", ActiveScene);
            Assert.Equal("Golden Tales", GameSave.GetLastPlayedLevel());
        }

        [Fact]
        public void EscapeOnTheMapGoesToTheStartScreen()
        {
            Start("Map");
            GameRun.Script("0.2 key Escape\n1.5 dump");
            Assert.Equal("StartScreen", ActiveScene);
        }

        // A village is open once the level before it is won; a click on a locked one is ignored, a click on an open
        // one further on walks there link by link.
        [Fact]
        public void VillagesUnlockAlongTheWonLevelsAndClicksWalkTheLinks()
        {
            string prefs = Start("Map");
            GameSave.MarkLevelAsWon("FarmLand");
            GameSave.MarkLevelAsWon("Golden Tales");
            Start("Map", prefs);
            MapVillage monarch = MapVillage.MapVillageOfLevel("Monarch");
            Assert.True(MapVillage.MapVillageOfLevel("Rabbit Trap").unlocked);
            Assert.False(monarch.unlocked);
            Assert.False(monarch.unlockRoads.activeSelf);
            GameRun.Script("0.1 click 12 0\n0.8 dump");
            Assert.Equal(VillageAt("FarmLand"), PersonAt);
            GameRun.Script("0.1 click 8 0\n1.5 dump");
            Assert.Equal(VillageAt("Rabbit Trap"), PersonAt);
            Assert.Equal("Rabbit Trap", LevelWindow.level.levelName);
        }

        // The window shows each goal's text and, per goal, the medal if it was earned or the empty medal if not.
        [Fact]
        public void LevelWindowShowsWhichMedalsAreEarned()
        {
            string prefs = Start("Map");
            GameSave.MarkLevelAsWon("FarmLand");
            GameSave.MarkStar("Golden Tales", 1);
            GameSave.MarkStar("Golden Tales", 3);
            GameSave.MarkLastPlayedLevel("Golden Tales");
            PlayerPrefs.Save();
            Start("Map", prefs);
            GameRun.Script("0.2 dump");
            LevelWindow window = LevelWindow.instance;
            LevelManager.Level level = LevelManager.GetLevel("Golden Tales");
            Assert.Same(level, LevelWindow.level);
            Assert.Equal(level.secondStar.Explenation(), window.secondVisualizer.text.text);
            Assert.Same(Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetTimeMedalSprite(), window.firstVisualizer.starVisualiser.sprite);
            Assert.Same(LevelWindow.emptySprite, window.secondVisualizer.starVisualiser.sprite);
            Assert.Same(Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetTimeMedalSprite(), window.thirdVisualizer.starVisualiser.sprite);
            Assert.True(window.medalsParent.activeSelf);
            Assert.False(window.noMedalsParent.activeSelf);
        }

        // Leaving the map saves the village reached; the next start (a restart of the program) begins there.
        [Fact]
        public void LastVillageReachedIsSavedAndTheMapStartsThere()
        {
            string prefs = Start("Map");
            foreach (LevelManager.Level level in LevelManager.levels)
                GameSave.MarkLevelAsWon(level.levelName);
            GameSave.MarkLastPlayedLevel("Rabbit Trap");
            Start("Map", prefs);
            Assert.Equal(VillageAt("Rabbit Trap"), PersonAt);
            GameRun.Script("0.1 key D\n1 key Escape\n2.5 dump");
            Assert.Equal("StartScreen", ActiveScene);
            UnityEngine.Engine.Shutdown();
            Start("Map", prefs);
            Assert.Equal("Monarch", GameSave.GetLastPlayedLevel());
            Assert.Equal(VillageAt("Monarch"), PersonAt);
        }

        // J3: from the map into the book; a locked world doesn't open, Down can't pick a locked level, a locked row
        // can't be clicked, the wheel scrolls the list; Play loads the unlocked level selected.
        [Fact]
        public void QuestBookPicksOnlyUnlockedLevels()
        {
            Start("Map");
            GameRun.Script("0.2 click -6.5 -3.3\n0.5 dump");
            Assert.Equal("QuestBook", ActiveScene);
            LevelSelectionBook book = LevelSelectionBook.instance;
            GameRun.Script("0.1 click -3 -4\n1 click -11 7\n1.5 dump");
            Assert.True(book.show);
            Assert.Equal("MainPage", book.currentPage.pageID);
            GameRun.Script("0.1 click -4.8 1\n0.5 dump");
            Assert.Equal("MainPage", book.currentPage.pageID);
            GameRun.Script("0.1 click -8 1\n1 key S\n1.2 click -6 -0.5\n1.5 dump");
            Assert.Equal("HumanWorld", book.currentPage.pageID);
            Assert.Equal("FarmLand", LevelWindow.level.levelName);
            // The wheel scrolls the list (up to its last row).
            Transform list = book.currentPage.GetComponentInChildren<LevelSelectionLevelSelector>().lvlList;
            float listY = list.localPosition.y;
            GameRun.Script("0.1 wheel 10\n0.6 dump");
            Assert.Equal(listY + 1, list.localPosition.y, 2);
            GameRun.Script("0.1 click 4 -2\n1.5 dump");
            Assert.Equal("FarmLand", ActiveScene);
        }

        // The book opens on the page of the last played level; keys move the selection over its unlocked levels
        // only (a locked one, also the one wrapped to from the top, leaves it as it is); the window follows.
        [Fact]
        public void QuestBookSelectorMovesOverUnlockedLevels()
        {
            string prefs = Start("QuestBook");
            GameSave.MarkLevelAsWon("FarmLand");
            GameSave.MarkLevelAsWon("Golden Tales");
            GameSave.MarkLastPlayedLevel("Golden Tales");
            PlayerPrefs.Save();
            Start("QuestBook", prefs);
            LevelSelectionBook book = LevelSelectionBook.instance;
            Assert.Equal("HumanWorld", book.currentPage.pageID);
            GameRun.Script("0.1 click -3 -4\n1 dump");
            Assert.Equal("FarmLand", LevelWindow.level.levelName);
            GameRun.Script("0.1 key S\n0.3 key DownArrow\n0.5 key S\n0.7 dump");
            Assert.Equal("Rabbit Trap", LevelWindow.level.levelName);
            Assert.Equal("Win in 1:50", book.currentPage.GetComponentInChildren<LevelWindow>().firstVisualizer.text.text);
            GameRun.Script("0.1 key W\n0.3 key UpArrow\n0.5 key W\n0.7 key S\n0.9 dump");
            Assert.Equal("Golden Tales", LevelWindow.level.levelName);
            GameRun.Script("0.1 click 4 -2\n1.5 dump");
            Assert.Equal("Golden Tales", ActiveScene);
        }

        // J4: the level is frozen until Return; the release listeners run once, a second Return does nothing more.
        [Fact]
        public void PreGameScreenHoldsTheLevelUntilReturn()
        {
            Start("FarmLand");
            int released = 0;
            PreGameScreen.AddOnRelease(() => released++);
            GameRun.Script("0.5 dump");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0f, Time.time);
            Assert.True(PreGameScreen.instance);
            GameRun.Script("0.1 key Space\n0.2 key Return\n0.4 key Return\n1 dump");
            Assert.Equal(1, released);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Time.time > 0.5f);
            Assert.False(PreGameScreen.instance);
        }

        // The screen's button (RelaseGame) releases too; listeners added are one-shot, so a restarted level's
        // screen does not call them again.
        [Fact]
        public void PreGameReleaseListenersFireOnce()
        {
            Start("FarmLand");
            int released = 0;
            PreGameScreen.AddOnRelease(() => released++);
            GameRun.Script("0.2 press StartButton\n0.5 dump");
            Assert.Equal(1, released);
            Assert.Equal(1f, Time.timeScale);
            LevelManager.GetLevel("FarmLand").LoadLevel(false);
            GameRun.Script("0.5 dump");
            Assert.Equal(0f, Time.timeScale);
            GameRun.Script("0.1 key Return\n0.3 dump");
            Assert.Equal(1, released);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
