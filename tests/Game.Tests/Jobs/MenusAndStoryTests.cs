using System.Linq;
using Game.AI;
using Game.Audio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Jobs.LevelScriptingTests;

namespace Game.Tests.Jobs
{
    // The menus' smaller pieces (J1-J3: the splash, the start screen's version, event system and link, the map's help
    // and back buttons, the quest book's unlock, locked entry and settings) and the tutorial and story scenes (J20:
    // host/Scenes/Story.cs), driven from the host's start (MapJobsTests.Start: statics as a fresh program has them).
    public class MenusAndStoryTests
    {
        static bool Playing(string clip)
        {
            return UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip && s.clip.name == clip);
        }

        static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }

        // J1: the turtle walks in, the cover fades and the redirect loads the start screen, where the cover goes; the
        // start screen shows the version and has its event system; the credits' link opens the address with its click.
        [Fact]
        public void SplashLeadsToTheStartScreenWithItsVersionEventSystemAndLink()
        {
            MapJobsTests.Start("Demo Splash");
            GameRun.Script("1 quit");
            Assert.True(Find("Turtle").transform.localPosition.x > -300);
            GameRun.Script("1.8 quit");
            Assert.True(UnityEngine.Object.FindObjectOfType<FadingCanvas>().enabled);
            GameRun.Script("1.2 quit");
            Assert.Equal("StartScreen", ActiveScene);
            Assert.Null(GameObject.Find("CoverRoot"));
            Assert.Equal("1.7.2a", Find("VersionNumber").GetComponent<Text>().text);
            Assert.Equal("EventSystem(Clone)", EventSystem.current.name);
            string printed = GameRun.Script("0.2 click -3 -4\n0.5 press WebsiteButton\n0.6 quit");
            Assert.Contains("Application.OpenURL: https://example.com/bunny-castle", printed);
            Assert.True(Playing("LinkClick"));
        }

        // J2: the help sign's tooltip shows only while hovered; the animated back button loads the start screen.
        [Fact]
        public void MapHelpShowsWhileHoveredAndBackLoadsTheStartScreen()
        {
            MapJobsTests.Start("Map");
            GameRun.Script("0.3 click 6.5 3.3\n0.5 quit");
            Assert.True(Find("HelpTooltip").activeSelf);
            GameRun.Script("0.1 click 3 2\n0.3 quit");
            Assert.Null(GameObject.Find("HelpTooltip"));
            GameRun.Script("0.1 click -6.5 3.3\n1.5 quit");
            Assert.Equal("StartScreen", ActiveScene);
        }

        // J3: after the first world's last level is won, Next and the map's quest book button open the book with the
        // next world's lock replaced by the unlock (key turning, its sound, the chain growing and fading); the world to
        // come refuses with "LOCKED!"; once the book is closed its settings button opens the settings.
        [Fact]
        public void WorldsLastWinUnlocksTheNextWorldInTheBook()
        {
            MapJobsTests.Start("Windgate");
            GameRun.Script("1 key Return\n4 type winwinwin\n7 press EndNextButton\n9 click 5.48 0.68\n10.3 quit");
            Assert.Equal("QuestBook", ActiveScene);
            LevelSelectionWorldButton cave = Find("CaveWorldButton").GetComponent<LevelSelectionWorldButton>();
            WorldUnlockAnimation unlock = WorldUnlockAnimation.instance;
            Assert.False(cave.worldLock.activeSelf);
            Assert.Equal(new Vector3(-4.8f, 1, -18), unlock.transform.position);
            Assert.True(unlock.unlockLock.isPlaying);
            Assert.True(Playing("worldUnlock"));
            GameRun.Script("0.7 click 0 -2\n1.5 quit");
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<PopupText>(), p => p.textMesh.text == "LOCKED!");
            Assert.True(Playing("nomoney"));
            GameRun.Script("0.5 click -11 7\n1.5 click 0 -4\n2 quit");
            SpriteRenderer chain = unlock.chainLock.GetComponent<SpriteRenderer>();
            Assert.True(chain.transform.localScale.x > 1.5f);
            Assert.False(chain.enabled);
            Assert.True(Find("SettingsPanel").activeSelf);
        }

        // J20: each purchase moves the tutorial on: the arrows stand over the button each step waits for (the welcome's
        // OK, the bridge's button, the soldier's upgrade button) and go when it is used; hiring shows the multi-select
        // ghost drawing its box, which goes once the soldier's flag is picked up.
        [Fact]
        public void PurchaseTutorialMovesOnWithEachPurchase()
        {
            MapJobsTests.Start("Demo Purchase Tutorial");
            GameRun.Script("0.3 key Return\n0.5 quit");
            Assert.Equal((Vector2)Find("OkButton").transform.position, (Vector2)Find("Arrows(Clone)").transform.position);
            GameRun.Script("0.1 click 4 -0.42\n0.3 click -10 -1.92\n0.5 quit");
            Assert.Null(GameObject.Find("Arrows(Clone)"));
            Assert.Equal("Now hire a soldier at the castle.", StoryTeller.text.text);
            GameRun.Script("0.1 click -1.5 -2.92\n0.4 quit");
            Assert.Equal("Buy the bridge.", StoryTeller.text.text);
            Assert.Equal(12f, Find("Arrows(Clone)").transform.position.x);
            Vector3 ghost = Find("GhostCursor").transform.position;
            GameRun.Script("0.1 click 12 -1.42\n0.3 quit");
            Assert.NotEqual(ghost, Find("GhostCursor").transform.position);
            Assert.True(Find("Deck").activeSelf);
            Assert.Equal("Upgrade your soldier with the button by his flag.", StoryTeller.text.text);
            Assert.Equal("UpgradeButton", Find("Arrows(Clone)").transform.parent.name);
            GameRun.Script("0.1 click 6.9 -3.82\n0.3 drag 6 -4.4 8 -4.4\n0.6 quit");
            Assert.Null(GameObject.Find("Arrows(Clone)"));
            Assert.Null(GameObject.Find("MultiSelectStep"));
        }

        // J20: the order near the wizard makes the evil bunny talk; after it the soldier, stopped by the wizard, walks
        // home past the gate, his marks hidden and his flag faded out.
        [Fact]
        public void WizardTalksAndTheSoldierGoesHome()
        {
            MapJobsTests.Start("Demo Wizard Story");
            GameRun.Script("0.3 key Return\n3.5 click 0.34 -3.6\n4 drag 0.34 -3.6 9.5 -3.6\n4.2 key Mouse1\n6 quit");
            Assert.Equal("Evil Bunny", DialogueSystem.whoSpeaks.text);
            SoldierAITutorial soldier = UnityEngine.Object.FindObjectOfType<SoldierAITutorial>();
            GameRun.Script("5 quit");
            Assert.Equal(11f, soldier.transform.position.x, 1);
            GameRun.Script("9 quit");
            Assert.True(soldier.transform.position.x < 0);
            Assert.False(soldier.transform.GetChild(0).gameObject.activeSelf);
            Assert.All(soldier.flagSprites, s => Assert.Equal(0f, s.color.a));
        }

        // J20: the intro opens on the wizard while his voice and the narration play, glides to the castle when the clip
        // ends, the knight walks his orders and waves; Skip cuts the narration and loads the first level.
        [Fact]
        public void IntroGlidesToTheCastleAndSkipLoadsTheFirstLevel()
        {
            MapJobsTests.Start("Demo Intro");
            Transform camera = Find("Main Camera").transform;
            GameRun.Script("0.5 quit");
            Assert.Equal(11.46f, camera.position.x, 1);
            Assert.True(Playing("WizardIntro"));
            Assert.True(Find("WizardLine").activeSelf);
            Assert.Equal("Long ago, a wizard came to the castle.", StoryTeller.text.text);
            GameRun.Script("3 quit");
            Assert.Equal(20f, camera.position.x, 1);
            Assert.Null(GameObject.Find("WizardLine"));
            GameRun.Script("2 quit");
            GameObject knight = Find("Knight");
            Assert.Equal(21f, knight.transform.position.x, 1);
            Assert.StartsWith("Wave", knight.GetComponent<SpriteRenderer>().sprite.name);
            GameRun.Script("0.1 press SkipButton\n0.2 quit");
            Assert.Null(StoryTeller.subtitles);
            GameRun.Script("1.5 quit");
            Assert.Equal(LevelManager.levels[0].levelName, ActiveScene);
        }

        // J20: the mask grabs the bunny and the black hole wakes (music silent): what its reach finds comes loose and is
        // pulled in and removed, debris rains in, the cow hits the house (the windmill torn loose) and goes into the hole;
        // the mask ends at the camera.
        [Fact]
        public void EndingMaskGrabsTheBunnyAndTheBlackHoleSwallowsAll()
        {
            MapJobsTests.Start("Demo Ending");
            GameRun.Script("0.3 key Return\n3 quit");
            Assert.Equal("Mask", Find("Bunny").transform.parent.name);
            Assert.True(Find("BlackHole").activeSelf);
            Assert.Equal(0f, BackgroundMusic.targetVolume);
            GameRun.Script("2 quit");
            Assert.Null(GameObject.Find("Villager"));
            Assert.Null(GameObject.Find("Windmill"));
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<Suckable>(), s => s.name == "suckable");
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<Suckable>(), s => s.name.EndsWith("(Clone)"));
            GameRun.Script("3 quit");
            Assert.Null(GameObject.Find("Cow"));
            Assert.Null(GameObject.Find("House"));
            Assert.True(Vector2.Distance(CameraScript.instance.transform.position, Find("Mask").transform.position) < 0.2f);
        }
    }
}
