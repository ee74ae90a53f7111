// Demonstration levels for the level content the game's levels hold on top of the plain layout (Level.Plain):
// upgrades and artillery, objectives, devices and bosses, each built the way such a level scene holds them
// (inspector values and wired events as the scripts read them).
using System.Collections.Generic;
using Builders;
using Game.AI;
using Game.AI.Upgrades;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class LevelContent
    {
        const float groundY = Level.groundY;


        static Dictionary<string, object> placed = new Dictionary<string, object>();

        // ---------------------------------------------------------------- upgrades and artillery (J14)
        // The castle's soldier button buys soldiers whose flags carry the upgrade button (SoldierUpgrader; the archers' and
        // carrot people's carry theirs); a catapult placed left of the castle, and a cannon left of it, fire a bomb at
        // their flag when its flag's button is pressed (CatapultFire).
        [Scene("Demo Upgrades")]
        static void Upgrades(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            Build.Set(l.player.GetComponent<PlayerScript>(), "intialGold", 200f);

            // The arm (Catapult) swings under its carrier, which Catapult turns to face the flag (x scale -1 for a flag
            // on the right), mirroring the arm and its bomb's point with it.
            GameObject carrier = Build.Obj("Carrier", world, -10, groundY, 0);
            Build.Sprite(carrier);
            GameObject catapult = Build.Obj("Catapult", carrier.transform);
            Build.Sprite(catapult);
            Build.Add<FlagManager>(catapult, "type", FlagManager.FlagType.Catapult);
            GameObject point = Build.Obj("CatapultPoint", catapult.transform, 0, 2, 0);
            Build.Add<Catapult>(catapult, "launchAngle", 70f, "carrier", carrier.transform, "catapultPoint", point.transform,
                "accelerationCurve", new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1, 10, 0)));
            Build.Add<CatapultFire>(catapult, "cost", 50);
            // A cannon behind it on its stand (BulletCannon, which turns the stand to face its flag): its flag's button
            // fires a ball at the flag, and the button's animation runs over the ball's flight (CannonButtonUpgrader).
            GameObject stand = Build.Obj("CannonStand", world, -14, groundY, 0);
            GameObject cannon = Build.Obj("Cannon", stand.transform);
            Build.Sprite(cannon);
            Build.Add<OneTimeAnimation>(cannon, "animationParts", Build.Frames("Units/Catapult/CannonFire", 4, 0.1f), "playOnStart", false, "destroyOnEnd", false);
            Build.Add<FlagManager>(cannon, "type", FlagManager.FlagType.Catapult);
            GameObject firePoint = Build.Obj("FirePoint", cannon.transform, 0, 1, 0);
            Build.Add<BulletCannon>(cannon, "firePoint", firePoint.transform, "cannonMirrorPoint", stand.transform);
            Build.Add<CatapultFire>(cannon, "cost", 50);

            // The chobo (J11) right of the castle.
            Chobo(world, 6);
            // A pit right of it narrower than a builder's block is tall (J11): a block dropped on it lies across it as a bridge.
            GameObject pit = Build.Obj("Pit", world, 12, groundY, 0);
            pit.transform.localScale = new Vector3(2, 1, 1);
            pit.AddComponent<Pit>();
        }

        // The chobo (BunnyMover): its flag's grab button swallows the bunnies near it, the release button spits them
        // out; the timer text above it shows while it is full; it walks to its flag. Like the bought units it is drawn
        // standing on its pivot, so it stands on the ground and its grab band starts there.
        static void Chobo(Transform world, float x)
        {
            GameObject chobo = Unit("Chobo", world, x, FlagManager.FlagType.BunnyMover,
                UnitPrefabs.Part("ChoboEating", false, 4, 0.1f, 99f), UnitPrefabs.Part("ChoboSpitting", false, 4, 0.1f, 99f));
            chobo.GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0f), 16);
            chobo.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.5f);
            chobo.AddComponent<GenericMovement>();
            GameObject timer = Build.Obj("Timer", chobo.transform, 0, 1.5f, 0);
            timer.AddComponent<RectTransform>();
            timer.AddComponent<Text>();
            Build.Add<BunnyMover>(chobo, "normalMovement", UnitPrefabs.Part("Walking", true, 4, 0.1f, 99f), "fullMovement", UnitPrefabs.Part("FullWalking", true, 4, 0.1f, 99f),
                "normalIdleAnimation", UnitPrefabs.Part("Standing", true, 1, 1f, 99f), "fullIdleAnimation", UnitPrefabs.Part("FullStanding", true, 1, 1f, 99f));
        }

        // ---------------------------------------------------------------- objectives (J15)
        // One level per objective, each on the plain layout with the bunny spawner off unless bunnies take part.
        [Scene("Demo Escort", "Demo Shaman", "Demo Cow", "Demo NomNom", "Demo Windmill", "Demo Objective Bunny")]
        static void Objectives(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            GameObject spawner = l.world.GetComponentInChildren<Game.Spawning.RandomBunnySpawner>().gameObject;
            PlayerScript player = l.player.GetComponent<PlayerScript>();

            if (sceneName == "Demo Escort" || sceneName == "Demo Shaman")
            {
                // The princess walks to her flag; the party starts when she reaches the escort area on the right.
                spawner.SetActive(false);
                GameObject area = Build.Obj("EscortArea", world, 20, groundY + 0.5f, 0);
                Build.Sprite(Build.Obj("Glauber", area.transform));
                EscortArea escortArea = Build.Add<EscortArea>(area, "width", 2f, "onReach", new UnityEngine.Events.UnityEvent(),
                    "endScreenSettings", new BadgePerson.EndScreenSettings());
                GameObject princess = Princess(world, escortArea);
                Build.Set(escortArea, "escortUnit", princess.GetComponent<EscortUnit>());
                // The castle's escort button buys another princess by the castle: a copy of one kept inactive, as a
                // prefab is (never started, so each copy makes its own smell marks), which holds the level's escort
                // area (the copy becomes the area's escort unit).
                GameObject prefabs = Build.Obj("Prefabs", world);
                prefabs.SetActive(false);
                Level.UnitButton<EscortPersonHigher>(l.castle, "EscortPersonHigher", 2.5f, "SoldierCost", 40f, "soldier", Princess(prefabs.transform, escortArea));
                if (sceneName == "Demo Shaman")
                {
                    // The shaman boss (J17) flies to the princess and fires bunnies at her in growing waves.
                    GameObject shaman = Build.Obj("ShamanBoss", world, 30, 4, 0);
                    Build.Sprite(shaman);
                    shaman.AddComponent<LoopedAnimation>();
                    GameObject recharge = Build.Obj("Recharge", shaman.transform);
                    Build.Sprite(recharge);
                    OneTimeAnimation rechargeAnim = Build.Add<OneTimeAnimation>(recharge, "animationParts", new List<Game.Animation.SpriteFrame> { new Game.Animation.SpriteFrame(0.5f, Resources.Load<Sprite>("Units/Shaman/Recharge")) },
                        "playOnStart", false, "destroyOnEnd", false);
                    Build.Add<ShamanBossAI>(shaman, "escortUnit", princess.GetComponent<EscortUnit>(), "movementCurve", AnimationCurve.Constant(0, 1, 1),
                        "bunniesPerAttack", new[] { 20, 40 }, "rechargeLength", 2f, "wizardRechargeAnim", rechargeAnim);
                    // His hundred and his curse, which a timed event of the level turns on.
                    BossEvents.ShamanOpening(shaman);
                }
            }
            else if (sceneName == "Demo Cow")
            {
                // The calf walks to its mother while no bunny is in its sadness area; the level timer runs out otherwise.
                spawner.SetActive(false);
                player.levelStuff.timeToLose = 40f;
                player.levelStuff.timerMeansLosing = true;
                GameObject mother = Build.Obj("MotherCow", world, 10, groundY + 1, 0);
                GameObject motherBody = Build.Obj("Body", mother.transform);
                Build.Sprite(motherBody);
                motherBody.AddComponent<LoopedAnimation>();
                GameObject milk = Build.Obj("Milk", mother.transform);
                milk.SetActive(false);
                MotherCowScript motherCow = Build.Add<MotherCowScript>(mother, "milkedAnimation", new List<Game.Animation.SpriteFrame> { new Game.Animation.SpriteFrame(0.1f, Resources.Load<Sprite>("Units/Cow/Milked")) });
                GameObject calf = Build.Obj("Cow", world, -8, groundY + 0.5f, 0);
                Build.Sprite(calf);
                Build.Box(calf, 1.5f, 1f, true);
                UnitPrefabs.Animate(calf.AddComponent<Game.Animation.SpriteAnimation>(), UnitPrefabs.Part("happytosad", false, 3, 0.1f, 99f),
                    UnitPrefabs.Part("sadtohappy", false, 3, 0.1f, 99f), UnitPrefabs.Part("frozen", true, 1, 0.1f, 99f), UnitPrefabs.Part("feading", true, 4, 0.1f, 99f));
                Build.Add<UnitMovement>(calf, "speed", 3f);
                Build.Add<CowControlScript>(calf, "motherCow", motherCow, "maxCowSpeed", 3f, "hideSign", true, "localSadnessArea", new Rect(-3, -1, 6, 3));
            }
            else if (sceneName == "Demo NomNom")
            {
                // NomNom starves unless enough bunnies fall into its pit; its health bar shows how long it has.
                spawner.SetActive(false);
                GameObject pit = Build.Obj("FoodPit", world, 15, groundY, 0);
                Build.Sprite(pit);
                Build.Box(pit, 3, 2, true);
                pit.AddComponent<LoopedAnimation>();
                GameObject mouth = Build.Obj("Mouth", pit.transform, 0, 1, 0);
                Build.Sprite(mouth);
                LoopedAnimation mouthAnim = mouth.AddComponent<LoopedAnimation>();
                GameObject bar = Build.Obj("NomNomHealthBar", pit.transform, 0, 4, 0);
                Build.Sprite(bar);
                Fill(bar.transform);
                NomNomHealthBar healthBar = Build.Add<NomNomHealthBar>(bar, "goalReachedSprite", Resources.Load<Sprite>("Units/NomNom/Full"));
                Build.Add<FoodPit>(pit, "bunniesToWin", 10f, "startBunnies", 3f, "bunniesDamagePerSecond", 1f, "healthBar", healthBar, "mouthAnim", mouthAnim,
                    "nomnomWinAnimation", new List<Game.Animation.SpriteFrame>(), "nomnomMouthWinAnimation", new List<Game.Animation.SpriteFrame>(), "pigmiTowerHeightOnEnd", 2);
            }
            else if (sceneName == "Demo Windmill")
            {
                // The windmill the bunnies eat from (WheatEating); the level is lost when its resources run out (200, as a
                // level's small windmill: the bunnies eat through them in about 12 s).
                player.maxNumberOfBunnies = 100000;
                Windmill("Windmill", world, -15, 200f);
            }
            else if (sceneName == "Demo Objective Bunny")
            {
                // A marked bunny; the level is won if it reaches the chest (here carried there by a chobo, J11: grab it,
                // drag the chobo's flag to the chest, release it), lost if it is killed.
                spawner.SetActive(false);
                player.winOnBunniesKilled = false;
                GameObject chest = Build.Obj("ObjectiveBunnyChest", world, -6, groundY, 0);
                Build.Sprite(chest);
                Build.Add<ObjectiveBunnyChest>(chest, "localDetectionRect", new Rect(-2, 0, 4, 2), "endScreenSettings", new BadgePerson.EndScreenSettings());
                GameObject bunny = Build.Obj("ObjectiveBunny", world, 8, groundY + 0.3f, 0);
                Build.Sprite(bunny);
                bunny.layer = CreaturePrefabs.bunnyLayer;
                bunny.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                Build.Box(bunny, 0.5f, 0.5f);
                bunny.tag = "Rabbit";
                Build.Add<QueenHealth>(bunny, "maxHealth", 10f);
                bunny.AddComponent<ObjectiveBunny>();
                Chobo(world, 8);
            }
        }

        // A bar's fill: a mesh whose texture tiles as it is resized (ResizableMesh).
        static GameObject Fill(Transform bar)
        {
            GameObject fill = Build.Obj("Fill", bar);
            fill.AddComponent<MeshFilter>();
            Material fillMaterial = new Material(Shader.Find("Sprites/Default"));
            fillMaterial.mainTexture = new Texture2D(16, 16);
            fill.AddComponent<MeshRenderer>().sharedMaterial = fillMaterial;
            fill.AddComponent<ResizableMesh>();
            return fill;
        }

        // A windmill (EatableObjectives) on the ground, its king (KingShake) on top, its health bar over it.
        internal static KingShake Windmill(string name, Transform world, float x, float resources)
        {
            GameObject windmill = Build.Obj(name, world, x, groundY + 1, 0);
            SpriteRenderer rend = Build.Sprite(windmill);
            Build.Box(windmill, 4, 2);
            GameObject king = Build.Obj("King", windmill.transform, 0, 2, 0);
            Build.Sprite(king);
            king.AddComponent<Rigidbody2D>();
            KingShake kingShake = king.AddComponent<KingShake>();
            Build.Add<EatableObjectives>(windmill, "resources", resources, "sprites", new List<Sprite> { Resources.Load<Sprite>("Structures/Windmill_0"), Resources.Load<Sprite>("Structures/Windmill_1") },
                "deadSprite", Resources.Load<Sprite>("Structures/WindmillDead"), "spriteRenderer", rend);
            Build.Add<AddHealthDisplayer>(windmill, "type", AddHealthDisplayer.healthDisplayerType.Building, "name", "Windmill");
            return kingShake;
        }

        // The escort princess at x -5, led by her flag to the escort area.
        static GameObject Princess(Transform parent, EscortArea escortArea)
        {
            GameObject princess = Unit("Princess", parent, -5, FlagManager.FlagType.EscortPerson, UnitPrefabs.Part("party", true, 4, 0.1f, 99f));
            Build.Add<EatableCarrotPerson>(princess, "maxHealth", 20f, "deathAnimation", EatableCarrotPerson.DeathAnimation.queenAnimation);
            princess.AddComponent<JumpAttractor>().enabled = false;
            // Two smell marks sweep to and fro over her attraction range, nearer then farther (PrincessSmellVisual).
            HudPrefabs.SmellVisual<PrincessSmellVisual>(princess.transform, "smellVisuals", new List<PrincessSmellVisual.SmellVisual> {
                new PrincessSmellVisual.SmellVisual { normDistance = 0.5f }, new PrincessSmellVisual.SmellVisual { normDistance = 1f, travelDistance = 2f } });
            Build.Add<EscortUnit>(princess, "escortArea", escortArea, "width", 0.5f);
            return princess;
        }

        // A unit placed in the level with its flag: sprite, trigger box, flag manager, movement and a sprite animation
        // with standing, walking and the given parts.
        static GameObject Unit(string name, Transform parent, float x, FlagManager.FlagType type, params Game.Animation.AnimationPart[] parts)
        {
            GameObject unit = Build.Obj(name, parent, x, groundY + 0.5f, 0);
            Build.Sprite(unit);
            Build.Box(unit, 0.5f, 1f, true);
            Build.Add<FlagManager>(unit, "type", type);
            UnitPrefabs.Animate(unit.AddComponent<Game.Animation.SpriteAnimation>(), parts);
            unit.AddComponent<UnitMovement>();
            return unit;
        }

        // ---------------------------------------------------------------- devices (J16)
        [Scene("Demo Devices")]
        static void Devices(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;

            // A pit with a raisable bridge: BridgeManager over its Bridge, toggled by the BridgeButton below it.
            GameObject bridgeRoot = Build.Obj("BridgeManager", world, -20, groundY, 0);
            Build.Add<BridgeManager>(bridgeRoot, "closed", true, "speed", 0.5f);
            GameObject cog = Build.Obj("Cog", bridgeRoot.transform, 0, 3, 0);
            Level.WorldButton<BridgeButton>("BridgeButton", bridgeRoot.transform, 0, 3, 2f, "cog", cog.transform);
            GameObject bridge = Build.Obj("Bridge", bridgeRoot.transform, -2, 0, 0);
            Rigidbody2D bridgeBody = bridge.AddComponent<Rigidbody2D>();
            bridgeBody.bodyType = RigidbodyType2D.Kinematic;
            Build.Add<Bridge>(bridge, "closedRotation", 0f, "openRotation", -90f);
            Build.Box(Build.Obj("Plank", bridge.transform, 0, 2, 0), 0.5f, 4);

            // An electric button powering a receiver that opens the level's expansion.
            GameObject electricButton = Build.Obj("ElectricButton", world, -10, groundY + 1, 0);
            Build.Add<ElectricButtonControl>(electricButton, "cost", 0, "buttonStartsEnabled", false);
            Level.WorldButton<StateElectricButton>("StateElectricButton", electricButton.transform, 0, 2, 2f);
            GameObject expansionRoot = Build.Obj("Expansion", world, 30, groundY, 0);
            GameObject expansionObjects = Build.Obj("ExpansionObjects", expansionRoot.transform, 5, 0, 0);
            GameObject newEdge = Build.Obj("NewEdge", expansionRoot.transform, 20, 0, 0);
            Expansion expansion = Build.Add<Expansion>(expansionRoot, "expansionObjects", expansionObjects, "newEdge", newEdge);
            GameObject resizer = Build.Obj("LevelResizer", world);
            Build.Add<LevelResizer>(resizer, "levelSizes", new List<LevelResizer.LevelPart>());
            ElectricInputBooleanAction expansionSwitch = Receiver("ExpansionSwitch", world, -8, electricButton.GetComponent<ElectricButtonControl>());
            Build.On(expansionSwitch.actionOn, expansion, "Resize");

            // A timer switching a fan on and off (2 s on, 4 s off).
            GameObject timer = Build.Obj("ElectricTimer", world, 5, groundY + 1, 0);
            Build.Obj("Text", timer.transform).AddComponent<Text>();
            Build.Add<ElectricTimer>(timer, "alternateOnOff", true, "startsActive", true, "timeForOn", 2f, "timeForOff", 4f, "firstTimeOffset", 0f);
            ElectricInputBooleanAction fanSwitch = Receiver("FanSwitch", world, 8, timer.GetComponent<ElectricTimer>());
            GameObject fan = Build.Obj("Fan", fanSwitch.transform, 0, 0, 0);
            Build.Sprite(fan);
            fan.AddComponent<LoopedAnimation>();
            Build.Box(fan, 3, 1, true);
            Fan fanScript = Build.Add<Fan>(fan, "fanRange", 6f, "pushPower", 15f, "powerDropOff", AnimationCurve.Linear(0, 1, 1, 0));
            Build.On(fanSwitch.actionOn, fanScript, "SetFanState", true);
            Build.On(fanSwitch.actionOff, fanScript, "SetFanState", false);

            // A pressure plate raising an elevator while something stands on it.
            GameObject plate = Build.Obj("PressureButton", world, 12, groundY, 0);
            Build.Sprite(plate);
            Build.Box(plate, 5, 0.5f, true);
            plate.AddComponent<ClampedAnimation>();
            Build.Add<ElectricPressureButton>(plate);
            GameObject elevator = Build.Obj("Elevator", world, 18, groundY + 6, 0);
            Build.Sprite(elevator);
            Build.Box(elevator, 3, 0.5f);
            Build.Add<ElevatorPlatform>(elevator, "width", 3f);
            ElevatorElectricController elevatorControl = Build.Add<ElevatorElectricController>(elevator, "listenerOutputs",
                new List<ElectricReceiver.Listner> { new ElectricReceiver.Listner { listenerOutput = plate.GetComponent<ElectricPressureButton>() } }, "disableWireVisual", true);

            // Bunny hazards along the ground: a spike, a killer laser, a trampoline and a pair of portals (PortalA on the
            // ground, PortalB raised and turned to face left, each with its rotator).
            GameObject spike = Build.Obj("Spike", world, -30, groundY, 0);
            Build.Sprite(spike);
            Build.Box(spike, 1, 1, true);
            Build.Add<Spike>(spike, "startHealth", 2);
            GameObject laser = Build.Obj("BunnyKillerLaser", world, 25, groundY, 0);
            Build.Sprite(laser);
            Build.Box(laser, 0.5f, 10, true);
            Build.Add<BunnyKillerLaser>(laser, "particals", new OneTimeAnimation[0]);
            GameObject trampoline = Build.Obj("Trampoline", world, -25, groundY, 0);
            Build.Box(trampoline, 3, 0.5f, true);
            Build.Add<Trampoline>(trampoline);
            LevelHazards.PortalPair(world, new Vector2(-35, groundY), 0, new Vector2(35, groundY + 5), 90);
        }

        // ---------------------------------------------------------------- bosses (J17)
        [Scene("Demo Bosses")]
        static void Bosses(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            l.world.GetComponentInChildren<Game.Spawning.RandomBunnySpawner>().gameObject.SetActive(false);

            // A giant placed at the right edge walks to the park's fountain and stomps it; its own prefab replaces it at start.
            // Its health (600: a sweet drops at 500 eaten) is what the bunnies of two bunny rains eat through by the fountain.
            GameObject fountain = Build.Obj("GiantFountain", world, -10, groundY + 1, 0);
            Build.Sprite(fountain);
            Build.Add<GiantFountain>(fountain, "fountainHealth", 40f);
            GameObject giant = Build.Obj("Giant", world, 10, groundY + 4, 0);
            Build.Sprite(giant);
            giant.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Build.Box(giant, 4, 8);
            Build.Add<GiantHealth>(giant, "health", 600f);
            Build.Add<GiantController>(giant, "speed", 5f, "damageToFountainPerAttack", 20f, "walkingTimeBetweenAttacks", 8f,
                "fountainTimeBetweenAttacks", 1f, "attackLength", 2.5f, "giantFountains", new List<GiantFountain>());
        }

        // The witch: shortly before each giant she walks out to her anger area and casts (the ice-cream man panics);
        // then a giant floats in at the spawning point and goes for the park's fountain. Bunnies that reach her eat her
        // (witchhealth); her death wins the level.
        [Scene("Demo Witch", "Demo Witch Spawning")]
        static void WitchLevel(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            l.world.GetComponentInChildren<Game.Spawning.RandomBunnySpawner>().gameObject.SetActive(false);
            GameObject park = Build.Obj("Park", world);
            GameObject fountain = Build.Obj("GiantFountain", park.transform, -10, groundY + 1, 0);
            Build.Sprite(fountain);
            GiantFountain giantFountain = Build.Add<GiantFountain>(fountain, "fountainHealth", 40f);
            GameObject owner = Build.Obj("IceCreamShopOwner", park.transform, -14, groundY + 0.5f, 0);
            Build.Sprite(owner);
            owner.AddComponent<LoopedAnimation>();
            IceCreamShopOwner shopOwner = Build.Add<IceCreamShopOwner>(owner, "personalLocalArea", new Bound1D(-17, -11),
                "walkingAnimation", new List<Game.Animation.SpriteFrame> { new Game.Animation.SpriteFrame(0.2f, Resources.Load<Sprite>("Units/IceCream/Walk")) },
                "panicAnimation", new List<Game.Animation.SpriteFrame> { new Game.Animation.SpriteFrame(0.2f, Resources.Load<Sprite>("Units/IceCream/Panic")) });
            GameObject witch = Build.Obj("Witch", park.transform, 25, groundY + 0.5f, 0);
            Build.Sprite(witch);
            UnitPrefabs.Animate(witch.AddComponent<Game.Animation.SpriteAnimation>(), UnitPrefabs.Part("cast", false, 6, 0.2f, 99f));
            Build.Add<UnitMovement>(witch, "speed", 4f);
            Build.Box(witch, 1, 2, true);
            Build.Add<witchhealth>(witch, "health", 20f);
            // Her ball, sent off and back by timed and distance events (BossEvents.WitchBall).
            BossEvents.WitchBall(witch, l.castle.transform);
            WitchControl witchControl = Build.Add<WitchControl>(witch, "angerVariables", new WitchControl.AngerVariables { angerArea = new Bound1D(10, 14), hiddenArea = 25 },
                "shopOwner", shopOwner);
            GameObject spawn = Build.Obj("GiantSpawningPoint", park.transform, 20, groundY + 4, 0);
            // The witch's giant spawner (in "Demo Witch Spawning" the park's WitchGiantSpawning) puts its giants in the park
            // beside the fountain, so they outlive it and end the level.
            if (sceneName == "Demo Witch Spawning")
                Build.Add<WitchGiantSpawning>(Build.Obj("WitchGiantSpawning", park.transform), "witch", witchControl, "shopOwner", shopOwner,
                    "spawningPoint", spawn.transform, "fountains", new List<GiantFountain> { giantFountain }, "timeBeforeFirstAttack", 6f,
                    "timeBetweenGiantSpawns", 60f, "spawningPoints", new Transform[0]);
            else
                Build.Add<witchcontroler>(witch, "timeBeforeStart", 6f, "secondsBetweenGiants", 60f, "localSpawnGiant", spawn, "objectWithFountain", park,
                    "witch", witch, "giantFountains", new List<GiantFountain> { giantFountain });
        }

        // The wizard: his books fly out one by one and circle him; a hit (here from a bought soldier) only makes him
        // vanish upwards (OnGotHit -> Hide).
        [Scene("Demo Wizard")]
        static void WizardLevel(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            l.world.GetComponentInChildren<Game.Spawning.RandomBunnySpawner>().gameObject.SetActive(false);
            GameObject wizard = Build.Obj("Wizard", world, 8, groundY + 1, 0);
            wizard.layer = CreaturePrefabs.bunnyLayer;
            Build.Sprite(wizard);
            wizard.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Build.Box(wizard, 1, 2);
            Build.Obj("Staff", wizard.transform, 0.5f, 0, 0);
            UnitPrefabs.Animate(wizard.AddComponent<Game.Animation.SpriteAnimation>(), UnitPrefabs.Part("Dissapear", false, 4, 0.1f, 99f));
            Build.Add<ArrowBounceScript>(wizard, "xCurve", AnimationCurve.Constant(0, 1, 0), "yCurve", AnimationCurve.Constant(0, 1, 0));
            WizardControlScript control = Build.Add<WizardControlScript>(wizard);
            WizardHealth health = Build.Add<WizardHealth>(wizard, "maxHealth", 10f, "OnGotHit", new UnityEngine.Events.UnityEvent(), "rabbit", new UnityEngine.Events.UnityEvent());
            Build.On(health.OnGotHit, control, "Hide");
            GameObject books = Build.Obj("BookManager", wizard.transform);
            GameObject book = Build.Obj("Book", books.transform);
            Build.Sprite(book);
            book.AddComponent<Rigidbody2D>().gravityScale = 0;
            LoopedPartAnimation bookAnim = Build.Add<LoopedPartAnimation>(book, "animationParts", new List<Game.Animation.SpriteFrame> { new Game.Animation.SpriteFrame(0.1f, Resources.Load<Sprite>("Units/Wizard/Book")) });
            Build.Add<WizardBookScript>(book, "movementForce", 40f);
            Build.Add<BookManager>(books, "bookCircles", new[] { new BookManager.BookCircle { numberOfBooks = 4, distFromWizard = 3 } },
                "baseTimeBetweenBookSpawns", 0.5f, "bookSpawnCurve", AnimationCurve.Constant(0, 1, 1), "book", bookAnim);

            // His level is timed: holding out 20 s wins it. Its clock (UITimer) gives way to the boss bar (WizardBossBar),
            // whose fill grows with the time, its milestone sparkle at half time and its logo turning at the end; the
            // crystal ball by the castle (CrystalAnimation) changes stage with the time too.
            PlayerScript player = l.player.GetComponent<PlayerScript>();
            player.levelStuff.timeToLose = 20f;
            player.levelStuff.timerMeansLosing = false;
            LevelScripting.Clock();
            GameObject bar = Build.Obj("WizardBossBar", world, -6, groundY + 5, 0);
            Build.Sprite(bar);
            Fill(bar.transform).transform.localScale = new Vector3(0.5f, 4, 1);
            SpriteRenderer logo = Build.Sprite(Build.Obj("Logo", bar.transform, 0, 2.5f, 0), "Sprites/Wizard/Logo");
            GameObject halfway = Build.Obj("HalfwaySparkle", bar.transform);
            Build.Sprite(halfway);
            OneTimeAnimation sparkle = Build.Add<OneTimeAnimation>(halfway, "animationParts", Build.Frames("Sprites/Wizard/Sparkle", 4, 0.1f), "destroyOnEnd", false);
            halfway.SetActive(false);
            Build.Add<WizardBossBar>(bar, "logo", logo, "logoOnWin", Resources.Load<Sprite>("Sprites/Wizard/LogoOnWin"), "wizardBossPercentage",
                new List<WizardBossBar.WizardBossPercentage> { new WizardBossBar.WizardBossPercentage { percentageForTrigger = 0.5f, oneTimeAnim = sparkle } });
            GameObject crystal = Build.Obj("CrystalBall", world, 3, groundY + 1, 0);
            Build.Sprite(crystal);
            crystal.AddComponent<LoopedAnimation>();
            Build.Add<CrystalAnimation>(crystal, "firstStage", Build.Frames("Sprites/Crystal/First", 2, 0.2f), "secondStange", Build.Frames("Sprites/Crystal/Second", 2, 0.2f),
                "thirdStage", Build.Frames("Sprites/Crystal/Third", 2, 0.2f), "victoryStage", Build.Frames("Sprites/Crystal/Victory", 2, 0.2f));

            // His bunny launcher (BossEvents.WizardLauncher).
            BossEvents.WizardLauncher(wizard);
        }

        // A two-level stage (J16): Space switches which level's objects are there, and bunnies left below the ground die.
        [Scene("Demo Switch")]
        static void SwitchLevel(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            GameObject level1 = Build.Obj("Level1", world);
            Build.Sprite(Build.Obj("Level1Tower", level1.transform, -15, groundY + 2, 0));
            GameObject level2 = Build.Obj("Level2", world);
            Build.Sprite(Build.Obj("Level2Tower", level2.transform, 15, groundY + 2, 0));
            Build.Add<MultiLevelController>(Build.Obj("MultiLevelController", world), "level1Parent", level1, "level2Parent", level2,
                "lvl1BGColor", new Color(0.5f, 0.7f, 1f), "lvl2BGColor", new Color(0.2f, 0.1f, 0.3f));
        }

        // The ball boss: an electric focus that pulls bunnies entering it into orbit and, when its button powers it,
        // fires them off in its direction.
        [Scene("Demo Ball Boss")]
        static void BallBossLevel(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            GameObject area = Build.Obj("BallBossArea", world, -20, groundY + 1, 0);
            GameObject shield = Build.Obj("ArrowShieldSphere", area.transform);
            shield.AddComponent<CircleCollider2D>().isTrigger = true;
            shield.AddComponent<MeshFilter>();
            shield.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/ArrowShield");
            shield.AddComponent<ArrowShieldSphere>();
            GameObject electricButton = Build.Obj("ElectricButton", world, -10, groundY + 1, 0);
            Build.Add<ElectricButtonControl>(electricButton, "cost", 0, "buttonStartsEnabled", false);
            Level.WorldButton<StateElectricButton>("StateElectricButton", electricButton.transform, 0, 2, 2f);
            GameObject ball = Build.Obj("BallBoss", area.transform);
            Build.Sprite(ball);
            CircleCollider2D grab = ball.AddComponent<CircleCollider2D>();
            grab.radius = 4f;
            grab.isTrigger = true;
            Build.Add<BallBoss>(ball, "listenerOutputs", new List<ElectricReceiver.Listner> { new ElectricReceiver.Listner { listenerOutput = electricButton.GetComponent<ElectricButtonControl>() } });
        }

        // The ultra bunny (J17): a giant bunny with the shaman riding it. It hops towards its current target and, in reach,
        // opens its mouth and fires a stream of bunnies at it while the target ball's rings circle the spot; after the
        // set number of attacks it moves on to the next target (the last one forever). Once hurt (its full-health
        // milestone) every attack also spits 2 queen bunnies, which breed bunnies every 10 s. Its death wins the level
        // (UltraBunnyController.OnDestroy); the bunnies it fires reaching the cap lose it.
        [Scene("Demo Ultra Bunny")]
        static void UltraBunnyLevel(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            l.world.GetComponentInChildren<Game.Spawning.RandomBunnySpawner>().gameObject.SetActive(false);
            l.player.GetComponent<PlayerScript>().maxNumberOfBunnies = 250;
            Transform target1 = Build.Obj("UltraBunnyTarget1", world, 5, groundY, 0).transform;
            Transform target2 = Build.Obj("UltraBunnyTarget2", world, -5, groundY, 0).transform;

            GameObject boss = Build.Obj("UltraBunny", world, 25, groundY, 0);
            boss.layer = CreaturePrefabs.bunnyLayer;
            boss.tag = "Rabbit";
            Build.Sprite(boss);
            boss.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;   // moved by its animation only
            Build.Box(boss, 4, 4);
            Build.Add<QueenHealth>(boss, "maxHealth", 40f);
            // Its named boss health bar, high over the level's middle (AddHealthDisplayer).
            Build.Add<AddHealthDisplayer>(boss, "type", AddHealthDisplayer.healthDisplayerType.boss, "name", "Ultra Bunny");
            GameObject mouth = Build.Obj("MouthHole", boss.transform, -2, 2, 0);
            GameObject wizard = Build.Obj("UltraBunnyWizard", boss.transform, 0, 4, 0);
            Build.Sprite(wizard);
            GameObject staff = Build.Obj("ShamanStaff", wizard.transform, 0.5f, 1, 0);
            Build.Add<UltraBunnyAnimation>(boss, "idleFrames", UltraFrames("Idle", 2), "attackingAnimation", UltraFrames("Attack", 4),
                "prepairForHop", UltraFrames("PrepareHop", 2), "jumpingAnimation", UltraFrames("Jump", 3), "hopVelocity", new Vector2(4, 8),
                "avgTimeBetweenHops", 1f, "attackingAnimationLength", 1f, "idlebeforeStart", 1f, "wizard", wizard,
                "currentFrame", new UltraBunnyAnimation.UltraBunnyFrame());
            Build.Add<UltraBunnyController>(boss, "bunnyTargets", new List<UltraBunnyController.UltraBunnyTarget> {
                    new UltraBunnyController.UltraBunnyTarget { target = target1, numberOfAttacks = 1 },
                    new UltraBunnyController.UltraBunnyTarget { target = target2, extraBunnies = 5 } },
                "healthMilestones", new List<UltraBunnyController.UltraBunnySpawningHealth> { new UltraBunnyController.UltraBunnySpawningHealth { belowHealth = 0.5f, extraNormalBunnies = 10 },
                    new UltraBunnyController.UltraBunnySpawningHealth { belowHealth = 1f, extraQueenBunnies = 2 } },
                "mouthHole", mouth.transform, "ShamanStaff", staff, "ballfollow", Resources.Load<GameObject>("Units/UltraBunny/TargetBall"),
                "numberOfBunniesPerAttack", 20, "timeBetweenBunnySpawns", 0.05f, "timeToRestBetweenBunnyAttacks", 2f, "distanceToAttack", 25f,
                "bunnyRandomArea", 1f, "onlyTrueCinematic", new UnityEngine.Events.UnityEvent());
        }

        static List<UltraBunnyAnimation.UltraBunnyFrame> UltraFrames(string name, int count)
        {
            List<UltraBunnyAnimation.UltraBunnyFrame> frames = new List<UltraBunnyAnimation.UltraBunnyFrame>();
            for (int i = 0; i < count; i++)
                frames.Add(new UltraBunnyAnimation.UltraBunnyFrame { ultraBunnySprite = Resources.Load<Sprite>("Units/UltraBunny/" + name + "_" + i), wizardPos = new Vector3(0, 4, 0) });
            return frames;
        }

        // The ships (J16): each sails a lake of water laid in a pit. The left one turns round when its button is paid
        // (ShipButton, 30 gold), the right one follows the lever dragged along its track (ShipSlider). Docked at a shore
        // a ship opens its gate on that side; sailing it carries the bunnies on its deck and the flags dropped on it.
        [Scene("Demo Ship")]
        static void ShipLevel(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            l.world.GetComponentInChildren<Game.Spawning.RandomBunnySpawner>().gameObject.SetActive(false);
            Ship("Ship", world, -22, false);
            Ship("SliderShip", world, 22, true);
        }

        // A ship as the scene holds it: the controller at the lake's bottom (y -7.82, where its gizmo snaps it) with the
        // shore gates at the pit's edges, the pit (x scale = lake size), the water and the boat: movement, module (middle
        // piece and crabs) and its own gate sides; the boat's deck is at ground height. It is steered by its button, its
        // lever (slider) or, a flag ship, by the flag on its boat.
        internal static ShipController Ship(string name, Transform parent, float x, bool slider, bool flag = false)
        {
            const float lakeSize = 16f, boatSize = 4f, shipY = -7.816967f;
            GameObject root = Build.Obj(name, parent, x, shipY, 0);
            GameObject pit = Build.Obj("Pit", root.transform, 0, groundY - shipY, 0);
            pit.transform.localScale = new Vector3(lakeSize, 1, 1);
            Pit pitScript = Build.Add<Pit>(pit);
            GameObject water = Build.Obj("Water", root.transform, 0, groundY - shipY - 1, 0);
            water.AddComponent<MeshFilter>();
            water.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
            Build.Box(water, 1, 2, true);
            water.AddComponent<WaveControl>();

            GameObject boat = Build.Obj(name + "Boat", root.transform);
            Build.Sprite(boat);
            boat.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            GameObject middle = Build.Obj("Middle", boat.transform);
            SpriteRenderer middleRend = Build.Sprite(middle);
            Build.Box(middle, boatSize, 2 * (groundY - shipY));   // its top is the deck, level with the ground
            ShipModule.CrabSettings[] crabs = Build.Crabs(boat.transform);
            foreach (ShipModule.CrabSettings crab in crabs)
                crab.crabColl = Build.Box(crab.crabSleepingAnim.transform.parent.gameObject, 1, 1, true);
            BoxCollider2D leftSide = Build.Box(Build.Obj("LeftSide", boat.transform, -boatSize / 2 - 0.25f, 0, 0), 0.5f, 2);
            BoxCollider2D rightSide = Build.Box(Build.Obj("RightSide", boat.transform, boatSize / 2 + 0.25f, 0, 0), 0.5f, 2);
            Build.Add<VariableShipGate>(boat, "leftSide", leftSide, "rightSide", rightSide);
            Build.Add<ShipModule>(boat, "leftCrab", crabs[0], "rightCrab", crabs[1], "boatMiddle", middleRend);
            Build.Add<ShipMovement>(boat, "pit", pitScript, "speed", 4f, "frictionRect", new Rect(-2.5f, 2, 5, 2));

            BoxCollider2D leftGate = Build.Box(Build.Obj("LeftGate", root.transform), 1, 2);
            BoxCollider2D rightGate = Build.Box(Build.Obj("RightGate", root.transform), 1, 2);
            ShipController ship = Build.Add<ShipController>(root, "leftGate", leftGate, "rightGate", rightGate, "lakeSize", lakeSize, "boatSize", boatSize, "cost", 30);

            if (flag)
            {
                Build.Add<FlagManager>(boat, "type", FlagManager.FlagType.IslandShip);
                boat.AddComponent<ShipFlagController>();
            }
            else if (slider)
            {
                GameObject track = Build.Obj("SliderTrack", root.transform, 0, groundY + 3 - shipY, 0);
                SpriteRenderer trackRend = Build.Sprite(track);
                trackRend.drawMode = SpriteDrawMode.Tiled;   // ShipSlider stretches it over the lake: its bound is the lever's range
                GameObject cog1 = Build.Obj("Cog1", root.transform, -1, groundY + 3 - shipY, 0);
                GameObject cog2 = Build.Obj("Cog2", root.transform, 1, groundY + 3 - shipY, 0);
                Level.WorldButton<ShipSlider>("ShipSlider", root.transform, 0, groundY + 3 - shipY, 2f, "sliderTrack", trackRend, "cog1", Build.Sprite(cog1), "cog2", Build.Sprite(cog2));
            }
            else
            {
                GameObject cog = Build.Obj("Cog", root.transform, 0, groundY + 3 - shipY, 0);
                Level.WorldButton<ShipButton>("ShipButton", root.transform, 0, groundY + 3 - shipY, 2f, "cog1", Build.Sprite(cog));
            }
            return ship;
        }

        static ElectricInputBooleanAction Receiver(string name, Transform parent, float x, ElectricOutput output)
        {
            GameObject go = Build.Obj(name, parent, x, groundY, 0);
            return Build.Add<ElectricInputBooleanAction>(go, "listenerOutputs",
                new List<ElectricReceiver.Listner> { new ElectricReceiver.Listner { listenerOutput = output } },
                "actionOn", new UnityEngine.Events.UnityEvent(), "actionOff", new UnityEngine.Events.UnityEvent());
        }
    }
}
