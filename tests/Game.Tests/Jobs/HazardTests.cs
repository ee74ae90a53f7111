using System.Linq;
using Game.AI;
using Game.Animal;
using UnityEngine;
using Xunit;

namespace Game.Tests.Jobs
{
    // Special bunnies (J12) and level hazards (J16) on their demonstration levels (host/Scenes/LevelHazards.cs).
    public class HazardTests
    {
        internal static Health[] Bunnies()
        {
            return Object.FindObjectOfType<BunnyManager>().GetComponentsInChildren<Health>();
        }

        static void StepFor(float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end; )
                UnityEngine.Engine.Step();
        }

        // J12: the starting bunnies keep out of the spawner's avoidance area; the pickup rides the bunny it fell on; the
        // fart gives a grown bunny in its way a baby; the rage makes bunnies hop 1.7 times as far. The soldiers: the shield
        // aura cuts a sword hit on the shield bunny to 30%; the small queen bursts into 8 babies; the face eater stops a
        // soldier and eats it, leaving a copy of itself; the face bomber leaps at the soldier. The big queen hops into
        // the water and 8 queens burst out of it.
        [Fact]
        public void SpecialBunniesShieldPopEatAndBreed()
        {
            LevelContentTests.Start("Demo Special Bunnies");
            try
            {
                GameRun.Script("0.5 key Return\n0.6 quit");
                Assert.All(Bunnies(), b => Assert.True(b.transform.position.x > 16f, "starting bunny at " + b.transform.position.x));
                QueenHealth shielded = LevelContentTests.Find<QueenHealth>("ShieldBunny");
                QueenHealth smallQueen = LevelContentTests.Find<QueenHealth>("SmallQueen");
                QueenHealth bigQueen = LevelContentTests.Find<QueenHealth>("BigQueen");
                FaceEaterBunny eater = LevelContentTests.Find<FaceEaterBunny>("FaceEaterBunny");
                FaceBomberBunny bomber = LevelContentTests.Find<FaceBomberBunny>("FaceBomberBunny");
                float shieldHits = 0;
                int poppedBabies = -1, poppedQueens = -1;
                UnitMovement caught = null;
                bool bomberLeapt = false;
                System.Action step = () =>
                {
                    UnityEngine.Engine.Step();
                    if (shielded)
                        shieldHits = (shielded.maxHealth - shielded.health) / (5.5f * 0.3f);
                    if (poppedBabies < 0 && !smallQueen)
                        poppedBabies = Bunnies().Count(b => b.ageHandler.timeOfBirth > Time.fixedTime - 0.05f);
                    if (poppedQueens < 0 && !bigQueen)
                        poppedQueens = Object.FindObjectsOfType<QueenHealth>().Count(q => q.name == "QueenBunny(Clone)");
                    if (ReferenceEquals(caught, null) && eater && eater.currentlyEating)
                        caught = eater.currentlyEating;
                    bomberLeapt |= bomber && bomber.movementManager.currentMovementController == bomber;
                };
                GameRun.Script("0.1 click -1.5 -2.92\n1.3 drag 0 -4.2 10 -4.2\n1.5 click -1.5 -2.92\n2.7 drag 0 -4.2 -6 -4.2\n2.8 quit");

                // A grown bunny still ahead of the fart (the one placed at x 33), held further on until the fart has passed it.
                float fartX = Object.FindObjectOfType<SpecialFart>().transform.position.x;
                Health grown = Bunnies().Where(b => b.ageHandler.stage == BunnyStage.Grown && b.transform.position.x > fartX + 2).OrderBy(b => Mathf.Abs(b.transform.position.x - 33)).First();
                Vector2 spot = new Vector2(30, Host.Level.groundY + 0.25f);
                bool baby = false;
                SpecialFart fart = null;
                for (float end = Time.time + 8; Time.time < end && !(fart && fart.transform.position.x > spot.x + 2); fart = Object.FindObjectOfType<SpecialFart>())
                {
                    grown.rigidBod.position = spot;
                    grown.rigidBod.velocity = Vector2.zero;
                    step();
                    baby |= Bunnies().Any(b => b != grown && b.ageHandler.stage == BunnyStage.Baby && ((Vector2)b.transform.position - spot).magnitude < 0.6f);
                }
                Assert.True(baby, "no baby where the fart passed the grown bunny");

                Transform pickup = GameObject.Find("ShieldPickup").transform;
                Assert.NotNull(pickup.parent.GetComponent<Health>());
                Assert.Equal(0.6f, pickup.localPosition.y, 3);

                for (float end = Time.time + 20; Time.time < end && (shieldHits < 2.5f || poppedBabies < 0 || poppedQueens < 0 || ReferenceEquals(caught, null) || caught); )
                    step();
                // Each sword hit (5.5) took 30% off the shield bunny, which stood more of them than the two that kill a
                // plain bunny of its health.
                Assert.True(shieldHits > 2.5f, shieldHits + " hits");
                Assert.Equal(Mathf.Round(shieldHits), shieldHits, 2);
                Assert.True(poppedBabies >= 8, poppedBabies + " babies");
                Assert.Equal(8, poppedQueens);
                Assert.False(ReferenceEquals(caught, null), "the face eater caught no unit");
                Assert.False(caught, "the caught unit is not eaten");
                Assert.Contains(Object.FindObjectsOfType<FaceEaterBunny>(), e => e.name == "FaceEaterBunny(Clone)");
                Assert.True(bomberLeapt, "the face bomber did not leap");
                Assert.Equal(1.7f, BunnyRandomMovement.hopPowerMulti);
            }
            finally
            {
                // The rage's end (its OnDestroy) is not sent to a reset engine.
                BunnyRandomMovement.hopPowerMulti = 1f;
            }
        }

        // J16: a bunny over the gap falls to the death zone; the water, the spike biter (its jaws turn toward it) and the
        // totem beam kill the ones put on them; a bunny dropped through the splitter's laser is copied twice.
        [Fact]
        public void TrapsKillBunniesAndTheSplitterCopiesThem()
        {
            LevelContentTests.Start("Demo Traps");
            GameRun.Script("0.5 key Return\n0.6 quit");
            Health[] bunnies = Bunnies();
            Vector2[] traps = { new Vector2(-30, Host.Level.groundY + 1), new Vector2(-20, Host.Level.groundY + 0.3f),
                new Vector2(-11.6f, Host.Level.groundY + 0.3f), new Vector2(14, Host.Level.groundY + 1.6f) };
            bool[] killed = new bool[traps.Length];
            for (int i = 0; i < traps.Length; i++)
            {
                bunnies[i].rigidBod.position = traps[i];
                bunnies[i].rigidBod.velocity = Vector2.zero;
            }
            for (float end = Time.time + 2.5f; Time.time < end && killed.Contains(false); UnityEngine.Engine.Step())
                for (int i = 0; i < traps.Length; i++)
                    killed[i] |= !bunnies[i].gameObject.activeSelf;
            Assert.All(killed, Assert.True);
            Assert.NotEqual(0f, GameObject.Find("Jaws").transform.eulerAngles.z);

            Health split = Bunnies()[0];
            int before = BunnyManager.numberOfBunnies;
            split.rigidBod.position = new Vector2(26, Host.Level.groundY + 2.5f);
            split.rigidBod.velocity = Vector2.zero;
            StepFor(0.3f);
            Assert.True(BunnyManager.numberOfBunnies >= before + 2, before + " -> " + BunnyManager.numberOfBunnies);
            Assert.Contains(Object.FindObjectsOfType<OneTimeAnimation>(), a => a.name == "SplitterParticle(Clone)" && Mathf.Abs(a.transform.position.x - 26) < 1);
        }

        // J16: the fan and furnace resizers hand their devices the rotators and leave; a drag on the fan's ring turns the
        // fan, a press inside the trampoline's ring does not turn it; a soldier standing on the speedy elevator lifts it
        // to the landing and walking off lets it down; the flag ship sails after its flag.
        [Fact]
        public void MachinesFollowTheirHandlesUnitsAndFlags()
        {
            LevelContentTests.Start("Demo Machines");
            GameRun.Script("0.5 key Return\n0.6 quit");
            Assert.Null(Object.FindObjectOfType<FanResizer>());
            Assert.Null(Object.FindObjectOfType<FurnaceResizer>());
            Assert.Same(LevelContentTests.Find<StructureRotator>("FanRotator"), Object.FindObjectOfType<Fan>().structureRotator);
            Assert.Same(LevelContentTests.Find<StructureRotator>("FurnaceRotator"), Object.FindObjectOfType<Furnace>().structureRotator);
            Assert.NotNull(LevelContentTests.Find<ShrinkOnDeath>("FanDevice"));
            Assert.NotNull(LevelContentTests.Find<ShrinkOnDeath>("FurnaceDevice"));

            GameRun.Script("0.1 drag -30 -1.92 -32.5 -4.42\n0.4 click -20 -3.5\n0.5 click -1.5 -2.92\n1.7 drag 0 -4.2 8 -4.2\n2.1 drag 30 -7.6 20 -7.6\n9 quit");
            Assert.True(Object.FindObjectOfType<Fan>().transform.up.x < -0.5f, "fan blows " + Object.FindObjectOfType<Fan>().transform.up);
            Assert.Equal(0f, GameObject.Find("TrampolineStructure").transform.eulerAngles.z);
            Transform elevator = GameObject.Find("SpeedyElevator").transform;
            Assert.Equal(Host.Level.groundY + 4, elevator.position.y, 2);
            Assert.Equal(24.5f, GameObject.Find("FlagShipBoat").transform.position.x, 1);

            GameRun.Script("0.1 drag 8.2 -0.2 16 -0.2\n5 quit");
            Assert.Equal(Host.Level.groundY, elevator.position.y, 2);
        }
    }
}
