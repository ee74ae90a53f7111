// The makers' level builders and trailer helpers (J32), held the way a level laid out by the game's makers holds them,
// on top of the plain level: a background manager with its scenery below it and its sun setting, pit builders that lay
// a pit with a bridge either side and a lava pit when play starts, a ring of bunnies orbiting a body, the
// scared-peasants shot (two ladies who panic, a bunny that jumps at them, then slow motion) and the statistics tool.
// "Demo Base Layout": a level laid out at load from base objects, and a placement helper.
using System.Collections.Generic;
using Builders;
using Game.AI;
using Game.Animation;
using Game.Spawning;
using UnityEngine;

namespace Host
{
    public static class MakerTools
    {
        public const float pitX = 8f, lavaPitX = 30f;

        [Scene("Demo Builders")]
        static void Builders(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);

            // The background, on the plain layout's manager (a second one would destroy itself): scenery the editor laid
            // out and then hid (hideChildren), a large moon 5 right of the camera and 3 up.
            GameObject background = GameObject.Find("BackgroundManager");
            Build.Set(background.GetComponent<BackgroundManager>(), "worldType", WorldType.HumanWorld, "seed", 7, "hideChildren", true,
                "levelStuff", new BackgroundManager.LevelSpecificStuff { sunType = BackgroundManager.LevelSpecificStuff.SunType.MoonLarge, sunOffset = 5, sunYOffset = 3 });
            GameObject hills = Build.Obj("Hills", background.transform, 0, -3, 0);
            Build.Add<BackgroundElements>(hills, "sprites", new[] { Resources.Load<Sprite>("BGStuff/Hill") }, "seed", 3);
            Build.Sprite(Build.Obj("1", hills.transform, -20, -3, 0), "BGStuff/Hill");
            hills.SetActive(false);

            // A pit 5 tiles long east of the castle with a bridge either side, bought for 50 gold, holding water.
            GameObject pit = Build.Obj("PitCreator", l.world.transform, pitX, 0, 0);
            Build.Add<PitCreator>(pit, "size", 5, "bridgeType", PitCreator.BridgeType.DoubleBridge, "purchasable", true, "cost", 50,
                "liquid", PitCreator.LiquidType.Water);
            // A lava pit 1 tile long far east, with no bridge.
            Build.Add<PitCreator>(Build.Obj("LavaPitCreator", l.world.transform, lavaPitX, 0, 0), "size", 1, "bridgeType", PitCreator.BridgeType.NoBridge,
                "liquid", PitCreator.LiquidType.Lava);

            // Trailer: 12 bunnies orbit a body 5 units away; Space sends the middle one to the camera and shortens
            // the body's looped animation.
            GameObject orbit = Build.Obj("OrbitTrailer", null, 0, 10, 0);
            GameObject body = Build.Obj("OrbitingBody", orbit.transform);
            LoopedAnimation loop = Build.Add<LoopedAnimation>(body, "animationParts", Frames("Trailer/Body", 3));
            Build.Sprite(body);
            GameObject bunny = Build.Obj("OrbitingBunny", orbit.transform);
            Build.Sprite(bunny);
            TrailerOrbitingBunnies bunnyPrefab = Build.Add<TrailerOrbitingBunnies>(bunny, "orbitingAround", body.transform);
            Build.Add<TrailerOrbitingBodyCreator>(Build.Obj("OrbitCreator", orbit.transform, 5, 0, 0), "orbitingBody", body.transform,
                "prefab", bunnyPrefab, "numberOfBunnies", 12, "sprites", new[] { Resources.Load<Sprite>("Trailer/Bunny1"), Resources.Load<Sprite>("Trailer/Bunny2") },
                "loopedAnim", loop);

            // Trailer: the ladies west of the castle; 2.4 s into play both panic and a bunny jumps at them, the
            // yellow lady flees when her scare ends, the brunet falls where she crosses x -21.5, and 2.5 s after the
            // scare time slows and the title shows.
            GameObject yellow = Lady("YellowLady", l.world.transform, -20);
            GameObject brunet = Lady("BrunetLady", l.world.transform, -16);
            GameObject drop = Build.Obj("DropOnEnter");
            EventOnBoundEnter dropOnEnter = Build.Add<EventOnBoundEnter>(drop, "bound", new Bound1D(-22, -21.5f), "targetTransform", brunet.transform);
            drop.SetActive(false);
            Build.Box(Build.Obj("Floor", null, -12, Level.groundY - 0.5f, 0), 20, 1);
            GameObject jumper = Build.Obj("JumpingBunny", null, -12, Level.groundY + 0.5f, 0);
            Build.Sprite(jumper);
            Build.Box(jumper, 1, 1);
            jumper.AddComponent<Rigidbody2D>();
            TrailerScaredPeasentsBunnyJump jump = Build.Add<TrailerScaredPeasentsBunnyJump>(jumper, "jumpVel", new Vector2(-3, 6));
            GameObject title = Build.Obj("TrailerTitle", null, 0, 2, 0);
            Build.Sprite(title);
            title.SetActive(false);

            GameObject shot = Build.Obj("ScaredPeasants");
            Build.Add<EndScreenSlowMow>(shot, "slowMoCurve", AnimationCurve.Linear(0, 1, 1, 0.2f)).enabled = false;
            TrailerScaredPeasents peasants = Build.Add<TrailerScaredPeasents>(shot, "yellowLady", yellow.GetComponent<SpriteAnimation>(),
                "brunetLady", brunet.GetComponent<SpriteAnimation>(), "dropOnEnter", dropOnEnter, "animCurve", AnimationCurve.Linear(-10, 0, 10, 0),
                "yellowLadyScaredAnimation", Frames("Trailer/YellowScared", 4), "brunetLadyScaredAnimation", Frames("Trailer/BrunetScared", 4),
                "brunetLadyFalling", Frames("Trailer/BrunetFalling", 3), "brunetLadyRunningNoBasket", Frames("Trailer/BrunetRunning", 2),
                "onScared", new UnityEngine.Events.UnityEvent(), "onSlowMo", new UnityEngine.Events.UnityEvent());
            Build.On(peasants.onScared, jump, "Jump");
            Build.On(peasants.onSlowMo, title, "SetActive", true);
            Build.On(dropOnEnter.onEnter = new UnityEngine.Events.UnityEvent(), peasants, "DropBrunet");

            // The makers' inspector tool for the statistics calls, with its new-id and id-check boxes ticked: each sends
            // its request once.
            Build.Add<ServerRequester>(Build.Obj("ServerRequester"), "requestID", true, "checkIfIDExists", true);
        }

        // A level laid out at load from base objects (Game.Spawning.BaseSpawning), on top of the plain level: with its
        // seed, it spreads across the camera's range (-40..40) the two farms it must place and as many huts (up to 3)
        // as fit, each its own width apart plus a random gap; each farm's house and farm then move apart at random
        // (FarmBaseObject). A signpost the maker parked above the castle stands at the left end once the level starts.
        [Scene("Demo Base Layout")]
        static void BaseLayout(string sceneName)
        {
            Level.Plain(sceneName);

            // The base objects it copies, under a switched-off holder (the copies are switched on): a farm house (its
            // farmer button and six wheats 8 to its left) that keeps 20 wide with its farm up to 10 either side, and a hut
            // 8 wide.
            GameObject baseObjects = Build.Obj("BaseObjects");
            GameObject farmHouse = Level.Farm(baseObjects.transform);
            Build.Sprite(farmHouse, "Structures/Farm/FarmHouse");
            FarmBaseObject farm = Build.Add<FarmBaseObject>(farmHouse, "farm", farmHouse.GetComponentInChildren<Farm>(), "farmToHouseDistance", 20f, "areaWidth", 20f);
            GameObject hut = Build.Obj("Hut", baseObjects.transform, 0, Level.groundY, 0);
            Build.Sprite(hut, "Structures/Hut");
            BaseObject hutBase = Build.Add<BaseObject>(hut, "areaWidth", 8f);
            baseObjects.SetActive(false);
            Build.Add<BaseSpawning>(Build.Obj("BaseSpawning"), "seed", baseLayoutSeed,
                "priorityObjects", new List<SpawnObject> { new SpawnObject { baseObjectToSpawn = farm, maxToSpawn = 2 } },
                "secondaryObjects", new List<SpawnObject> { new SpawnObject { baseObjectToSpawn = hutBase, maxToSpawn = 3 } });

            GameObject sign = Build.Obj("Signpost", null, 0, 8, 0.5f);
            Build.Sprite(sign);
            Build.Add<TeleportTo>(sign, "targetPos", new Vector3(signpostX, Level.groundY + 1, 0));
        }

        public const int baseLayoutSeed = 5;
        public const float signpostX = -36f;

        // A villager walking to her (hidden) flag: the flag, movement and walk/stand frames the trailer drives. She stands
        // in the level's world, with the ground that holds her flag.
        static GameObject Lady(string name, Transform world, float x)
        {
            GameObject lady = Build.Obj(name, world, x, Level.groundY, 0);
            Build.Sprite(lady);
            Build.Box(lady, 0.5f, 1);
            lady.AddComponent<Rigidbody2D>().isKinematic = true;
            Build.Add<FlagManager>(lady, "type", FlagManager.FlagType.NeutralFlag, "notForPlayer", true, "invisible", true);
            Build.Add<UnitMovement>(lady, "speed", 4f);
            Build.Add<SpriteAnimation>(lady, "walking", Part("Walking", Frames(name + "Walk", 2)), "standing", Part("Standing", Frames(name + "Stand", 1)),
                "animationParts", new List<AnimationPart>());
            lady.AddComponent<GenericMovement>();
            return lady;
        }

        static AnimationPart Part(string id, List<SpriteFrame> frames)
        {
            return new AnimationPart(id) { frames = frames.ToArray(), onTimeReach = new Game.Animation.AnimationEvent { onTimeReach = new UnityEngine.Events.UnityEvent() } };
        }

        static List<SpriteFrame> Frames(string path, int count)
        {
            return Build.Frames(path, count, 0.2f);
        }
    }
}
