// Demonstration level for the units a level places before play starts (J10, J14, J15): a patrol whose flags are set
// at start, a veteran soldier of a random level, a cluster of unit buttons that fans out when clicked, a carrot person
// that floats away when the level's timer fires, and villagers who run from bunnies. The units are copies of the unit
// prefabs the castle buttons buy, with the components such a level adds to them.
using System.Collections.Generic;
using Builders;
using Game.AI;
using UnityEngine;

namespace Host
{
    public static class Units
    {
        const float groundY = Level.groundY;

        // A copy of a unit prefab placed in the level (the bought units' prefabs are saved inactive).
        static GameObject Placed(string prefab, string name, Transform parent, float x)
        {
            GameObject unit = Object.Instantiate(Resources.Load<GameObject>(prefab), parent);
            unit.name = name;
            unit.transform.localPosition = new Vector3(x, -3.9f, 0.5f);
            unit.SetActive(true);
            return unit;
        }

        [Scene("Demo Units")]
        static void UnitsDemo(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;

            // The patrol: two soldiers by the castle whose flags are set 12 to either side (on the ground) two frames
            // in; the group spreads those places by up to 3 and varies the soldiers' speeds by up to 2.5.
            GameObject patrol = Build.Obj("Patrol", world);
            Build.Add<RandomChildrenSpeeds>(patrol, "speedVariation", 2.5f);
            Build.Add<SetFlagOnEnable>(Placed("Units/Soldier/NewSoldier", "LeftGuard", patrol.transform, -2), "xPos", -12f, "startOnTheGround", true);
            Build.Add<SetFlagOnEnable>(Placed("Units/Soldier/NewSoldier", "RightGuard", patrol.transform, 2), "xPos", 12f, "startOnTheGround", true);

            // Two veteran soldiers: each starts at a random level, 0 to all his upgrades (his sprites and flag button show it).
            Placed("Units/Soldier/NewSoldier", "Veteran", world, 4).AddComponent<RandomUpgraderLevel>();
            Placed("Units/Soldier/NewSoldier", "Veteran", world, 5).AddComponent<RandomUpgraderLevel>();

            // The town's button cluster (GUI layer) on the ground: a click fans its unit buttons out from under it; they
            // fold 5 s after the mouse leaves, or at once on a second click. Their units come out at the cluster.
            TownButtonReveal reveal = Level.WorldButton<TownButtonReveal>("TownButtons", world, -6, groundY + 0.5f, 1f);
            GameObject buttons = Build.Obj("Buttons", reveal.transform, 0, -0.5f, 0);
            Level.WorldButton<SoldierHigher>("SoldierHigher", buttons.transform, -1.5f, 2, 0.9f, "SoldierCost", 20f);
            Level.WorldButton<ArrowHigher>("ArrowHigher", buttons.transform, 0, 3, 0.9f, "SoldierCost", 30f, "soldier", Resources.Load<GameObject>("Units/Archer/Archer"));
            Level.WorldButton<CarrotHigher>("CarrotHigher", buttons.transform, 1.5f, 2, 0.9f, "SoldierCost", 15f, "soldier", Resources.Load<GameObject>("Units/CarrotPerson/CarrotMan"));
            Build.Set(reveal, "buttonsParent", buttons);

            // The carrot person the bunnies go for: when the level's timer fires (4 s in) it says a line and floats away,
            // out of their reach.
            GameObject carrot = Placed("Units/CarrotPerson/CarrotMan", "CarrotPerson", world, 8);
            RollOut rollOut = Build.Add<RollOut>(carrot, "upwardsVel", 2f);
            LineChooser line = new LineChooser { lines = new List<LineChooser.Line> { new LineChooser.Line {
                allowedTypes = new List<MiniMapIcon.MiniMapIconType>(), allowedStaticObjects = new List<GameObject> { carrot },
                lines = new List<string> { "Up, up and away!" }, appearFor = 3 } } };
            NEventOnTimePassed timer = Build.Add<NEventOnTimePassed>(Build.Obj("RollOutTimer", world), "minTimeToTrigger", 4f, "maxTimeToTrigger", 4f, "lineChooser", line);
            Build.On(timer.onTriggerd, rollOut, "set_enabled", true);

            // Villagers, who run 5 away from any bunny within 8 of them (playing their panic part, at most every 5 s).
            foreach (float x in new[] { -8f, 12f })
            {
                GameObject villager = Build.Obj("Villager", world, x, groundY + 0.5f, 0);
                Build.Sprite(villager);
                Build.Box(villager, 0.5f, 1f, true);
                UnitPrefabs.Animate(villager.AddComponent<Game.Animation.SpriteAnimation>(), UnitPrefabs.Part("panic", false, 4, 0.1f, 99f));
                Build.Add<UnitMovement>(villager, "speed", 3f);
                villager.AddComponent<MovementPanic>();
            }
        }
    }
}
