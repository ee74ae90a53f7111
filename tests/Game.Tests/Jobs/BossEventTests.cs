using System.Linq;
using Game.AI;
using UnityEngine;
using Xunit;

namespace Game.Tests.Jobs
{
    // The bosses' attacks and the timed events of the boss and wave levels (host/Scenes/BossEvents.cs): the wizard's
    // bunny launcher, the shaman's hundred and curse, the witch's ball, the carrot missiles (J17) and the bunny rain (J18).
    public class BossEventTests
    {
        // J17: the wizard fires a baby bunny up and to his right, then another; 2 s after the second it bursts into
        // 3 grown bunnies.
        [Fact]
        public void WizardLaunchesBunniesThatBurstInTheAir()
        {
            GameRun.Start("Demo Wizard");
            GameRun.Script("0.5 key Return\n2.2 quit");
            Health launched = Assert.Single(HazardTests.Bunnies());
            Assert.True(launched.rigidBod.velocity.x > 0 && launched.transform.position.x > 8.5f, launched.transform.position.ToString());
            Assert.Equal(BunnyStage.Baby, launched.ageHandler.stage);
            GameRun.Script("3.8 quit");
            Assert.Equal(4, BunnyManager.numberOfBunniesOfAllTypes);
            Assert.Equal(3, HazardTests.Bunnies().Count(b => b.ageHandler.stage == BunnyStage.Grown));
        }

        // J17: from 1 s the shaman's hundred lights spawn effects one by one on a ring round him, each dropping a
        // bunny; from 1.5 s his curse drops bunnies under the mouse.
        [Fact]
        public void ShamanSummonsHisHundredAndCursesTheMouse()
        {
            GameRun.Start("Demo Shaman");
            GameRun.Script("0.5 key Return\n1 click 3 2\n1.4 quit");
            Assert.Empty(HazardTests.Bunnies());
            GameRun.Script("1.2 quit");
            // The lit effects lie on one ring (6 round the spot he flew over at 1 s).
            Vector2[] effects = Object.FindObjectsOfType<OneTimeAnimation>().Where(a => a.name == "ShamanSpawnEffect(Clone)").Select(a => (Vector2)a.transform.position).ToArray();
            Assert.True(effects.Length >= 3, effects.Length + " effects");
            Assert.All(effects, e => Assert.All(effects, f => Assert.True(Vector2.Distance(e, f) <= 12)));
            Health[] bunnies = HazardTests.Bunnies();
            Assert.InRange(bunnies.Count(b => Mathf.Abs(b.transform.position.x - 3) < 0.01f), 2, 4);
            Assert.True(bunnies.Count(b => Mathf.Abs(b.transform.position.x - 3) > 1) >= 3, bunnies.Length + " bunnies");
        }

        // J17: 2 s in, the witch's ball leaves her hand for the castle; near it, it turns back to where it left; at
        // 8 s it is gone.
        [Fact]
        public void WitchBallGoesToTheCastleAndComesBack()
        {
            GameRun.Start("Demo Witch");
            GameRun.Script("0.5 key Return\n2.4 quit");
            Transform ball = GameObject.Find("WitchBall").transform;
            Vector3 inHand = ball.position;
            float nearest = float.MaxValue;
            for (float end = Time.time + 2; Time.time < end; UnityEngine.Engine.Step())
                nearest = Mathf.Min(nearest, Vector2.Distance(ball.position, new Vector2(0, Host.Level.groundY)));
            Assert.InRange(nearest, 4f, 5f);
            GameRun.Script("2 quit");
            Assert.InRange(ball.position.x, inHand.x - 1, inHand.x);
            Assert.True(GameObject.Find("Witch").transform.position.x < ball.position.x - 5);
            GameRun.Script("3 quit");
            Assert.Null(GameObject.Find("WitchBall"));
        }

        // J17: a soldier sent towards the witch's tower brings her out and a row of carrot missiles down: he is gone and a
        // carrot stands where he was; then she goes home.
        [Fact]
        public void CarrotMissilesTurnTheSoldierIntoACarrot()
        {
            GameRun.Start("Demo Witch Tower");
            GameRun.Script("0.5 key Return\n1 click -1.5 -2.92\n2.5 drag 0 -4.2 14 -4.2\n6 quit");
            Transform witch = GameObject.Find("Witch").transform;
            GameRun.Script("1.8 quit");
            Assert.True(witch.position.x < 18, witch.position.ToString());
            Assert.Contains(Object.FindObjectsOfType<CarrotMissile>(), m => m.transform.position.y > 0);
            GameRun.Script("2 quit");
            Assert.Null(GameObject.Find("NewSoldier(Clone)"));
            Transform carrot = Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "SoldierToCarrot(Clone)");
            Assert.InRange(carrot.position.x, 8f, 14f);
            Assert.Equal(Host.Level.groundY, carrot.position.y, 2);
            GameRun.Script("4 quit");
            Assert.Equal(20f, witch.position.x, 1);
        }

        // J18: from 1 s bunnies rain over the band at x 14..26 and the count rises; at 2 s the archer's post stands an
        // archer on the ground below it.
        [Fact]
        public void BunniesRainAndTheArchersPostGetsItsArcher()
        {
            GameRun.Start("Demo Bunny Rain");
            GameRun.Script("0.5 key Return\n1.4 quit");
            Assert.Empty(HazardTests.Bunnies());
            Assert.Null(GameObject.Find("Archer(Clone)"));
            GameRun.Script("2 quit");
            Health[] bunnies = HazardTests.Bunnies();
            Assert.InRange(bunnies.Length, 5, 8);
            Assert.All(bunnies, b => Assert.InRange(b.transform.position.x, 10f, 30f));
            Assert.Equal(new Vector2(12, Host.Level.groundY), (Vector2)GameObject.Find("Archer(Clone)").transform.position);
            GameRun.Script("9.5 quit");
            int count = BunnyManager.numberOfBunniesOfAllTypes;
            Assert.True(count > 20, count + " bunnies");
        }

        // J18: a timed event set to stop on a loss (disableOnLose) fires in play: the rain starts at 1 s. Once the level
        // is lost (the end's slow motion still runs the clock), the archer's post does not come on at 2 s.
        [Fact]
        public void TimedEventSetToStopOnALossFiresUntilTheLoss()
        {
            GameRun.Start("Demo Bunny Rain");
            Object.FindObjectOfType<EventAfterTime>().disableOnLose = true;
            GameRun.Script("0.5 key Return\n1.8 quit");
            Assert.NotNull(GameObject.Find("BunnyRain"));
            GameRun.Script("0.1 type loseloselose\n0.2 quit");
            Assert.False(PlayerScript.inGame);
            GameRun.Script("8 quit");
            Assert.True(Time.time > 2.5f, Time.time.ToString());
            Assert.Null(GameObject.Find("Archer(Clone)"));
        }
    }
}
