using System.Linq;
using System.Collections.Generic;
using Game.AI;
using Game.AI.Upgrades;
using UnityEngine;
using Xunit;

namespace Game.Tests.Jobs
{
    // Level content on the demonstration levels (host/Scenes/LevelContent.cs): upgrades and artillery (J14),
    // objectives (J15), devices (J16) and bosses (J17), driven by the player's input and the devices' own timers.
    public class LevelContentTests
    {
        // The difficulty other tests change is set back.
        internal static void Start(string scene)
        {
            Game.Difficulty.GameDifficulty.gameDifficulty = Game.Difficulty.DifficultyLevel.Story;   // the bunny count reads it
            GameRun.Start(scene);
        }

        internal static T Find<T>(string name) where T : Component
        {
            GameObject go = GameObject.Find(name);
            Assert.True(go != null, name + " not found");
            return go.GetComponent<T>();
        }

        // J14: two soldier upgrades take their gold and raise level and damage, a third is refused; the catapult's
        // button takes 50 gold and its bomb falls by the flag and throws the bunnies there upward.
        [Fact]
        public void UpgradesAndCatapultSpendGold()
        {
            Start("Demo Upgrades");
            GameRun.Script("0.5 key Return\n1.2 click -1.5 -2.92\n2.5 click 0.9 -3.82\n3.0 click 0.9 -3.82\n3.5 click 0.9 -3.82\n3.6 quit");
            SoldierUpgrader soldier = Object.FindObjectOfType<SoldierUpgrader>();
            Assert.Equal(2, soldier.level);
            Assert.Equal(200f - 20 - 30 - 60, PlayerScript.currentGold);
            Assert.Equal(Resources.Load<SoldierAttackScript>("Units/Soldier/NewSoldier").attackDamage + 2 + 3, soldier.soldierAttackScript.attackDamage);
            Assert.Contains(Object.FindObjectsOfType<PopupText>(), p => p.textMesh.text == "Max Level Reached");

            GameRun.Script("0.5 drag -10 -4.2 -20 -4.2\n1.7 click -19.3 -3.82\n1.8 click -19.3 -3.82\n1.9 quit");
            Assert.Equal(40f, PlayerScript.currentGold);
            Assert.Contains(Object.FindObjectsOfType<PopupText>(), p => p.textMesh.text == "Not enough gold");
            Bomb bomb = Object.FindObjectOfType<Bomb>();
            Rigidbody2D near = Object.FindObjectOfType<BunnyManager>().GetComponentsInChildren<Rigidbody2D>()[0];
            // The bunny keeps beside the bomb once it is past the soldier fighting round its flag at 0 (the bomb flies
            // over that fight; a bunny carried through it under the bomb may be cut down by the soldier's sword).
            for (int i = 0; i < 600 && bomb; i++)
            {
                near.position = new Vector2(Mathf.Min(bomb.transform.position.x + 1, -16f), Host.Level.groundY + 0.3f);
                near.velocity = Vector2.zero;
                UnityEngine.Engine.Step();
            }
            Assert.False(bomb);
            ExplosionAnimation blast = Object.FindObjectOfType<ExplosionAnimation>();
            Assert.InRange(blast.transform.position.x, -24f, -18f);
            float top = near.position.y;
            for (int i = 0; i < 20; i++, UnityEngine.Engine.Step())
                top = Mathf.Max(top, near.position.y);
            Assert.True(top > Host.Level.groundY + 1f, "thrown to " + top);

            // With its flag on the right (cheat gold) the arm swings the other way and the bomb falls past that flag; the
            // mouse resting on the fire button shows the button's own highlight.
            GameRun.Script("0.1 type moneymoneymoney\n0.5 drag -20 -4.2 -3 -4.2\n1.7 click -2.3 -3.82\n1.8 quit");
            Catapult catapult = Object.FindObjectOfType<Catapult>();
            Assert.Equal("CannonButtonHighlight", catapult.flagManager.flag.buttonUpgrader.spritRend.sprite.name);
            for (int i = 0; i < 600 && catapult.bomb; i++)
                UnityEngine.Engine.Step();
            for (int i = 0; i < 600 && Object.FindObjectOfType<Bomb>(); i++)
                UnityEngine.Engine.Step();
            Assert.Contains(Object.FindObjectsOfType<ExplosionAnimation>(), e => e.transform.position.x > -3f && e.transform.position.x < 1f);
        }

        // J14: the archer's and the carrot person's flag buttons buy their upgrades (more arrows; more health); the
        // cannon's flag button fires a ball at its flag and runs its own animation over the ball's flight.
        [Fact]
        public void ArcherCarrotAndCannonButtons()
        {
            Start("Demo Upgrades");
            BunnyManager.KillAll();
            PlayerScript.instance.winOnBunniesKilled = false;
            GameRun.Script("0.5 key Return\n1 click -0.5 -2.92\n2.5 click 0.9 -3.82\n3 drag 0 -4.2 4 -4.2\n3.5 click 0.5 -2.92\n5 click 0.9 -3.82\n" +
                "5.5 drag -14 -4.2 -18 -4.2\n6.7 click -17.3 -3.82\n6.8 quit");
            ArcherUpgrader archer = Object.FindObjectOfType<ArcherUpgrader>();
            Assert.Equal(1, archer.level);
            Assert.Equal(2, archer.archerAttackScript.numberOfArrows);
            CarrotUpgrader carrot = Object.FindObjectOfType<CarrotUpgrader>();
            Assert.Equal(1, carrot.level);
            Assert.Equal(30f, carrot.carrotPerson.maxHealth);
            Assert.Equal(200f - 30 - 40 - 15 - 20 - 50, PlayerScript.currentGold);
            BulletCannon cannon = Object.FindObjectOfType<BulletCannon>();
            Assert.True(((CannonButtonUpgrader)cannon.flagManager.flag.buttonUpgrader).oneTimeAnimation.isPlaying);
            Bomb bomb = Object.FindObjectOfType<Bomb>();
            for (int i = 0; i < 600 && bomb; i++)
                UnityEngine.Engine.Step();
            Assert.InRange(Object.FindObjectOfType<ExplosionAnimation>().transform.position.x, -22f, -16f);
        }

        // J11: a builder's block dropped on a pit narrower than the block is tall lies across it as a bridge (its
        // pieces on the default layer units walk on), and the pit stops acting as one while it stands.
        [Fact]
        public void BlockDroppedOnANarrowPitBecomesABridge()
        {
            Start("Demo Upgrades");
            GameRun.Script("0.5 key Return\n1 click 1.5 -2.92\n3 quit");
            Vector3 button = Object.FindObjectOfType<BuilderUpgraderButton>().transform.position;
            GameRun.Script(string.Format(System.Globalization.CultureInfo.InvariantCulture, "0.1 drag {0} {1} 12 -4\n3 quit", button.x, button.y));
            BuilderBlock block = Object.FindObjectOfType<BuilderBlock>();
            Pit pit = Find<Pit>("Pit");
            Assert.Same(pit, block.pit);
            Assert.Equal(12f, block.transform.position.x, 1);
            Assert.All(block.blocks, b => Assert.True(b.enabled && b.gameObject.layer == 0));
            Assert.True(pit.enableAtTime > Time.time);
        }

        // J15: the princess dropped short of the escort area waits; dropped by it she walks in and the level is won.
        [Fact]
        public void EscortedPrincessWinsTheLevel()
        {
            Start("Demo Escort");
            GameRun.Script("0.5 key Return\n1 drag -5 -4.2 5 -4.2\n3.5 quit");
            Assert.True(PlayerScript.inGame);
            GameRun.Script("0.5 drag 5 -4.2 19 -4.2\n10 quit");
            Assert.False(PlayerScript.inGame);
            Assert.Equal(PlayerScript.GameEndReason.QueenArrived, PlayerScript.EndGameInformation.endReason);
            Assert.True(PlayerScript.EndGameInformation.won);
        }

        // J9/J15: the castle's escort button buys a princess by the castle (a copy of the level's, 40 gold) with her own
        // smell marks; the escort area now waits for her, and dropped by it she walks in and wins the level.
        [Fact]
        public void BoughtPrincessIsTheOneEscorted()
        {
            Start("Demo Escort");
            GameRun.Script("0.5 key Return\n1 click 2.5 -2.92\n1.5 quit");
            Assert.Equal(100f - 40f, PlayerScript.currentGold);
            Assert.Equal(1, EscortPersonHigher.numberOfEscortPeople);
            EscortUnit bought = Object.FindObjectOfType<EscortArea>().escortUnit;
            Assert.Equal("Princess(Clone)", bought.name);
            Assert.Equal(2, Object.FindObjectsOfType<PrincessSmellVisual>().Select(smell => smell.leftVisual).Distinct().Count());
            Vector3 flag = bought.GetComponent<FlagManager>().flag.transform.position;
            GameRun.Script(string.Format(System.Globalization.CultureInfo.InvariantCulture, "0.5 drag {0} -4.2 19 -4.2\n10 quit", flag.x));
            Assert.False(PlayerScript.inGame);
            Assert.Equal(PlayerScript.GameEndReason.QueenArrived, PlayerScript.EndGameInformation.endReason);
        }

        // The other objectives end their levels with their own reason: the calf reaching its mother wins, NomNom
        // starving and the eaten windmill lose, and so do the princess eaten by the bunnies the shaman boss (J17)
        // fires at her and the marked bunny killed by the player's soldier; the marked bunny carried to its chest by the
        // chobo (grab, walk to the flag, release) wins. Each shows the one-player end screen.
        [Theory]
        [InlineData("Demo Cow", "", PlayerScript.GameEndReason.CowArrived, true)]
        [InlineData("Demo NomNom", "", PlayerScript.GameEndReason.NomNomTooHungry, false)]
        [InlineData("Demo Windmill", "", PlayerScript.GameEndReason.WindmillEaten, false)]
        [InlineData("Demo Shaman", "", PlayerScript.GameEndReason.QueenEaten, false)]
        [InlineData("Demo Objective Bunny", "1.2 click -1.5 -2.92\n2.5 drag 0 -4.2 8 -4.2\n", PlayerScript.GameEndReason.ObjectiveBunnyKilled, false)]
        [InlineData("Demo Objective Bunny", "1 click 8.9 -3.82\n1.5 drag 8 -4.2 -6 -4.2\n9.5 click -4.2 -3.82\n", PlayerScript.GameEndReason.ObjectiveBunnyReached, true)]
        public void ObjectiveEndsTheLevelWithItsReason(string scene, string input, PlayerScript.GameEndReason reason, bool won)
        {
            Start(scene);
            GameRun.Script("0.5 key Return\n" + input + "20 quit");
            Assert.False(PlayerScript.inGame);
            Assert.Equal(reason, PlayerScript.EndGameInformation.endReason);
            Assert.Equal(won, PlayerScript.EndGameInformation.won);
            Assert.True(GameObject.Find("SingleplayerEndScreen") != null, "no one-player end screen");
        }

        // J16: the electric button opens the expansion, the bridge button lowers the bridge, the timer runs the fan,
        // the empty pressure plate keeps the elevator down and a bunny standing on it raises the elevator.
        [Fact]
        public void DevicesChangeStateOnInput()
        {
            Start("Demo Devices");
            BridgeManager bridge = Find<BridgeManager>("BridgeManager");
            Game.AI.Health[] bunnies = Object.FindObjectOfType<BunnyManager>().GetComponentsInChildren<Game.AI.Health>();
            foreach (Game.AI.Health bunny in bunnies)
                bunny.rigidBod.position = new Vector2(-38, Host.Level.groundY + 0.3f);
            GameRun.Script("0.2 key Return\n0.5 click 0 0\n0.6 click -10 -1.4\n0.7 click -20 -1.4\n3.6 quit");
            Assert.True(GameObject.Find("ExpansionObjects") != null);
            Assert.Equal(50f, CameraScript.levelBound.max, 3);
            Assert.False(bridge.closed);
            Assert.Equal(1f, bridge.normalisedAngle);
            Assert.True(Find<ElectricTimer>("ElectricTimer").currentState == false);
            Transform elevator = GameObject.Find("Elevator").transform;
            Assert.Equal(Host.Level.groundY, elevator.position.y, 2);
            for (float end = Time.time + 2.5f; Time.time < end; UnityEngine.Engine.Step())
                bunnies[0].rigidBod.position = new Vector2(12, Host.Level.groundY + 0.3f);
            Assert.True(Find<ElectricPressureButton>("PressureButton").currentState);
            Assert.True(elevator.position.y > Host.Level.groundY + 3f, elevator.position.y.ToString());
        }

        // J16: a bunny in portal A comes out of portal B, which its rotator holds turned to face left: it flies out
        // sideways and lands left of B, on that side, instead of falling back in. A drag on A's rotator ring turns A.
        [Fact]
        public void PortalSendsABunnyToTheOtherEndSideways()
        {
            Start("Demo Devices");
            GameRun.Script("0.2 key Return\n0.3 quit");
            Game.AI.Health bunny = Object.FindObjectOfType<BunnyManager>().GetComponentInChildren<Game.AI.Health>();
            bunny.rigidBod.position = new Vector2(-35, Host.Level.groundY + 0.3f);
            for (int i = 0; i < 30 && bunny.transform.position.x < 0; i++)
                UnityEngine.Engine.Step();
            Assert.InRange(bunny.transform.position.x, 33f, 36f);
            Assert.True(bunny.rigidBod.velocity.x < -5f, "out of B at " + bunny.rigidBod.velocity);
            for (float end = Time.time + 2; Time.time < end; UnityEngine.Engine.Step())
                Assert.InRange(bunny.transform.position.x, 20f, 36f);
            Assert.InRange(bunny.transform.position.x, 25f, 33f);
            Assert.InRange(bunny.transform.position.y, Host.Level.groundY, Host.Level.groundY + 0.5f);

            GameRun.Script("0.1 drag -35 -1.92 -37.5 -4.42\n0.5 quit");
            Assert.InRange(GameObject.Find("PortalA").transform.eulerAngles.z, 30f, 90f);
        }

        // J16: a portal keeps the layout its play-time setup gives it (the trigger moved down to -0.3), and its new
        // border sprites are left out of lighting ("IL") like the portal.
        [Fact]
        public void PortalKeepsItsPlayLayout()
        {
            Start("Demo Devices");
            GameRun.Script("0.2 quit");
            Transform holder = GameObject.Find("PortalA").transform;
            Assert.Equal(-0.3f, holder.Find("Portal").GetComponent<BoxCollider2D>().offset.y, 4);
            Assert.All(new[] { "left", "right", "center", "back" }, n => Assert.Equal("IL", holder.Find(n).tag));
        }

        // J16: Space switches a two-level stage to its other level and back; the switch dome's display takes the
        // other level's colour.
        [Fact]
        public void SpaceSwitchesTheLevel()
        {
            Start("Demo Switch");
            GameRun.Script("0.5 key Return\n1 quit");
            Assert.NotNull(GameObject.Find("Level1"));
            GameRun.Script("0.1 key Space\n0.3 quit");
            Assert.Null(GameObject.Find("Level1"));
            Assert.NotNull(GameObject.Find("Level2"));
            Assert.Equal(new Color(0.2f, 0.1f, 0.3f), SwitchDome.instance.GetComponentInChildren<SwitchDomeDisplay>(true).mat.GetColor("_Color"));
            GameRun.Script("0.1 key Space\n0.3 quit");
            Assert.NotNull(GameObject.Find("Level1"));
        }

        // J16: the ship sails to its right shore and docks there (right side open); the paid button turns it round and
        // it sails to the left shore carrying the bunny on its deck, then docks with its left side open.
        [Fact]
        public void ShipButtonSailsTheShipAcrossWithItsDeck()
        {
            Start("Demo Ship");
            GameRun.Script("0.5 key Return\n3 quit");
            ShipMovement ship = Find<ShipMovement>("ShipBoat");
            Assert.True(ship.docked && !ship.nearLeftSide);
            Assert.Equal(31, ship.shipGate.rightSide.gameObject.layer);
            Game.AI.Health bunny = BunnyManager.SpawnNew(new Vector2(ship.transform.position.x, Host.Level.groundY + 0.3f));
            bunny.GetComponent<Game.Animal.BunnyRandomMovement>().timeOfNextJump = float.MaxValue;   // no random hop off the deck
            GameRun.Script("0.5 click -22 -1.42\n5 quit");
            Assert.Equal(100f - 30, PlayerScript.currentGold);
            Assert.True(ship.docked && ship.nearLeftSide);
            Assert.Equal(31, ship.shipGate.leftSide.gameObject.layer);
            Assert.Equal(26, ship.shipGate.rightSide.gameObject.layer);
            Assert.InRange(bunny.transform.position.x, ship.worldFrictionRect.xMin, ship.worldFrictionRect.xMax);   // still on the deck
        }

        // The timer stays on for timeForOn and off for timeForOff (they were swapped).
        [Fact]
        public void ElectricTimerKeepsEachPhaseForItsOwnDuration()
        {
            Start("Demo Devices");
            ElectricTimer timer = Find<ElectricTimer>("ElectricTimer");
            GameRun.Script("0.2 key Return");
            float start = Time.time;
            var changes = new List<float>();
            bool last = timer.currentState;
            while (Time.time < start + 9.5f)
            {
                UnityEngine.Engine.Step();
                if (timer.currentState != last) { last = timer.currentState; changes.Add(Time.time - start); }
            }
            Assert.True(changes.Count >= 2, string.Join(",", changes));
            Assert.InRange(changes[0], 1.8f, 2.3f);   // on for 2 s
            Assert.InRange(changes[1], 5.8f, 6.3f);   // then off for 4 s
        }

        // A receiver listening to two outputs is on only while both are on; a signal from an output it does not
        // listen to is ignored.
        [Fact]
        public void ReceiverIsOnOnlyWhileAllItsOutputsAreOn()
        {
            UnityEngine.Engine.Reset();
            var a = new GameObject("a").AddComponent<ElectricOutput>();
            var b = new GameObject("b").AddComponent<ElectricOutput>();
            var other = new GameObject("c").AddComponent<ElectricOutput>();
            var go = new GameObject("r");
            go.SetActive(false);
            var r = go.AddComponent<ElectricInputBooleanAction>();
            r.listenerOutputs = new List<ElectricReceiver.Listner> { new ElectricReceiver.Listner { listenerOutput = a }, new ElectricReceiver.Listner { listenerOutput = b } };
            r.actionOn = new UnityEngine.Events.UnityEvent();
            r.actionOff = new UnityEngine.Events.UnityEvent();
            var states = new List<bool>();
            r.actionOn.AddListener(() => states.Add(true));
            r.actionOff.AddListener(() => states.Add(false));
            go.SetActive(true);
            UnityEngine.Engine.Step();
            states.Clear();
            a.currentState = true;
            Assert.Equal(new[] { false }, states);
            r.UpdateInput(other, false);
            Assert.Single(states);
            b.currentState = true;
            Assert.Equal(new[] { false, true }, states);
            a.currentState = false;
            Assert.Equal(new[] { false, true, false }, states);
        }
    
        // J17: the hand-placed giant hands over to one prefab giant with its health, which walks to the fountain and
        // stomps it (20 a stomp) until it is destroyed, losing the level.
        [Fact]
        public void GiantStompsTheFountainUntilTheLevelIsLost()
        {
            Start("Demo Bosses");
            GiantFountain fountain = Find<GiantFountain>("GiantFountain");
            GameRun.Script("0.5 key Return\n1 quit");
            GiantHealth giant = Assert.Single(Object.FindObjectsOfType<GiantHealth>());
            Assert.Equal(600f, giant.health);
            Assert.True(PlayerScript.inGame);
            GameRun.Script("9 quit");
            Assert.Equal(0.5f, fountain.NormalisedHealth(), 3);
            GameRun.Script("12 quit");
            Assert.False(PlayerScript.inGame);
            Assert.Equal(PlayerScript.GameEndReason.GiantFountainDestroyed, PlayerScript.EndGameInformation.endReason);
        }

        // J17: before the first giant the witch walks into her anger area and casts; then a boss giant floats in (her
        // witchcontroler, or the park's WitchGiantSpawning, spawns it in the park), stomps the fountain and, with no
        // fountain left, the level is lost (WitchGiantSpawning's giant does the prefab's damage, witchcontroler's 100).
        [Theory]
        [InlineData("Demo Witch", 12)]
        [InlineData("Demo Witch Spawning", 24)]
        public void WitchCastsAndAGiantFloatsInAndStompsTheFountain(string scene, int stompSeconds)
        {
            Start(scene);
            GameRun.Script("0.5 key Return\n3.5 quit");
            Assert.Empty(Object.FindObjectsOfType<GiantController>());
            // Her spot in the area is random (the level seeds Random from the clock) and she heads home once the giant
            // comes: she is looked at after the walk to the area's far end, before the giant.
            GameRun.Script("1.8 quit");
            Assert.InRange(GameObject.Find("Witch").transform.position.x, 10f, 14f);
            Assert.Equal("cast", Find<Game.Animation.SpriteAnimation>("Witch").currentlyPlaying.id);
            GameRun.Script("1.5 quit");
            GiantHealth giant = Assert.Single(Object.FindObjectsOfType<GiantHealth>());
            Assert.True(giant.boss);
            GameRun.Script(stompSeconds + " quit");
            Assert.False(PlayerScript.inGame);
            Assert.Equal(PlayerScript.GameEndReason.GiantFountainDestroyed, PlayerScript.EndGameInformation.endReason);
        }

        // J17: the bunnies of two bunny rains (cheat) hop into the giant by the fountain and eat it: it melts into sweets,
        // and the last giant's death wins the level before the fountain falls.
        [Fact]
        public void GiantEatenByBunniesMeltsIntoSweets()
        {
            Start("Demo Bosses");
            GameRun.Script("0.5 key Return\n1 type makeitrain\n1.5 type makeitrain\n12 quit");
            Assert.Empty(Object.FindObjectsOfType<GiantHealth>());
            Assert.Contains(Object.FindObjectsOfType<Rigidbody2D>(), b => b.name.StartsWith("Sweet"));
            Assert.Equal(PlayerScript.GameEndReason.KilledAllBunnies, PlayerScript.EndGameInformation.endReason);
            Assert.True(PlayerScript.EndGameInformation.won);
        }

        // J17: the wizard's books fly out one by one around him; a soldier's hit makes him vanish upwards with them.
        [Fact]
        public void WizardBooksCircleHimAndAHitSendsHimAway()
        {
            Start("Demo Wizard");
            GameRun.Script("0.5 key Return\n1.2 click -1.5 -2.92\n2.5 drag 0 -4.2 7 -4.2\n3 quit");
            Assert.Equal(4, Object.FindObjectsOfType<WizardBookScript>().Length);
            GameRun.Script("5 quit");
            Assert.True(Find<WizardControlScript>("Wizard").hiding);
            Assert.True(GameObject.Find("Wizard").transform.position.y > 5f);
        }

        // J17: the ball boss pulls a bunny that enters it into orbit (no gravity) and fires it off when its button is on.
        [Fact]
        public void BallBossGrabsBunniesAndFiresThemWhenPowered()
        {
            Start("Demo Ball Boss");
            GameRun.Script("0.5 key Return\n1 quit");
            Game.AI.Health bunny = Object.FindObjectOfType<BunnyManager>().GetComponentInChildren<Game.AI.Health>();
            bunny.rigidBod.position = GameObject.Find("BallBoss").transform.position + Vector3.left;
            GameRun.Script("0.5 quit");
            Assert.Equal(0f, bunny.rigidBod.gravityScale);
            GameRun.Script("0.1 click -10 -1.4\n0.6 quit");
            Assert.Equal(1f, bunny.rigidBod.gravityScale);
            Assert.True(bunny.transform.position.x > -20f + 4f, bunny.transform.position.ToString());
        }

        // J17: the ultra bunny fires its first stream of bunnies at its first target (the target ball sits there), then
        // a soldier sent to it kills it and its death wins the level.
        [Fact]
        public void UltraBunnyFiresBunniesAndItsDeathWins()
        {
            Start("Demo Ultra Bunny");
            GameRun.Script("0.5 key Return\n1.2 click -1.5 -2.92\n2.5 drag 0 -4.2 20 -4.2\n5 quit");
            Assert.True(Object.FindObjectOfType<BunnyManager>().GetComponentsInChildren<Game.AI.Health>().Length >= 20);
            Assert.Equal(5f, Object.FindObjectOfType<UltraBunnyTargetAnimation>().transform.position.x, 1);
            GameRun.Script("12 quit");
            Assert.Null(Object.FindObjectOfType<UltraBunnyController>());
            Assert.False(PlayerScript.inGame);
            Assert.Equal(PlayerScript.GameEndReason.KilledAllBunnies, PlayerScript.EndGameInformation.endReason);
            Assert.True(PlayerScript.EndGameInformation.won);
        }

        // J17: the wizard boss is no bunny: its start-up keeps it in place (it used to run the hand-placed-bunny start-up
        // and destroy itself), and a hit only raises OnGotHit.
        [Fact]
        public void WizardStaysAndOnlyReportsHits()
        {
            UnityEngine.Engine.Reset();
            GameObject wizard = new GameObject("Wizard");
            wizard.SetActive(false);
            new GameObject("Staff").transform.SetParent(wizard.transform);
            wizard.AddComponent<SpriteRenderer>();
            wizard.AddComponent<Rigidbody2D>();
            WizardHealth health = wizard.AddComponent<WizardHealth>();
            health.maxHealth = health.health = 10;
            health.OnGotHit = new UnityEngine.Events.UnityEvent();
            int hits = 0;
            health.OnGotHit.AddListener(() => hits++);
            wizard.SetActive(true);
            UnityEngine.Engine.Step();
            UnityEngine.Engine.Step();
            Assert.True(health != null);
            Assert.Equal(0, wizard.transform.childCount);
            health.Damage(50, Vector2.up);
            Assert.Equal(1, hits);
            Assert.Equal(10, health.health);
        }

        // J17: hurt by a soldier whose flag is then pulled back, the ultra bunny spits 2 queen bunnies with every attack
        // (its full-health milestone); 10 s after a queen arrives she breeds (QueenBunnyBreeding.PoopBunnies runs to its end).
        [Fact]
        public void UltraBunnySpitsQueensThatBreed()
        {
            Start("Demo Ultra Bunny");
            GameRun.Script("0.5 key Return\n1.2 click -1.5 -2.92\n2.5 drag 0 -4.2 20 -4.2\n12 drag 20 -4.2 8 -4.2\n14 quit");
            UltraBunnyController boss = Object.FindObjectOfType<UltraBunnyController>();
            Assert.True(boss.health.NormalisedHealth() < 1);
            List<Game.Animal.QueenBunnyBreeding> queens = new List<Game.Animal.QueenBunnyBreeding>(Game.Animal.QueenBunnyBreeding.instances);
            Assert.Equal(2, queens.Count);
            Dictionary<Game.Animal.QueenBunnyBreeding, float> arrived = new Dictionary<Game.Animal.QueenBunnyBreeding, float>();
            // A queen breeds only at rest; the heap of bunnies the boss fires, where the queens land, keeps jostling
            // them: they are set down apart on open ground at the left end.
            for (int i = 0; i < queens.Count; i++)
            {
                arrived[queens[i]] = queens[i].timeOfLastBreed;
                queens[i].queenHealth.rigidBod.position = new Vector2(-30 - 3 * i, Host.Level.groundY + 0.6f);
                queens[i].queenHealth.rigidBod.velocity = Vector2.zero;
            }
            GameRun.Script("12 quit");
            Assert.True(PlayerScript.inGame);
            Assert.True(Game.Animal.QueenBunnyBreeding.instances.Count > 2);
            // Her breeding (its animation, then the six bunnies 0.1 s apart) may still be under way: waited for, bounded.
            for (float end = Time.time + 3; Time.time < end && !queens.Exists(q => q != null && q.timeOfLastBreed >= arrived[q] + 10); )
                UnityEngine.Engine.Step();
            Assert.Contains(queens, q => q != null && q.timeOfLastBreed >= arrived[q] + 10);
        }

        // J17: bunnies that reach the witch where she casts eat her (witchhealth), and her death wins the level.
        [Fact]
        public void WitchEatenByBunniesWinsTheLevel()
        {
            Start("Demo Witch");
            GameRun.Script("0.5 key Return\n3.5 quit");
            // Her spot in the area is random and she walks there: the bunnies are put by her once she casts there.
            Game.Animation.SpriteAnimation witch = Find<Game.Animation.SpriteAnimation>("Witch");
            for (int i = 0; i < 300 && (witch.currentlyPlaying == null || witch.currentlyPlaying.id != "cast"); i++)
                UnityEngine.Engine.Step();
            Assert.Equal("cast", witch.currentlyPlaying.id);
            for (int i = 0; i < 4; i++)
                BunnyManager.SpawnNew(new Vector2(GameObject.Find("Witch").transform.position.x, Host.Level.groundY + 0.3f));
            GameRun.Script("1 quit");
            Assert.Null(GameObject.Find("Witch"));
            Assert.False(PlayerScript.inGame);
            Assert.Equal(PlayerScript.GameEndReason.KilledAllBunnies, PlayerScript.EndGameInformation.endReason);
            Assert.True(PlayerScript.EndGameInformation.won);
        }

        // J16: the right ship's lever dragged along its track (stretched over the lake) to its left end; the boat follows.
        [Fact]
        public void ShipSliderDragMovesTheBoat()
        {
            Start("Demo Ship");
            GameRun.Script("0.5 key Return\n7 drag 22 -1.42 16 -1.42\n10 quit");
            Assert.Equal(16.5f, GameObject.Find("ShipSlider").transform.position.x, 1);
            Assert.Equal(16.5f, GameObject.Find("SliderShipBoat").transform.position.x, 1);
        }
    }
}
