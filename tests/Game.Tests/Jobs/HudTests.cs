using System.Linq;
using Game.AI;
using UnityEngine;
using Xunit;

namespace Game.Tests.Jobs
{
    // The level's HUD (host/Scenes/Hud.cs, in the UI scene every level loads), the health bars, range indicators and
    // smell marks of units and flags, the wizard's boss bar and crystal ball, and a cinematic's cut-off bars.
    public class HudTests
    {
        // J12/J19/J21: the counter (hidden) and the meter follow the bunny count and the minimap marks each bunny; 100
        // more bunnies (makeitrain) pass half the cap: an alarm shows the counter, drops the alert arrow in and flashes
        // red, and the marks hide; 200 more lose the level: the meter flies up and left and bursts, and the bottom bar
        // slides away for the end screen.
        [Fact]
        public void HudFollowsTheBunniesAlarmsAndBlowsUpOnTooMany()
        {
            LevelContentTests.Start("FarmLand");
            GameRun.Script("0.3 key Return\n1 quit");
            RabitCounterIndicator counter = Object.FindObjectOfType<RabitCounterIndicator>();
            RabitIndicatorSlider meter = RabitIndicatorSlider.instance;
            int bunnies = BunnyManager.numberOfBunniesOfAllTypes;
            Assert.Equal("Rabbit Population\n" + bunnies, counter.text.text);
            Assert.Equal(0f, counter.canvasGroup.alpha);
            Assert.Equal(Mathf.Lerp(meter.min.position.x, meter.max.position.x, bunnies / 250f), meter.transform.position.x, 0);
            SpriteRenderer[] marks = Object.FindObjectOfType<MiniMapBunnyMarker>().spriteRends;
            Assert.Equal(bunnies, marks.Count(m => m.enabled));
            Assert.Equal(BunnyManager.GetBunnyOfAllTypes(0).transform.position.x, marks[0].transform.position.x, 0);

            GameRun.Script("2 type makeitrain\n2.7 quit");
            Assert.Equal(1f, counter.canvasGroup.alpha);
            Assert.Equal(190f, PopupPopulationAlert.instance.transform.localPosition.y, 0);
            Assert.True(HurtScreenEffect.instance.image.color.a > 0);
            Assert.DoesNotContain(marks, m => m.enabled);

            Vector3 start = meter.transform.localPosition;
            GameRun.Script("0.1 type makeitrain\n0.3 type makeitrain\n1.4 quit");
            Assert.Equal(PlayerScript.GameEndReason.TooManyBunnies, PlayerScript.EndGameInformation.endReason);
            Assert.True(meter.transform.localPosition.x < start.x && meter.transform.localPosition.y > start.y + 150, meter.transform.localPosition.ToString());
            Assert.False(meter.GetComponent<UnityEngine.UI.Image>().enabled);
            GameRun.Script("2 quit");
            Assert.Equal(-100f, ((RectTransform)BottomUI.instance.transform).anchoredPosition.y, 0);
        }

        // J11/J14/J15: a bought carrot man's flag carried shows the arrows of its attraction range around him and his
        // smell marks; the catapult's flag carried shows its bomb's range circle, gone half a second later; bunnies
        // eating the carrot man empty the segments of his health bar.
        [Fact]
        public void FlagsShowTheirRangesAndTheCarrotManHisSmellAndHealth()
        {
            LevelContentTests.Start("Demo Upgrades");
            GameRun.Script("0.5 key Return\n1.2 click 0.5 -2.92\n2 drag 0 -4.2 4 -4.2\n2.2 quit");
            EatableCarrotPerson carrot = Object.FindObjectOfType<EatableCarrotPerson>();
            CarrotRangeIndicator arrows = carrot.GetComponent<FlagManager>().flag.GetComponentInChildren<CarrotRangeIndicator>();
            Assert.True(arrows.leftPointingArrow.sharedMaterial.color.a > 0.5f);
            Assert.Equal(carrot.transform.position.x, arrows.transform.position.x, 1);
            CarrotSmellVisual smell = carrot.GetComponentInChildren<CarrotSmellVisual>();
            Assert.All(smell.smellVisuals, v => Assert.True(v.leftVisual.spriteRend.color.a > 0));

            GameRun.Script("0.1 drag -10 -4.2 -12 -4.2\n0.3 quit");
            BombRangeIndicator circle = Object.FindObjectOfType<BombRangeIndicator>();
            Assert.InRange(circle.transform.localScale.x, 4.4f, 5.6f);
            GameRun.Script("0.6 quit");
            Assert.Null(Object.FindObjectOfType<BombRangeIndicator>());

            for (int i = 0; i < 30; i++)
                BunnyManager.SpawnNew(new Vector2(carrot.transform.position.x + (i % 5 - 2) * 0.3f, Host.Level.groundY + 0.3f), BunnyStage.Grown);
            for (int i = 0; i < 1200 && carrot.NormalisedHealth() > 0.5f; i++)
                UnityEngine.Engine.Step();
            GameRun.Script("0.2 quit");
            UnitHealthDisplayer bar = carrot.GetComponentInChildren<UnitHealthDisplayer>();
            Assert.Contains(bar.bars, b => b.sprite == null);
            Assert.Contains(bar.bars, b => b.sprite == bar.activeSprite);
            Assert.Equal(carrot.transform.position.x, bar.transform.position.x, 1);
        }

        // J17/J18: the wizard's timed level: the boss bar hides the clock and its fill grows with the level time, its
        // sparkle at half time; the crystal ball's stage follows the time; at the end the level is won, the logo turns
        // and the crystal shows its victory stage.
        [Fact]
        public void WizardBarAndCrystalFollowTheLevelTime()
        {
            LevelContentTests.Start("Demo Wizard");
            GameRun.Script("0.5 key Return\n8.5 quit");
            Assert.Null(Object.FindObjectOfType<Game.UI.UITimer>());
            WizardBossBar bar = WizardBossBar.instnace;
            Transform fill = bar.GetComponentInChildren<ResizableMesh>().transform;
            Assert.Equal(4 * PlayerScript.timerNormTime, fill.localScale.y, 1);
            SpriteRenderer crystal = GameObject.Find("CrystalBall").GetComponent<SpriteRenderer>();
            Assert.Equal("Second0", crystal.sprite.name);
            Assert.Null(GameObject.Find("HalfwaySparkle"));
            GameRun.Script("8 quit");
            Assert.Equal("Third0", crystal.sprite.name);
            Assert.NotNull(GameObject.Find("HalfwaySparkle"));
            GameRun.Script("4.5 quit");
            Assert.True(PlayerScript.EndGameInformation.won);
            Assert.Equal("Victory0", crystal.sprite.name);
            Assert.Equal("LogoOnWin", bar.logo.sprite.name);
            Assert.Equal(4f, fill.localScale.y, 2);
        }

        // J20: while the cinematic moves the camera its cut-off bars grow to full height and the bottom bar (with the
        // minimap window) slides away; a second after the camera's stop both are back.
        [Fact]
        public void CinematicCutsOffTheActionAndHidesTheBottomBar()
        {
            LevelContentTests.Start("Demo Cinematic");
            GameRun.Script("0.3 key Return\n1.5 quit");
            Assert.All(ActionCutoff.instance.transform.Cast<Transform>(), t => Assert.Equal(ActionCutoff.maxScale, t.localScale.y));
            Assert.Equal(-100f, MiniMapBounds.offset, 0);
            GameRun.Script("4 quit");
            Assert.All(ActionCutoff.instance.transform.Cast<Transform>(), t => Assert.Equal(0f, t.localScale.y));
            Assert.Equal(0f, MiniMapBounds.offset, 0);
        }
    }
}
