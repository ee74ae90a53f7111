// The bosses' attacks and the timed events of the boss and wave levels (J17, J18), built the way such a level scene
// holds them: the wizard's bunny launcher, the shaman's hundred and cursor curse, the witch's ball, the older witch's
// tower with its carrot missiles, and a level where bunnies rain. Nothing in the code starts the curse, the hundred or
// the ball: as in the game's levels, a timed event (EventAfterTime) or a trigger (CheckDistanceAndEvent) does.
using System.Collections.Generic;
using Builders;
using Game.AI;
using UnityEngine;

namespace Host
{
    public static class BossEvents
    {
        const float groundY = Level.groundY;

        // The wizard's bunny launcher at the top of his staff (BunnyWizardSpawner): a round fires 2 baby bunnies in arcs
        // to his right, 1.5 s apart; 2 s later the last one launched bursts in the air into grown bunnies (3, then one
        // more each time that setting comes round); the second setting fires 3 steeper ones, 1 s apart.
        internal static void WizardLauncher(GameObject wizard)
        {
            GameObject launcher = Build.Obj("BunnyLauncher", wizard.transform, 0.5f, 1.5f, 0);
            Build.Add<BunnyWizardSpawner>(launcher, "firedStage", BunnyStage.Baby, "spawnSettings", new BunnyWizardSpawner.WizardSpawningSettings {
                bunniesIncreasePerRound = 1,
                wizardSpawnSettings = new List<BunnyWizardSpawner.WizardSpawnSetting> {
                    new BunnyWizardSpawner.WizardSpawnSetting { numberOfSplits = 3, launchSpeed = 10, launchAngle = 60, timeBetweenSpawns = 1.5f, repitions = 1 },
                    new BunnyWizardSpawner.WizardSpawnSetting { numberOfSplits = 5, launchSpeed = 12, launchAngle = 75, timeBetweenSpawns = 1f, repitions = 2 } } });
        }

        // The shaman's opening, on a timed event of his (EventAfterTime): at 1 s his hundred comes on
        // (ShamanBunnySpawning: 100 copies of its spawn effect on a ring 3 to 6 round where he then is, one lit every
        // 0.1 s; each drops a bunny at its third frame and is gone after its fifth); from 1.5 s to 3.5 s his curse is on
        // (CursorSpawnerCurse: 4 bunnies a second under the mouse).
        internal static void ShamanOpening(GameObject shaman)
        {
            GameObject effect = Build.Obj("ShamanSpawnEffect", shaman.transform);
            effect.SetActive(false);   // the template the copies are made of, each lit in turn
            Build.Sprite(effect);
            OneTimeAnimation effectAnim = Build.Add<OneTimeAnimation>(effect, "animationParts", Build.Frames("Units/Shaman/SpawnEffect", 5, 0.1f));
            GameObject hundred = Build.Obj("ShamanHundred", shaman.transform);
            hundred.SetActive(false);
            Build.Add<ShamanBunnySpawning>(hundred, "range", new Bound1D(3, 6), "spawner", effectAnim);
            GameObject curse = Build.Obj("CursorCurse", shaman.transform);
            curse.SetActive(false);
            Build.Add<CursorSpawnerCurse>(curse, "bunniesPerSecond", 4f);
            Timeline(shaman, 1f, hundred, "SetActive", true, 1.5f, curse, "SetActive", true, 3.5f, curse, "SetActive", false);
        }

        // The witch's ball in her hand (witchball). 2 s in, a timed event of hers sends it off (ComeBack for 1.5 s: from
        // rest the ball heads for the start it has not got yet, the world's origin above the castle); once it is within
        // 5 of the castle (CheckDistanceAndEvent) it comes back (ComeBack again) to where it left her hand; at 8 s it is
        // gone (Die). Target, which takes a point and a time, is not one an inspector event can call.
        internal static void WitchBall(GameObject witch, Transform castle)
        {
            GameObject ball = Build.Obj("WitchBall", witch.transform, -0.5f, 1f, 0);
            Build.Sprite(ball);
            witchball witchBall = Build.Add<witchball>(ball);
            CheckDistanceAndEvent atCastle = Build.Add<CheckDistanceAndEvent>(ball, "target", castle, "distanceCheck", 5f, "ReachTarget", new UnityEngine.Events.UnityEvent());
            Build.On(atCastle.ReachTarget, witchBall, "ComeBack", 1.5f);
            Timeline(witch, 2f, witchBall, "ComeBack", 1.5f, 8f, witchBall, "Die", null);
        }

        // A timed event (EventAfterTime, scaled time from the level's start) calling each in turn: fours of time (s),
        // target, method and argument (null for none).
        internal static EventAfterTime Timeline(GameObject holder, params object[] events)
        {
            List<EventAfterTime.EventAfter> calls = new List<EventAfterTime.EventAfter>();
            for (int i = 0; i + 3 < events.Length; i += 4)
            {
                EventAfterTime.EventAfter call = new EventAfterTime.EventAfter { timeToCall = (float)events[i], functionToCall = new UnityEngine.Events.UnityEvent() };
                Build.On(call.functionToCall, (Object)events[i + 1], (string)events[i + 2], events[i + 3]);
                calls.Add(call);
            }
            return Build.Add<EventAfterTime>(holder, "eventsToCall", calls);
        }

        // The older witch's tower at the right: the witch hides at her hide point in it (WitchControl1) and, while a unit
        // is within 12 in front of it, charges out to a random point 6 to 10 in front; the tower (CarrotMissileController)
        // then drops rows of carrot missiles around itself, every other spot 0.5 apart out to 12 either side, one row
        // 1 s after the unit came and the other row 2 s later, and again while units stay. A unit a missile lands on
        // is gone and a carrot (SoldierToCarrot) stands where it was.
        [Scene("Demo Witch Tower")]
        static void WitchTower(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            l.world.GetComponentInChildren<Game.Spawning.RandomBunnySpawner>().gameObject.SetActive(false);
            GameObject tower = Build.Obj("WitchTower", world, 20, groundY, 0);
            Build.Sprite(tower);
            GameObject witch = Build.Obj("Witch", tower.transform, 0, 0.5f, 0);
            Build.Sprite(witch);
            UnitPrefabs.Animate(witch.AddComponent<Game.Animation.SpriteAnimation>());
            Build.Add<UnitMovement>(witch, "speed", 4f);
            Build.Box(witch, 1, 2, true);
            Build.Add<WitchControl1>(witch, "angerVariables", new WitchControl1.AngerVariables { angerArea = new Bound1D(-10, -6), hiddenArea = 0, triggerArea = new Bound1D(-12, 0) });
            const string everyOther = "10101010101010101010101010", theOthers = "01010101010101010101010101";
            Build.Add<CarrotMissileController>(tower, "triggerArea", new Bound1D(-12, 0), "attackPatterns", new List<CarrotMissileController.AttackPattern> {
                new CarrotMissileController.AttackPattern { missileAttack = new List<CarrotMissileController.MissileAttack> {
                    new CarrotMissileController.MissileAttack { waitBefore = 1, dropStructure = everyOther },
                    new CarrotMissileController.MissileAttack { waitBefore = 2, dropStructure = theOthers } } } });
        }

        // A level where bunnies rain (J18): a timed event (EventAfterTime) starts the rain at 1 s (BunnyRainSpawner, a
        // bunny every 0.3 s somewhere over a band 12 wide at x 20, high above the ground) and stops it at 11 s; at 2 s the
        // archer's post comes on (SpawnUnitOnSpawn), which stands an archer on the ground below it.
        [Scene("Demo Bunny Rain")]
        static void BunnyRain(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            Object.DestroyImmediate(GameObject.Find("RandomBunnySpawner"));
            GameObject rain = Build.Obj("BunnyRain", world, 20, 8, 0);
            rain.SetActive(false);
            Build.Add<BunnyRainSpawner>(rain, "spawnAreaWidth", 6f, "timeBetweenSpawns", 0.3f);
            GameObject post = Build.Obj("ArcherPost", world, 12, groundY + 3, 0);
            post.SetActive(false);
            Build.Add<SpawnUnitOnSpawn>(post, "unitToSpawn", Resources.Load<GameObject>("Units/Archer/Archer"));
            Timeline(Build.Obj("RainEvents", world), 1f, rain, "SetActive", true, 2f, post, "SetActive", true, 11f, rain, "SetActive", false);
        }
    }
}
