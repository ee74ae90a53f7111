using System.Collections.Generic;
using Game.AI;
using Game.AI.Upgrades;
using Game.Animation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game's own behaviours that src/ lacked: unit walking, looped frames, bridges, popups and
    // the upgrade base.
    public class ComponentTests
    {
        [Fact]
        public void UnitWalksToItsFlagAndStops()
        {
            UnityEngine.Engine.Reset();
            UnitMovement.speedMulti = 1;

            // Inactive holders keep FlagManager and DropScript from building real flags.
            var holder = new GameObject("holder");
            holder.SetActive(false);
            var flagManager = holder.AddComponent<FlagManager>();
            var flagObj = new GameObject("flag");
            flagObj.SetActive(false);
            flagManager.flag = flagObj.AddComponent<DropScript>();
            flagObj.transform.position = new Vector3(5, 0, 0);

            var unit = new GameObject("unit");
            unit.AddComponent<SpriteRenderer>();
            var movement = unit.AddComponent<UnitMovement>();
            movement.autoGround = false;
            movement.speed = 2;
            movement.flagManager = flagManager;
            unit.AddComponent<GenericMovement>();

            UnityEngine.Engine.RunSeconds(1f);
            Assert.InRange(unit.transform.position.x, 1.7f, 2.3f);
            Assert.True(movement.walking);
            Assert.False(movement.spriteRend.flipX);

            UnityEngine.Engine.RunSeconds(3f);
            Assert.Equal(5f, unit.transform.position.x, 3);
            Assert.False(movement.walking);

            // A flag moved behind the unit turns it around.
            flagObj.transform.position = new Vector3(4, 0, 0);
            UnityEngine.Engine.RunSeconds(0.2f);
            Assert.True(movement.spriteRend.flipX);
            Assert.True(unit.transform.position.x < 5f);
        }

        [Fact]
        public void LoopedAnimationCyclesItsFrames()
        {
            UnityEngine.Engine.Reset();
            var a = Resources.Load<Sprite>("Tests/FrameA");
            var b = Resources.Load<Sprite>("Tests/FrameB");

            var obj = new GameObject("anim");
            var rend = obj.AddComponent<SpriteRenderer>();
            var anim = obj.AddComponent<LoopedAnimation>();
            anim.animationParts = new List<SpriteFrame> { new SpriteFrame(0.1f, a), new SpriteFrame(0.1f, b) };

            UnityEngine.Engine.RunSeconds(0.05f);
            Assert.Same(a, rend.sprite);
            UnityEngine.Engine.RunSeconds(0.1f);
            Assert.Same(b, rend.sprite);
            UnityEngine.Engine.RunSeconds(0.1f);
            Assert.Same(a, rend.sprite);
            Assert.InRange(anim.timePassed, 0f, 0.2f);

            // Half speed keeps the second frame up twice as long.
            anim.ResetTime();
            anim.speedMulti = 0.5f;
            UnityEngine.Engine.RunSeconds(0.25f);
            Assert.Same(b, rend.sprite);
        }

        [Fact]
        public void BridgeLowersAndRaises()
        {
            UnityEngine.Engine.Reset();
            var managerObj = new GameObject("pit");
            var manager = managerObj.AddComponent<BridgeManager>();
            manager.bridgeType = PitCreator.BridgeType.LeftBridge;
            manager.speed = 1;

            var bridgeObj = new GameObject("bridge");
            bridgeObj.transform.SetParent(managerObj.transform);
            bridgeObj.AddComponent<Rigidbody2D>();
            var bridge = bridgeObj.AddComponent<Bridge>();

            UnityEngine.Engine.Step();
            Assert.True(manager.closed);
            Assert.Single(manager.bridges);
            Assert.True(manager.hasLeftBridge);
            Assert.False(manager.hasRightBridge);

            manager.AlternateState();
            Assert.False(manager.closed);
            UnityEngine.Engine.RunSeconds(0.5f);
            Assert.InRange(manager.normalisedAngle, 0.4f, 0.6f);
            UnityEngine.Engine.RunSeconds(1f);
            Assert.Equal(1f, manager.normalisedAngle);
            Assert.Equal(1f, bridge.currentNormRotation);

            manager.AlternateState();
            UnityEngine.Engine.RunSeconds(1.5f);
            Assert.Equal(0f, manager.normalisedAngle);
            Assert.Equal(0f, bridge.currentNormRotation);
        }

        [Fact]
        public void PopupTextRisesFadesAndGoes()
        {
            UnityEngine.Engine.Reset();
            PopupText.AddMovingText("Not enough gold", Vector3.zero, Vector3.up, 1f, Color.grey);
            var popup = Object.FindObjectOfType<PopupText>();
            Assert.NotNull(popup);
            Assert.Equal("Not enough gold", popup.textMesh.text);

            UnityEngine.Engine.RunSeconds(0.5f);
            Assert.InRange(popup.transform.position.y, 0.4f, 0.6f);
            Assert.InRange(popup.textMesh.color.a, 0.4f, 0.6f);

            UnityEngine.Engine.RunSeconds(0.6f);
            Assert.True(popup == null);
        }

        class TestUpgrader : UnitUpgrader
        {
            public override int costOfNextUpgrade()
            {
                return 10;
            }
        }

        [Fact]
        public void UpgradeSpendsGoldAndStopsAtMaxLevel()
        {
            UnityEngine.Engine.Reset();
            var upgrader = new GameObject("unit").AddComponent<TestUpgrader>();
            upgrader.maxLevel = 2;
            PlayerScript.currentGold = 25;

            Assert.True(upgrader.TryUpgrade());
            Assert.True(upgrader.TryUpgrade());
            Assert.Equal(2, upgrader.level);
            Assert.Equal(5f, PlayerScript.currentGold);

            Assert.False(upgrader.TryUpgrade());
            Assert.Equal(2, upgrader.level);
            Assert.Equal(5f, PlayerScript.currentGold);
            Assert.Equal("Max Level", upgrader.Description());

            // Too little gold leaves level and gold alone.
            upgrader.maxLevel = 5;
            Assert.False(upgrader.TryUpgrade());
            Assert.Equal(2, upgrader.level);
            Assert.Equal(5f, PlayerScript.currentGold);
            Assert.Equal(2, Object.FindObjectsOfType<PopupText>().Length);
        }
    }
}
