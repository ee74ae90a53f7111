using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests.Jobs
{
    // J32 (helper HH): the pit builder and a trailer helper in the "Demo Builders" level; the layout "Demo Base Layout"
    // makes at load.
    [Collection("Engine")]
    public class MakerToolsTests
    {
        // Size 5 with a bridge either side: two start pieces of 2 plus 5 tiles make a pit 9 wide; the left bridge
        // gets the odd tile, both stand raised until the button (cost 50) is bought, then lie across: the left one ends
        // half a unit past the pit centre (its last piece starts at centre - 0.5), the right one reaches back to meet it.
        // The lava pit far east holds its lava. The level's background manager shows its hidden hills and a large moon.
        [Fact]
        public void PitCreatorLaysPitWithBridgesThatTheButtonLowers()
        {
            GameRun.Start("Demo Builders");
            GameRun.Script("0.3 key Return\n0.6 dump");
            Transform background = Object.FindObjectOfType<BackgroundManager>().transform;
            Assert.True(background.Find("Hills").gameObject.activeSelf);
            Assert.Equal(BackgroundManager.GetSunSprite(BackgroundManager.LevelSpecificStuff.SunType.MoonLarge), background.Find("sun").GetComponent<SpriteRenderer>().sprite);
            Pit pit = GameObject.Find("PitCreator").GetComponentInChildren<Pit>();
            Assert.NotNull(GameObject.Find("LavaPitCreator").GetComponentInChildren<WaterControl>());
            Assert.Equal(Host.MakerTools.pitX - 4.5f, pit.pitBound.min, 3);
            Assert.Equal(Host.MakerTools.pitX + 4.5f, pit.pitBound.max, 3);
            Assert.Null(Object.FindObjectOfType<PitCreator>());
            Assert.Null(Object.FindObjectOfType<BridgeInstance>());
            Bridge[] swings = Object.FindObjectsOfType<Bridge>().OrderBy(b => b.transform.position.x).ToArray();
            Assert.Equal(new[] { 5, 4 }, swings.Select(b => b.transform.childCount));
            Assert.Equal(pit.pitBound.min, swings[0].transform.position.x, 3);
            Assert.Equal(pit.pitBound.max, swings[1].transform.position.x, 3);
            Assert.True(swings.All(b => b.transform.GetChild(b.transform.childCount - 1).position.y > -2f));
            // The ground is split round the pit: none of its pieces lies under it.
            Assert.DoesNotContain(Object.FindObjectOfType<GroundSpriteCreator>().groundPieces.Select(g => g.GetComponent<BoxCollider2D>().bounds),
                b => b.min.x < Host.MakerTools.pitX && b.max.x > Host.MakerTools.pitX);

            GameRun.Script("0.1 click " + Host.MakerTools.pitX + " -2.92\n2.5 dump");
            Assert.Equal(50f, PlayerScript.currentGold);
            Assert.Equal(Host.MakerTools.pitX - 0.5f, swings[0].transform.GetChild(4).position.x, 2);
            Assert.Equal(Host.MakerTools.pitX + 1.5f, swings[1].transform.GetChild(3).position.x, 2);
        }

        // The orbit trailer rings 12 bunnies round the body; Space sends one toward the camera and drops the body's
        // last animation frame.
        [Fact]
        public void OrbitTrailerRingsBunniesAndSpaceSendsOneToTheCamera()
        {
            GameRun.Start("Demo Builders");
            GameRun.Script("0.3 key Return\n0.5 dump");
            Transform body = GameObject.Find("OrbitingBody").transform;
            Assert.Equal(12, body.GetComponentsInChildren<TrailerOrbitingBunnies>().Length);
            Assert.False(GameObject.Find("OrbitingBunny"));
            CameraSeekingBunny seeker = body.GetComponentInChildren<CameraSeekingBunny>();
            Assert.False(seeker.enabled);

            GameRun.Script("0.1 key Space\n1 dump");
            Assert.True(seeker.enabled);
            Assert.True(seeker.transform.localScale.x > 1.2f);
            Assert.Equal(2, body.GetComponent<LoopedAnimation>().animationParts.Count);
        }

        // At load the base spawner lays out, by its seed, the two farm houses and three huts in the camera's range, each
        // house moved away from its farm: the same on every start. The signpost parked above the castle stands at its
        // target, its z kept.
        [Fact]
        public void BaseLayoutBySeedAndSignpostAtItsTarget()
        {
            float[][] layouts = new float[2][];
            for (int run = 0; run < 2; run++)
            {
                GameRun.Start("Demo Base Layout");
                GameRun.Script("0.3 key Return\n0.5 quit");
                BaseObject[] placed = Object.FindObjectsOfType<BaseObject>().OrderBy(b => b.transform.position.x).ToArray();
                Assert.Equal(5, placed.Length);
                Assert.Equal(2, placed.OfType<Game.AI.FarmBaseObject>().Count());
                Assert.All(placed, b => Assert.InRange(b.transform.position.x, -40f, 40f));
                Assert.All(placed.OfType<Game.AI.FarmBaseObject>(), f => Assert.True(Mathf.Abs(f.farm.centerXPosition - f.transform.position.x) > 5));
                layouts[run] = placed.Select(b => b.transform.position.x).ToArray();
            }
            Assert.Equal(layouts[0], layouts[1]);
            Assert.Equal(new Vector3(Host.MakerTools.signpostX, Host.Level.groundY + 1, 0.5f), GameObject.Find("Signpost").transform.position);
        }
    }
}
