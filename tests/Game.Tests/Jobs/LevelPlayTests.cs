using System.Linq;
using Game.AI;
using Game.Animal;
using UnityEngine;
using Xunit;

namespace Game.Tests.Jobs
{
    // Playing a level on the plain layout (host/Scenes/Level.cs): buying units (J9), commanding them (J10), fighting
    // (J11) and the bunnies themselves (J12), through the player's clicks and drags on FarmLand.
    public class LevelPlayTests
    {
        // The castle's soldier button, in world coordinates.
        const float buyX = -1.5f, buyY = -2.92f;

        static void StartLevel()
        {
            GameRun.Start("FarmLand");
            // The spawner tops the count up 0.1 s after the release; past it, the field is as the level starts.
            GameRun.Script("0.2 key Return\n0.5 quit");
        }

        static string Format(string format, params object[] args)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args);
        }

        static GameObject[] Soldiers()
        {
            return Object.FindObjectsOfType<SoldierAttackScript>().Select(s => s.gameObject).ToArray();
        }

        static void KeepOnlyBunnyAt(float x)
        {
            BunnyManager.KillAll();
            BunnyManager.SpawnNew(new Vector2(x, -3.9f), BunnyStage.Baby);
        }

        // J9: each castle button spends its cost and puts its unit by the castle (soldiers with their flags; the
        // generic button hires a builder); the farm house's button hires a farmer; the wall button shows its wall.
        [Fact]
        public void EachButtonSpendsGoldAndPlacesItsUnit()
        {
            StartLevel();
            // No bunnies for the soldiers to chase away from the castle.
            BunnyManager.KillAll();
            PlayerScript.instance.winOnBunniesKilled = false;
            PlayerScript.currentGold = 200f;
            GameRun.Script(Format("0.1 click {0} {1}\n0.4 click {0} {1}\n0.7 click -0.5 {1}\n1 click 0.5 {1}\n1.3 click 1.5 {1}\n1.6 click 5 -1.42\n1.8 quit", buyX, buyY));
            Assert.Equal(200f - 2 * 20f - 30f - 15f - 25f - 25f, PlayerScript.currentGold);
            // The farmer starts harvesting at once, so the gold after its 10 may already have risen a little.
            GameRun.Script("0.1 click -10 -1.92\n0.2 quit");
            Assert.InRange(PlayerScript.currentGold, 55f, 56f);
            Assert.Equal(2, SoldierHigher.numberOfSoldiers);
            GameObject[] soldiers = Soldiers();
            Assert.Equal(2, soldiers.Length);
            Assert.All(soldiers, s => Assert.InRange(s.transform.position.x, -3.5f, 3.5f));
            Assert.All(soldiers, s => Assert.NotNull(s.GetComponent<FlagManager>().flag));
            Assert.Equal(1, ArrowHigher.numberOfArchers);
            Assert.Single(Object.FindObjectsOfType<ArcherAttackScript>());
            Assert.Equal(1, CarrotHigher.numberOfCarrots);
            Assert.Single(Object.FindObjectsOfType<CarrotPersonScript>());
            Assert.Single(Object.FindObjectsOfType<BuilderMovementScript>());
            Assert.Equal(1, FarmerHigher.numberOfFarmers);
            Assert.NotNull(GameObject.Find("Wall"));
        }

        // J9, the rule: with less gold than the cost nothing is bought and "Not enough gold" pops up.
        [Fact]
        public void TooLittleGoldBuysNothingAndSaysSo()
        {
            StartLevel();
            PlayerScript.currentGold = 5f;
            string output = GameRun.Script(string.Format(System.Globalization.CultureInfo.InvariantCulture, "0.1 click {0} {1}\n0.3 dump\n0.4 quit", buyX, buyY));
            Assert.Equal(5f, PlayerScript.currentGold);
            Assert.Equal(0, SoldierHigher.numberOfSoldiers);
            Assert.Empty(Soldiers());
            Assert.True(Object.FindObjectsOfType<PopupText>().Any(p => p.textMesh.text == "Not enough gold"));
        }

        // J10: dragging a soldier's flag drops it where it was let go; the soldier walks there.
        [Fact]
        public void DraggedFlagLandsAndItsSoldierWalksThere()
        {
            StartLevel();
            BunnyManager.KillAll();
            PlayerScript.instance.winOnBunniesKilled = false;
            GameRun.Script(string.Format(System.Globalization.CultureInfo.InvariantCulture, "0.1 click {0} {1}\n2 quit", buyX, buyY));
            GameObject soldier = Soldiers().Single();
            DropScript flag = soldier.GetComponent<FlagManager>().flag;
            Vector3 from = flag.transform.position;
            GameRun.Script(string.Format(System.Globalization.CultureInfo.InvariantCulture, "0.1 drag {0} {1} 6 -3\n5 quit", from.x, from.y));
            Assert.Equal(6f, flag.transform.position.x, 1);
            Assert.True(flag.reachedGround);
            Assert.Equal(6f, soldier.transform.position.x, 1);
        }

        // J10: a double click on a flag selects every flag of its type in view; dragging it moves them all.
        [Fact]
        public void DoubleClickedFlagsMoveTogether()
        {
            StartLevel();
            BunnyManager.KillAll();
            PlayerScript.instance.winOnBunniesKilled = false;
            GameRun.Script(string.Format(System.Globalization.CultureInfo.InvariantCulture, "0.1 click {0} {1}\n0.3 click {0} {1}\n2 quit", buyX, buyY));
            DropScript[] flags = Soldiers().Select(s => s.GetComponent<FlagManager>().flag).ToArray();
            Vector3 a = flags[0].transform.position, b = flags[1].transform.position;
            GameRun.Script(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "0.1 click {0} {1}\n0.2 drag {0} {1} {2} {1}\n3 quit", a.x, a.y, a.x - 5));
            Assert.Equal(a.x - 5, flags[0].transform.position.x, 1);
            Assert.Equal(b.x - 5, flags[1].transform.position.x, 1);
        }

        // J10: in the tutorial with an old-style soldier (SoldierAI), a click on him selects him (his mark shows);
        // Mouse1 orders him near the wizard, where the tutorial stops him just right of it.
        [Fact]
        public void ClickedSoldierIsSelectedAndMouse1OrdersHim()
        {
            GameRun.Start("Demo Soldier AI Tutorial");
            GameRun.Script("0.3 key Return\n3.5 click 0.34 -3.6");
            SoldierAI soldier = Object.FindObjectOfType<SoldierAI>();
            Assert.Same(soldier, UnitControl.selected);
            Assert.True(soldier.transform.GetChild(0).gameObject.activeSelf);
            GameRun.Script("0.1 drag 0.34 -3.6 9.5 -3.6\n0.3 key Mouse1\n6 quit");
            Assert.Equal(11f, soldier.transform.position.x, 1);
        }

        // J11: a bunny near a soldier's flag is hunted down and killed by the sword.
        [Fact]
        public void SoldierKillsABunnyNearItsFlag()
        {
            StartLevel();
            PlayerScript.instance.winOnBunniesKilled = false;
            GameRun.Script(string.Format(System.Globalization.CultureInfo.InvariantCulture, "0.1 click {0} {1}\n0.5 quit", buyX, buyY));
            KeepOnlyBunnyAt(3f);
            int killed = BunnyManager.bunniesKilledCounter;
            for (int i = 0; i < 16 && BunnyManager.numberOfBunnies > 0; i++)
                GameRun.Script("0.5 quit");
            Assert.Equal(0, BunnyManager.numberOfBunnies);
            Assert.True(BunnyManager.bunniesKilledCounter > killed);
            // A soldier drawn facing left, his sword at the script's default offset, takes the near side of a bunny
            // close by and kills it too.
            SoldierAttackScript soldier = Object.FindObjectOfType<SoldierAttackScript>();
            soldier.swordOffset = new Vector2(-0.45f, 0.2f);
            soldier.spriteAnimation.walking.flip = true;
            KeepOnlyBunnyAt(soldier.transform.position.x - 1.5f);
            for (int i = 0; i < 16 && BunnyManager.numberOfBunnies > 0; i++)
                GameRun.Script("0.5 quit");
            Assert.Equal(0, BunnyManager.numberOfBunnies);
        }

        // J11: an archer shoots arrows at a bunny near its flag; they fly, stick in it and hurt it, and its hurt tint
        // passes.
        [Fact]
        public void ArcherArrowsFlyAndHitABunny()
        {
            StartLevel();
            PlayerScript.instance.winOnBunniesKilled = false;
            GameRun.Script(Format("0.1 click -0.5 {0}\n0.5 quit", buyY));
            BunnyManager.KillAll();
            Health bunny = BunnyManager.SpawnNew(new Vector2(7f, -3.9f), BunnyStage.Baby);
            bunny.GetComponent<Game.Animal.BunnyRandomMovement>().timeOfNextJump = float.MaxValue;   // no random hop out of reach
            float health = bunny.health;
            bool arrowFlew = false;
            for (int i = 0; i < 20 && bunny.health == health; i++)
            {
                GameRun.Script("0.25 quit");
                arrowFlew |= Object.FindObjectsOfType<Arrow>().Any();
            }
            Assert.True(arrowFlew);
            Assert.True(bunny.health < health);
            Assert.Contains(bunny.transform.Cast<Transform>(), t => t.name == "Arrow(Clone)");
            // With the archer gone, the bunny's 1 s hurt tint runs out: it is white again.
            Object.Destroy(Object.FindObjectOfType<ArcherAttackScript>().gameObject);
            GameRun.Script("3 quit");
            Assert.True(bunny != null && bunny.gameObject.activeSelf);
            Assert.Equal(Color.white, bunny.rend.color);
        }

        // J11: a carrot person is bait: bunnies on either side of it tend to hop toward it.
        [Fact]
        public void CarrotPersonDrawsBunnies()
        {
            StartLevel();
            GameRun.Script(Format("0.1 click 0.5 {0}\n0.5 quit", buyY));
            float x = Object.FindObjectOfType<CarrotPersonScript>().transform.position.x;
            // The manager's value is a bunny's chance to hop left (BunnyRandomMovement).
            Assert.True(Game.AI.BunnyAttractionManager.GetAttractionToRight(x - 3) < 0.5f);
            Assert.True(Game.AI.BunnyAttractionManager.GetAttractionToRight(x + 3) > 0.5f);
        }

        // J11: a builder's flag button sells a block; dragged onto the ground it becomes a wall the builder builds
        // (its pieces on the obstacle layer that stops units).
        [Fact]
        public void BoughtBlockBecomesAWall()
        {
            StartLevel();
            GameRun.Script(Format("0.1 click 1.5 {0}\n2 quit", buyY));
            float gold = PlayerScript.currentGold;
            Vector3 button = Object.FindObjectOfType<Game.AI.Upgrades.BuilderUpgraderButton>().transform.position;
            GameRun.Script(Format("0.1 drag {0} {1} 6 -4\n3 quit", button.x, button.y));
            BuilderBlock block = Object.FindObjectOfType<BuilderBlock>();
            Assert.Equal(gold - 25f, PlayerScript.currentGold);
            Assert.Equal(6f, block.transform.position.x, 1);
            Assert.All(block.blocks, b => Assert.True(b.enabled && b.gameObject.layer == LayerMasks.layerIndexOfAllObsticle));
        }

        // J12: the spawner puts the difficulty's count on the field, away from the castle; they hop.
        [Fact]
        public void SpawnerFillsTheLevelAndBunniesHop()
        {
            StartLevel();
            Assert.Equal(11, BunnyManager.numberOfBunnies);
            Assert.All(Enumerable.Range(0, 11), i => Assert.True(Mathf.Abs(BunnyManager.bunnies[i].transform.position.x) >= 8f));
            float[] xs = Enumerable.Range(0, 11).Select(i => BunnyManager.bunnies[i].transform.position.x).ToArray();
            GameRun.Script("5 quit");
            Assert.Contains(Enumerable.Range(0, 11), i => Mathf.Abs(BunnyManager.bunnies[i].transform.position.x - xs[i]) > 0.5f);
        }

        // J12: a baby becomes a teen at teenAge and grown at GrownAge; two grown bunnies side by side breed.
        [Fact]
        public void BunniesGrowUpAndBreed()
        {
            StartLevel();
            BunnyManager.KillAll();
            Health baby = BunnyManager.SpawnNew(new Vector2(20f, -3.9f), BunnyStage.Baby);
            GameRun.Script("11 quit");
            Assert.Equal(BunnyStage.Teen, baby.ageHandler.stage);
            GameRun.Script("10 quit");
            Assert.Equal(BunnyStage.Grown, baby.ageHandler.stage);

            BunnyManager.KillAll();
            BunnyManager.SpawnNew(new Vector2(-20f, -3.9f), BunnyStage.Grown);
            BunnyManager.SpawnNew(new Vector2(-20.3f, -3.9f), BunnyStage.Grown);
            // Held side by side: without movement controllers they don't hop apart.
            foreach (int i in new[] { 0, 1 })
            {
                MovementManager movement = BunnyManager.bunnies[i].GetComponent<MovementManager>();
                movement.movementControllers.Clear();
                movement.currentMovementController = null;
            }
            GameRun.Script("8 quit");
            Assert.True(BunnyManager.numberOfBunnies > 2);
        }

        // The breeding scan skips the bunny's own collider instead of stopping at it: a bunny listed before its
        // partner still finds it.
        [Fact]
        public void BreedingFindsAPartnerListedAfterItself()
        {
            StartLevel();
            BunnyManager.KillAll();
            Health first = BunnyManager.SpawnNew(new Vector2(-20f, -3.9f), BunnyStage.Grown);
            Health second = BunnyManager.SpawnNew(new Vector2(-20.3f, -3.9f), BunnyStage.Grown);
            GameRun.Script("0.1 quit");
            first.ageHandler.bunnyBreeding.timeOfLastBirth = -100f;
            second.ageHandler.bunnyBreeding.timeOfLastBirth = -100f;
            Collider2D[] found = Physics2D.OverlapCircleAll(first.transform.position, first.ageHandler.bunnyBreeding.distanceToBreed, first.ageHandler.bunnyBreeding.rabbits);
            BunnyAgeHandler scanning = found[0].GetComponent<BunnyAgeHandler>();
            scanning.bunnyBreeding.FixedUpdate();
            Assert.Equal(3, BunnyManager.numberOfBunnies);
        }

        // The level is won once the last bunny dies.
        [Fact]
        public void KillingTheLastBunnyWinsTheLevel()
        {
            StartLevel();
            GameRun.Script("0.5 quit");
            BunnyManager.KillAll();
            GameRun.Script("0.2 quit");
            Assert.False(PlayerScript.inGame);
            Assert.True(PlayerScript.EndGameInformation.won);
            Assert.Equal(PlayerScript.GameEndReason.KilledAllBunnies, PlayerScript.EndGameInformation.endReason);
        }

        // The level is lost when the bunnies reach maxNumberOfBunnies, even before any other rule.
        [Fact]
        public void ReachingTheBunnyCapLosesTheLevel()
        {
            StartLevel();
            PlayerScript.instance.maxNumberOfBunnies = 15;
            GameRun.Script("0.2 quit");
            Assert.True(PlayerScript.inGame);
            for (int i = 0; i < 4; i++)
                BunnyManager.SpawnNew(new Vector2(20f + i, -3.9f), BunnyStage.Baby);
            GameRun.Script("0.2 quit");
            Assert.False(PlayerScript.inGame);
            Assert.False(PlayerScript.EndGameInformation.won);
            Assert.Equal(PlayerScript.GameEndReason.TooManyBunnies, PlayerScript.EndGameInformation.endReason);
        }

        // The wave spawner's squad ("Demo Waves") has the soldier-attack DNA: such a bunny finds a soldier in front of it
        // and lunges (the scan's layer mask was 0, so it never found one).
        [Fact]
        public void AttackingBunnyTargetsASoldier()
        {
            GameRun.Start("Demo Waves");
            GameRun.Script(Format("0.2 key Return\n0.3 click {0} {1}\n1 quit", buyX, buyY));
            GameObject soldier = Soldiers().Single();
            soldier.GetComponent<SoldierAttackScript>().enabled = false;
            AttackScript attack = Object.FindObjectOfType<AttackScript>();
            attack.GetComponent<Rigidbody2D>().position = new Vector2(soldier.transform.position.x, -3.9f);
            for (int i = 0; i < 6 && !attack.target; i++)
                GameRun.Script("0.25 quit");
            Assert.Equal(soldier.GetComponent<Collider2D>(), attack.target);
        }

        // J11: the chobo's grab button (its flag, "Demo Upgrades") swallows the bunnies within 2 of it, which are
        // hidden and held; its release button spits them out above it.
        [Fact]
        public void ChoboGrabsBunniesNearItAndReleasesThem()
        {
            GameRun.Start("Demo Upgrades");
            GameRun.Script("0.2 key Return\n0.5 quit");
            PlayerScript.instance.winOnBunniesKilled = false;
            BunnyManager.KillAll();
            Health[] near = { BunnyManager.SpawnNew(new Vector2(5f, -3.9f)), BunnyManager.SpawnNew(new Vector2(7f, -3.9f)) };
            Health far = BunnyManager.SpawnNew(new Vector2(10f, -3.9f));
            GameRun.Script("0.3 click 6.9 -3.82\n0.4 quit");
            BunnyMover chobo = Object.FindObjectOfType<BunnyMover>();
            Assert.Equal(near.OrderBy(b => b.GetInstanceID()), chobo.heldBunnies.OrderBy(b => b.GetInstanceID()));
            Assert.All(near, b => Assert.False(b.gameObject.activeSelf));
            Assert.True(far.gameObject.activeSelf);
            Assert.Equal("RELEASE", chobo.Description());

            GameRun.Script("0.1 click 7.8 -3.82\n0.2 quit");
            Assert.Empty(chobo.heldBunnies);
            Assert.All(near, b => Assert.True(b.gameObject.activeSelf));
            Assert.All(near, b => Assert.InRange(b.transform.position.y, -3.5f, 0f));
        }
    }
}
