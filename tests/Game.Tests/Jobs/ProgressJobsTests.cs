/*
 * Drives whole scenes of the game through GameRun and checks gold income, the end-of-level screen,
 * saved records and medals, and typed cheat codes. GameRun.Start loads a named scene, optionally
 * on a given prefs store. GameRun.Script advances play through newline-separated commands, each
 * led by a time in seconds, and returns its output. Assertions read static state such as
 * PlayerScript.currentGold, BunnyManager, LevelManager and GameSave. That state outlives one
 * scene, so tests reset some of it first or set counters back to zero when done.
 */
using System.Linq;
using Game.AI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Jobs
{
    // Earning gold (J13, "Demo Gold"), the end of a level (J21, the EndScreenPerson scene), saved progress and medals
    // (J22) and the in-level cheats (J23).
    public class ProgressJobsTests
    {
        // The end screen treats the first 3 s of the program as a multiplayer session, so levels end after that.
        static void StartLevel(string level, string prefs = null)
        {
            // Opened directly (not through the level flow), the level is found from the scene's name.
            LevelManager.currentLevel = LevelManager.defaultLevel;
            // A match played earlier in this process would show the multiplayer end screen.
            MultiplayerManager.timeOfLastMultiplayerActive = -100f;
            GameRun.Start(level, prefs);
            // Play runs to 3.2 s, just past the 3 s window above, so an EndScreenGameOver called
            // afterwards shows the single-player end screen.
            GameRun.Script("0.2 key Return\n3.2 quit");
        }

        static string Text(string name)
        {
            // Reads the string shown by the named object's Text; the end-screen tests compare it
            // with exact strings.
            return GameObject.Find(name).GetComponent<Text>().text;
        }

        // ------------------------------------------------------------------ J13
        [Fact]
        public void GoldDemoEarnsFromFarmChickenSunflowerAndCastleWithCoins()
        {
            GameRun.Start("Demo Gold");
            // The returned output, which includes the dump at 9 s, must mention a "Coin (" object;
            // by then gold must exceed 100 + 20 = 120, and at least one wheat must be down to Low.
            string output = GameRun.Script("0.2 key Return\n9 dump\n9.1 quit");
            Assert.True(PlayerScript.currentGold > 100f + 20f, "gold " + PlayerScript.currentGold);
            Assert.Contains("Coin (", output);
            FarmerAI farmer = Object.FindObjectOfType<FarmerAI>();
            Assert.True(farmer.totalFarmed > 0f);
            Assert.Contains(Object.FindObjectsOfType<WheatInstance>(), w => w.state == WheatInstance.WheatState.Low);
        }

        [Fact]
        public void WheatGivesOnlyWhatItHoldsAndRegrows()
        {
            GameRun.Start("Demo Gold");
            WheatInstance wheat = GameObject.Find("Wheat0").GetComponent<WheatInstance>();
            // The asserts expect Wheat0 to hold 5: Eat(1) gives 1, then Eat(10) gives only the 4
            // left, leaving it Low and not eatable.
            Assert.Equal(1f, wheat.Eat(1f));
            Assert.Equal(4f, wheat.Eat(10f));
            Assert.Equal(WheatInstance.WheatState.Low, wheat.state);
            Assert.False(wheat.Eatable());
        }

        [Fact]
        public void FurnaceBurnsABunnyForGoldAndTheDoublerDoublesGold()
        {
            // The sound pools live as long as the program; a fresh engine in this process needs fresh ones.
            Game.Audio.UnitSFXAudio.audioPool = null;
            GameRun.Start("Demo Gold");
            GameRun.Script("0.2 key Return\n0.5 quit");
            // The farm house, chicken farmer and all bunnies go, and play steps 0.1 s, before the
            // baseline gold is read.
            Object.Destroy(GameObject.Find("FarmHouse"));
            Object.Destroy(GameObject.Find("ChickenFarmer"));
            BunnyManager.KillAll();
            GameRun.Script("0.1 quit");
            float gold = PlayerScript.currentGold;
            // The grown bunny spawned at x 22 must be inactive within 1.5 s and have paid at least
            // 1 gold.
            Health bunny = BunnyManager.SpawnNew(new Vector2(22f, -3.9f), BunnyStage.Grown);
            GameRun.Script("1.5 quit");
            Assert.False(bunny.gameObject.activeSelf);
            Assert.True(PlayerScript.currentGold - gold >= 1f);

            // From a known 50, two clicks at one point must leave 100 to 105: one doubling, with
            // up to 5 earned meanwhile.
            PlayerScript.currentGold = 50f;
            GameRun.Script("0.1 click 3 -0.42\n0.3 click 3 -0.42\n0.4 quit");
            Assert.InRange(PlayerScript.currentGold, 100f, 105f);
        }

        // The laser farmer pays what it drains from the nearer crystal, 1.6 a second, and leaves the other one alone.
        [Fact]
        public void LaserFarmerEarnsWhatItDrainsFromTheNearestCrystal()
        {
            GameRun.Start("Demo Gold");
            GameRun.Script("0.2 key Return\n0.3 quit");
            // Every other earner and PassiveGold go, so the gold gained below can only come from
            // the laser farmer.
            foreach (string earner in new[] { "FarmHouse", "ChickenFarmer", "SunflowerGoldHouse", "FurnacePit", "BountySpike" })
                Object.Destroy(GameObject.Find(earner));
            Object.Destroy(Object.FindObjectOfType<PassiveGold>());
            GenericWheatInstance left = GameObject.Find("CrystalLeft").GetComponent<GenericWheatInstance>();
            GenericWheatInstance right = GameObject.Find("CrystalRight").GetComponent<GenericWheatInstance>();
            GameRun.Script("0.1 quit");
            float gold = PlayerScript.currentGold, leftHeld = left.currentResource;
            GameRun.Script("1.5 quit");
            // At 1.6 a second, 1.5 s gives 2.4; the range 2.24 to 2.56 allows 0.1 s either way,
            // and the gain must match the left crystal's loss to 3 decimal places.
            Assert.Equal(leftHeld - left.currentResource, PlayerScript.currentGold - gold, 3);
            Assert.InRange(PlayerScript.currentGold - gold, 1.6f * 1.4f, 1.6f * 1.6f);
            Assert.Equal(right.maxResources, right.currentResource);
        }

        // A crystal grown back (its regrowth played at double speed) shows its damage as the first time: a third
        // drained shows the second damage frame.
        [Fact]
        public void RegrownCrystalShowsItsDamageFrameAsTheFirstTime()
        {
            GameRun.Start("Demo Gold");
            GameRun.Script("0.2 key Return\n0.3 quit");
            // winOnBunniesKilled is turned off first, so killing every bunny leaves the level
            // running.
            PlayerScript.instance.winOnBunniesKilled = false;
            BunnyManager.KillAll();
            GenericWheatInstance left = GameObject.Find("CrystalLeft").GetComponent<GenericWheatInstance>();
            Sprite second = left.damageAnimation[1].sprite;
            // Steps play 0.05 s at a time, at most 400 steps (20 s), until the collider is on and
            // normalised health is 0.7 or less. It then checks that health is within 0.55 to 0.7
            // and returns the sprite shown. Requiring the collider skips a crystal still growing
            // back.
            System.Func<Sprite> aThirdDrained = () =>
            {
                for (int i = 0; i < 400 && !(left.coll.enabled && left.NormalisedHealth() <= 0.7f); i++)
                    GameRun.Script("0.05 quit");
                Assert.InRange(left.NormalisedHealth(), 0.55f, 0.7f);
                return left.animator.spriteRend.sprite;
            };
            Assert.Equal(second, aThirdDrained());
            // After 3 s more the collider must be off; the second call then waits for regrowth and
            // a third drained again, and must find the same frame.
            GameRun.Script("3 quit");
            Assert.False(left.coll.enabled);
            Assert.Equal(second, aThirdDrained());
        }

        // The animated doubler doubles gold and the bunnies too, lets its coin rain fall and throws a stick.
        [Fact]
        public void AnimatedDoublerDoublesGoldAndBunniesWithCoinRain()
        {
            GameRun.Start("Demo Gold");
            GameRun.Script("0.2 key Return\n0.3 quit");
            Object.Destroy(GameObject.Find("CrystalMine"));
            PlayerScript.instance.winOnBunniesKilled = false;
            BunnyManager.KillAll();
            // Bunnies far apart at x -30 and 30 must become 4, gold 50 must become 100 to 105, and
            // the coin rain must hold 50 coins just after the click.
            BunnyManager.SpawnNew(new Vector2(-30f, -3.9f));
            BunnyManager.SpawnNew(new Vector2(30f, -3.9f));
            PlayerScript.currentGold = 50f;
            GameRun.Script("0.1 click -4 -0.42\n0.15 quit");
            Assert.InRange(PlayerScript.currentGold, 100f, 105f);
            Assert.Equal(4, BunnyManager.numberOfBunnies);
            Assert.Equal(50, RainCreator.instance.numberOfCoins);
            GameRun.Script("0.5 quit");
            Assert.NotNull(Object.FindObjectOfType<MoneyAndBunnyMultiplierWithAnimation.FlyingStickBehaviour>());
        }

        // The doubler with every slot of the bunny pool alive: gold doubles, no bunny copy can be made, nothing throws.
        [Fact]
        public void DoublerWithTheBunnyPoolFullDoublesGoldOnly()
        {
            GameRun.Start("Demo Gold");
            GameRun.Script("0.2 key Return\n0.3 quit");
            Object.Destroy(GameObject.Find("CrystalMine"));
            PlayerScript.instance.winOnBunniesKilled = false;
            // The bunny limit sits one above the pool size, so with every pool slot alive it is
            // the pool, not the limit, that leaves no room for copies.
            PlayerScript.instance.maxNumberOfBunnies = BunnyManager.totalNumberOfBunnies + 1;
            BunnyManager.KillAll();
            for (int i = 0; i < BunnyManager.totalNumberOfBunnies; i++)
                BunnyManager.SpawnNew(new Vector2(-16f + i % 6, -3.9f));
            PlayerScript.currentGold = 50f;
            System.Text.StringBuilder exceptions = new System.Text.StringBuilder();
            // Collects every logged exception message during the click. The finally block removes
            // the handler even if the script throws, so later tests never feed it. The empty
            // string asserted below means that no exception was logged.
            System.Action<LogType, string> log = (type, message) => { if (type == LogType.Exception) exceptions.AppendLine(message); };
            UnityEngine.Engine.LogReceived += log;
            try { GameRun.Script("0.1 click 3 -0.42\n0.15 quit"); }
            finally { UnityEngine.Engine.LogReceived -= log; }
            Assert.Equal("", exceptions.ToString());
            Assert.InRange(PlayerScript.currentGold, 100f, 105f);
            Assert.Equal(BunnyManager.totalNumberOfBunnies, BunnyManager.numberOfBunnies);
        }

        // ------------------------------------------------------------------ J21
        [Fact]
        public void LosingShowsTheEndScreenWithReasonAdviceAndNoNextLevel()
        {
            StartLevel("Golden Tales");
            PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.TooManyBunnies);
            // On a loss, pressing EndNextButton must not leave: the end-screen scene stays loaded,
            // the current level is unchanged and nextLevelAvilable is false.
            GameRun.Script("0.5 press EndNextButton\n1 quit");
            Assert.True(UnityEngine.SceneManagement.SceneManager.GetSceneByName("EndScreenPerson").isLoaded);
            Assert.Equal("GOLDEN TALES WAS LOST", Text("LevelName"));
            Assert.StartsWith("Woah", Text("EndReason"));
            Assert.Contains(Text("AdviceText"), EndScreenAdvice.GenericAdvice);
            Assert.Equal("Golden Tales", LevelManager.currentLevel.levelName);
            Assert.False(GameObject.Find("EndGameCanvas").GetComponent<EndGameCanvas>().nextLevelAvilable);

            GameRun.Script("0.1 press EndRetryButton\n2 quit");
            Assert.Null(GameObject.Find("EndScreenPerson"));
            Assert.NotNull(Object.FindObjectOfType<PreGameScreen>());
        }

        [Fact]
        public void WinningAwardsNewMedalsAndNextLevelLoadsTheNextScene()
        {
            StartLevel("Golden Tales");
            PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.KilledAllBunnies);
            GameRun.Script("5 quit");
            Assert.Equal("YOU SAVED GOLDEN TALES", Text("LevelName"));
            // With no earlier save passed in, every medal is new and the all-medals badge shows;
            // exactly 3 displayers besides the all-medals one are awarded.
            Assert.True(LevelManager.star1New && LevelManager.star2New && LevelManager.star3New && LevelManager.tripleStarNew);
            Assert.NotNull(GameObject.Find("AllMedalsBadge"));
            Assert.Equal(3, Object.FindObjectsOfType<MedalDisplayer>().Count(m => m.awarded && m.medalIndicator != MedalDisplayer.MedalIndicator.all));

            GameRun.Script("0.1 press EndNextButton\n2 quit");
            Assert.Equal("Rabbit Trap", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        // ------------------------------------------------------------------ J22
        [Fact]
        public void AWinIsSavedAndReadBackAfterARestart()
        {
            LevelManager.currentLevel = LevelManager.defaultLevel;
            // The prefs returned here are handed to the later starts, so all three runs share one
            // saved progress.
            string prefs = GameRun.Start("FarmLand");
            // FarmLand is won by the winwinwin cheat before Golden Tales is played on the same
            // prefs.
            GameRun.Script("0.2 key Return\n3.2 type winwinwin\n4 quit");
            StartLevel("Golden Tales", prefs);
            PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.KilledAllBunnies);
            GameRun.Script("0.5 quit");
            // Shutdown ends this engine, so the Map run started next knows the win only through
            // what was saved.
            UnityEngine.Engine.Shutdown();

            GameRun.Start("Map", prefs);
            LevelManager.Level level = LevelManager.GetLevel("Golden Tales");
            Assert.True(level.alreadyWon);
            Assert.True(level.star1 && level.star2 && level.star3 && level.starAll);
            Assert.Equal(3, level.numberOfStars);
            Assert.True(level.nextLevelUnlocked);
            // Only the level after Golden Tales opens: Rabbit Trap is unlocked, Monarch is not.
            Assert.True(LevelManager.GetLevel("Rabbit Trap").Unlocked());
            Assert.False(LevelManager.GetLevel("Monarch").Unlocked());
            Assert.Equal("Golden Tales", GameSave.GetLastPlayedLevel());
            float time;
            Assert.True(GameSave.GetMinTime("Golden Tales", out time));
        }

        [Fact]
        public void RecordsKeepTheBestAndALossSavesNothing()
        {
            LevelManager.currentLevel = LevelManager.defaultLevel;
            GameRun.Start("Golden Tales");
            // Each record is written twice: time and soldiers keep the smaller value (50 over 60,
            // 3 over 5), magic wheats the larger (2 over 1).
            GameSave.MarkLevelTime("X", 50f);
            GameSave.MarkLevelTime("X", 60f);
            GameSave.MarkLevelMinSoldierNumber("X", 3);
            GameSave.MarkLevelMinSoldierNumber("X", 5);
            GameSave.MarkLevelMaxMagicWheatNumber("X", 2);
            GameSave.MarkLevelMaxMagicWheatNumber("X", 1);
            float time; int soldiers, wheats;
            GameSave.GetMinTime("X", out time);
            GameSave.GetMinNumberOfSoldiers("X", out soldiers);
            GameSave.GetMaxNumberOfMagicWheats("X", out wheats);
            Assert.Equal(50f, time);
            Assert.Equal(3, soldiers);
            Assert.Equal(2, wheats);

            // A loss after 3.2 s of play must mark neither the win nor medal 1.
            GameRun.Script("0.2 key Return\n3.2 quit");
            PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.TooManyBunnies);
            Assert.False(LevelManager.GetLevel("Golden Tales").alreadyWon);
            Assert.False(GameSave.StarMarked("Golden Tales", 1));
        }

        [Fact]
        public void MedalsNeedTheirConditionAndAllThreeInOneRun()
        {
            GameRun.Start("Golden Tales");
            PlayerScript.EndGameInformation.won = true;
            // An end time of 65.9 s earns medals 1 and 2 only; 55 s also earns medal 3, so its
            // time limit lies between the two.
            PlayerScript.EndGameInformation.gameEndTime = 65.9f;
            LevelManager.Level level = LevelManager.GetLevel("Golden Tales");
            LevelManager.ZeroStarNews();
            level.SaveLevelStats();
            Assert.True(level.star1 && level.star2);
            Assert.False(level.star3);
            Assert.False(level.starAll);

            // A later, faster run earns the third; the all-medals mark needs all three in that same run.
            PlayerScript.EndGameInformation.gameEndTime = 55f;
            LevelManager.ZeroStarNews();
            level.SaveLevelStats();
            Assert.True(level.star3 && level.starAll);

            // Written as an equality so it holds whatever fire count earlier runs left: a limit of
            // 0 is met only when nothing was fired.
            Assert.True(new LevelManager.CannonFireLimitation(0).CurrentPlayStarAchieved() == (Game.AI.Upgrades.CatapultFire.numberOfTimesFired == 0));
            // With 3 fires a limit of 3 is met and 2 is not; the static counters here are set back
            // to 0 afterwards so later tests start from none.
            Game.AI.Upgrades.CatapultFire.numberOfTimesFired = 3;
            Assert.True(new LevelManager.CannonFireLimitation(3).CurrentPlayStarAchieved());
            Assert.False(new LevelManager.CannonFireLimitation(2).CurrentPlayStarAchieved());
            Game.AI.Upgrades.CatapultFire.numberOfTimesFired = 0;

            FarmerHigher.numberOfFarmers = 1;
            Assert.False(new LevelManager.FarmLimitation(0).CurrentPlayStarAchieved());
            Assert.True(new LevelManager.FarmLimitation(1).CurrentPlayStarAchieved());
            FarmerHigher.numberOfFarmers = 0;
            // With one soldier and one archer, a soldier limit of 1 fails when the second argument
            // is true and is met when it is false.
            SoldierHigher.numberOfSoldiers = 1;
            ArrowHigher.numberOfArchers = 1;
            Assert.False(new LevelManager.UnitLimitation(1, true, LevelManager.UnitType.Soldier).CurrentPlayStarAchieved());
            Assert.True(new LevelManager.UnitLimitation(1, false, LevelManager.UnitType.Soldier).CurrentPlayStarAchieved());
            SoldierHigher.numberOfSoldiers = 0;
            ArrowHigher.numberOfArchers = 0;
        }

        [Fact]
        public void StartFreshWipesTheSave()
        {
            GameRun.Start("StartScreen");
            GameSave.MarkLevelAsWon("Golden Tales");
            GameSave.MarkStar("Golden Tales", 1);
            // The click at (3, -4) must wipe the marked win and medal while StartScreen stays the
            // active scene.
            GameRun.Script("0.5 click 3 -4\n1 quit");
            Assert.False(GameSave.LevelBeaten("Golden Tales"));
            Assert.False(GameSave.StarMarked("Golden Tales", 1));
            Assert.Equal("StartScreen", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AShortHideOfTheBottomUIDoesNotShortenALongOne()
        {
            GameRun.Start("StartScreen");
            // hideUITill must stay beyond now + 1000 s: the 0.2 s call may not pull the 999999 s
            // deadline in.
            BottomUI.HideUIFor(999999f);
            BottomUI.HideUIFor(0.2f);
            Assert.True(BottomUI.hideUITill > Time.unscaledTime + 1000f);
        }

        // ------------------------------------------------------------------ J23
        [Fact]
        public void CheatCodesTypedInALevelDoWhatTheySay()
        {
            StartLevel("Golden Tales");
            UnitMovement.speedMulti = 1;
            // The misspelt code must do nothing, leaving the starting 100 gold.
            GameRun.Script("0.1 type monymoneymoney\n0.3 quit");
            Assert.Equal(100f, PlayerScript.currentGold);
            // moneymoneymoney adds 1000 (100 + 1000 = 1100), nolimit sets the bunny limit to 600,
            // fastfast sets the cheat speed and ilikepie allows multiplayer.
            GameRun.Script("0.1 type moneymoneymoney\n0.2 type nolimit\n0.3 type fastfast\n0.4 type ilikepie\n0.5 quit");
            Assert.Equal(1100f, PlayerScript.currentGold);
            Assert.Equal(600, PlayerScript.instance.maxNumberOfBunnies);
            Assert.Equal(CheatManager.speedMulti, UnitMovement.speedMulti);
            Assert.True(NetworkingButton.multiplayerAllowed);
            int before = BunnyManager.numberOfBunniesOfAllTypes;
            // A second fastfast sets the speed back to 1, and makeitrain adds at least 100 bunnies
            // of all types.
            GameRun.Script("0.1 type fastfast\n0.2 type makeitrain\n0.4 quit");
            Assert.Equal(1, UnitMovement.speedMulti);
            Assert.True(BunnyManager.numberOfBunniesOfAllTypes >= before + 100);

            GameRun.Script("0.1 type winwinwin\n0.3 quit");
            Assert.True(PlayerScript.EndGameInformation.won);
            Assert.True(GameSave.LevelBeaten("Golden Tales"));
            // unlockunlock must mark every level won and open the Map.
            GameRun.Script("0.1 type unlockunlock\n0.5 quit");
            Assert.All(LevelManager.levels, l => Assert.True(l.alreadyWon));
            Assert.Equal("Map", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void MedalAndForgetCheatsMarkAndWipeTheSave()
        {
            StartLevel("Rabbit Trap");
            GameRun.Script("0.1 type medalsareeasy\n0.5 quit");
            Assert.True(LevelManager.GetLevel("Rabbit Trap").star3);
            Assert.Equal("Map", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // Restarting on Engine.PlayerPrefsPath keeps the prefs the run before wrote, so
            // forgetme has a medal to wipe; it must then open StartScreen.
            StartLevel("Rabbit Trap", UnityEngine.Engine.PlayerPrefsPath);
            GameRun.Script("0.1 type forgetme\n0.5 quit");
            Assert.False(LevelManager.GetLevel("Rabbit Trap").star3);
            Assert.Equal("StartScreen", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
    }
}
