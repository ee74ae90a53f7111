using System.Linq;
using Game.AI;
using Game.AI.Upgrades;
using UnityEngine;
using Xunit;

namespace Game.Tests.Jobs
{
    // The units a level places before play (host/Scenes/Units.cs, "Demo Units"; J10, J14, J15).
    public class UnitsTests
    {
        // The patrol's flags are set on the ground 12 (shifted by up to 6) to either side and its guards walk at varied
        // speeds; each veteran's level shows in his sprite and flag button; a click fans the town's cluster out, its
        // soldier button buys a soldier there, and the cluster folds 5 s after the mouse has gone; the carrot person
        // floats away, no longer eatable, when the level's timer fires; villagers run from the bunnies.
        [Fact]
        public void PlacedUnitsActFromTheStart()
        {
            GameRun.Start("Demo Units");
            MovementPanic[] villagers = Object.FindObjectsOfType<MovementPanic>();
            float[] villagersAt = villagers.Select(v => v.transform.position.x).ToArray();
            GameRun.Script("0.2 key Return\n0.5 click -6 -3.72\n0.8 quit");
            DropScript left = GameObject.Find("LeftGuard").GetComponent<FlagManager>().flag, right = GameObject.Find("RightGuard").GetComponent<FlagManager>().flag;
            Assert.InRange(left.transform.position.x, -18f, -6f);
            Assert.InRange(right.transform.position.x, 6f, 18f);
            Assert.Equal(-4.42f, left.transform.position.y, 2);
            Assert.NotEqual(left.flagManager.GetComponent<UnitMovement>().speed, right.flagManager.GetComponent<UnitMovement>().speed);
            SoldierUpgrader[] veterans = Object.FindObjectsOfType<SoldierUpgrader>().Where(u => u.name == "Veteran").ToArray();
            Assert.Contains(veterans, v => v.level > 0);
            foreach (SoldierUpgrader veteran in veterans)
            {
                Assert.Equal((int)veteran.startLevel, veteran.level);
                Assert.Contains("Soldier lvl" + (veteran.level + 1), veteran.GetComponent<SpriteRenderer>().sprite.name);
                Assert.Equal("SoldierLevel" + veteran.level, veteran.flagManager.flag.transform.Find("UpgradeButton").GetComponent<SpriteRenderer>().sprite.name);
            }
            Transform soldierButton = GameObject.Find("World/TownButtons/Buttons/SoldierHigher").transform;
            Assert.Equal(new Vector3(-1.5f, 2, 0.1f), soldierButton.localPosition);

            GameRun.Script("0.5 click -7.5 -2.42\n1 click 25 -4.3\n6.5 quit");
            Assert.Equal(80f, PlayerScript.currentGold);
            Assert.Equal(-6f, GameObject.Find("World/TownButtons/NewSoldier(Clone)").transform.position.x, 0);
            Assert.Equal(new Vector3(0, 0, 0.1f), soldierButton.localPosition);
            GameObject carrot = GameObject.Find("CarrotPerson");
            Assert.True(carrot.transform.position.y > 0, "carrot at " + carrot.transform.position);
            Assert.False(carrot.GetComponent<BoxCollider2D>().enabled);
            Assert.Null(carrot.GetComponent<EatableCarrotPerson>());
            Assert.Contains(villagers, v => Mathf.Abs(v.transform.position.x - villagersAt[System.Array.IndexOf(villagers, v)]) >= 4);
        }
    }
}
