// Demonstration levels for the special bunnies and the hazards a level holds on top of the plain layout (Level.Plain):
// shielded, face-eating and popping bunnies with their movement modes, the fart cloud and the rage event (J12);
// traps that remove or multiply bunnies, and the rotatable fan, trampoline and furnace, the speedy elevator and the
// flag-driven ship (J16). Each is built the way such a level scene holds it (inspector values and wired events as
// the scripts read them).
using System.Collections.Generic;
using Builders;
using Game.AI;
using Game.Animal;
using Game.Spawning;
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
    public static class LevelHazards
    {
        const float groundY = Level.groundY;

        // ---------------------------------------------------------------- special bunnies (J12)
        // Right of the castle a bunny with a shield aura and a small queen, with no level bunny started near them; then,
        // among the level's bunnies, a shield pickup falling onto a bunny. The level's events release a fart cloud along
        // the ground there at 2 s and start the bunnies' rage at 6 s. Left of the castle, which the spawner keeps clear:
        // the face-eating and face-bombing bunnies waiting for a unit, and a big queen hopping toward the castle into a
        // strip of killing water.
        [Scene("Demo Special Bunnies")]
        static void SpecialBunnies(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;

            // The spawner's avoidance areas (read from its children only): no starting bunny within 16 of x -24 nor
            // within 6 of x 10 (with the castle's safe distance, none left of x 16).
            GameObject spawner = l.world.GetComponentInChildren<RandomBunnySpawner>().gameObject;
            Build.Add<SpawnAvoidanceArea>(Build.Obj("SpawnAvoidanceArea", spawner.transform, -24, 0, 0), "avoidanceExtent", 16f);
            Build.Add<SpawnAvoidanceArea>(Build.Obj("SpawnAvoidanceArea", spawner.transform, 10, 0, 0), "avoidanceExtent", 6f);

            // The shield bunny: its aura (a trigger child) cuts the damage of every bunny inside it, itself included,
            // to 30%. It hops left or right at random (BunnyFollow).
            GameObject shielded = SpecialBunny("ShieldBunny", world, 8, 0.8f, 10f);
            shielded.AddComponent<BunnyFollow>();
            GameObject aura = Build.Obj("BunnyShield", shielded.transform);
            Build.Sprite(aura, "Creatures/SpecialBunnies/ShieldAura");
            CircleCollider2D auraArea = aura.AddComponent<CircleCollider2D>();
            auraArea.radius = 1.5f;
            auraArea.isTrigger = true;
            aura.AddComponent<BunnyShield>();

            // A small queen that bursts into 8 baby bunnies when it dies; it hops with the old bunny controller,
            // which the code picks on a level with a castle gate (BunnyAI).
            GameObject queen = SpecialBunny("SmallQueen", world, 12, 1f, 10f);
            queen.AddComponent<BunnyAI>();
            queen.AddComponent<BunniesPopOnDestroy>();

            // A shield pickup falling onto a bunny placed under it: the bunny that touches it carries it, and its
            // bubble (ShieldManager, switched on as it connects) grows to 2 around that bunny; the bunnies leaving the
            // bubble are slowed (and made lighter).
            PlacedBunny(world, 36, BunnyStage.Grown);
            GameObject pickup = Build.Obj("ShieldPickup", world, 36, groundY + 3, 0);
            Build.Sprite(pickup, "Creatures/SpecialBunnies/ShieldPickup");
            Build.Box(pickup, 1.5f, 1, true);
            Build.Add<BunnyPickup>(pickup, "localPos", new Vector3(0, 0.6f, 0));
            GameObject bubble = Build.Obj("ShieldBubble", pickup.transform);
            CircleCollider2D bubbleArea = bubble.AddComponent<CircleCollider2D>();
            bubbleArea.isTrigger = true;
            bubble.AddComponent<MeshFilter>();
            bubble.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/BunnyShield");
            Build.Add<ShieldManager>(bubble, "maxSize", 2f);

            // The fart cloud (switched on by the level's events): it drifts right along the ground for 5 s, fading, and
            // each grown bunny it passes has a baby. Two grown bunnies stand in its way.
            PlacedBunny(world, 26, BunnyStage.Grown);
            PlacedBunny(world, 33, BunnyStage.Grown);
            GameObject fart = Build.Obj("SpecialFart", world, 22, groundY + 0.75f, 0);
            Rigidbody2D fartBody = fart.AddComponent<Rigidbody2D>();
            fartBody.bodyType = RigidbodyType2D.Kinematic;
            Build.Box(fart, 2, 1.5f, true);
            Build.Sprite(Build.Obj("Cloud", fart.transform), "Creatures/SpecialBunnies/FartCloud");
            Build.Add<SpecialFart>(fart, "alphaCurve", AnimationCurve.Linear(0, 1, 1, 0), "scaleCurve", AnimationCurve.Linear(0, 1, 1, 2));
            fart.SetActive(false);

            // The rage: while it exists every bunny hops 1.7 times as far.
            GameObject rage = Build.Obj("BunnyRage", world);
            rage.AddComponent<BunnyRage>();
            rage.SetActive(false);

            // The level's events: the fart at 2 s, the rage at 6 s.
            BossEvents.Timeline(Build.Obj("LevelEvents", world), 2f, fart, "SetActive", true, 6f, rage, "SetActive", true);

            // Killing water on the ground: any bunny or queen that touches it dies.
            KillingWater(world, -30);

            // The big queen hops toward the castle gate (BunnyCastleHopping, chosen over BunnyFollow while the level
            // has a gate); when it dies 8 queens burst out of it in a fan.
            GameObject bigQueen = SpecialBunny("BigQueen", world, -37, 1.6f, 30f);
            bigQueen.AddComponent<BunnyCastleHopping>();
            bigQueen.AddComponent<BunnyFollow>();
            Build.Add<QueenBunnyPopOnDestroy>(bigQueen, "deathBunniesSpeed", 6f);

            // The face eater leaps onto the face of the nearest unit within 10, darkens it and after 8 s eats it and
            // breeds a copy of itself; with no unit near it shuffles left or right at random in small hops
            // (BunnyRandomMovementNoAttraction).
            GameObject eater = SpecialBunny("FaceEaterBunny", world, -14, 0.6f, 60f);
            eater.AddComponent<FaceEaterBunny>();
            Build.Add<BunnyRandomMovementNoAttraction>(eater, "jumpMulti", 0.3f);
            // The face bomber leaps, glowing red, at the nearest unit within 16; with none near it shuffles toward the
            // bunnies' attractions in small hops (GenericBunnyRandomMovement).
            GameObject bomber = SpecialBunny("FaceBomberBunny", world, -18, 0.6f, 30f);
            Build.Add<FaceBomberBunny>(bomber, "maxAttackRange", 16f);
            Build.Add<GenericBunnyRandomMovement>(bomber, "jumpPowerMulti", 0.3f);
        }

        // A special bunny placed in the level: QueenHealth (a placed queen is not taken into the bunny pool) on a
        // dynamic body on the bunny layer, with the movement manager and the bunny's jump mass; its movement
        // controllers are added by the caller.
        static GameObject SpecialBunny(string name, Transform parent, float x, float size, float health)
        {
            GameObject bunny = Build.Obj(name, parent, x, groundY + size / 2, 0);
            bunny.layer = CreaturePrefabs.bunnyLayer;
            bunny.tag = GameTags.Bunny;
            Build.Sprite(bunny, "Creatures/SpecialBunnies/" + name);
            bunny.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            Build.Box(bunny, size, size);
            Build.Add<QueenHealth>(bunny, "maxHealth", health);
            bunny.AddComponent<MovementManager>();
            bunny.AddComponent<BunnyMassManager>();
            return bunny;
        }

        // A bunny placed in the level by hand (the bunny prefab): at start it hands its place to a pooled bunny of its
        // stage.
        static void PlacedBunny(Transform parent, float x, BunnyStage stage)
        {
            GameObject bunny = Object.Instantiate(Resources.Load<GameObject>("Creatures/Bunny"), parent);
            bunny.transform.localPosition = new Vector3(x, groundY + 0.25f, 0);
            Build.Set(bunny.GetComponent<BunnyAgeHandler>(), "stage", stage, "startAsABaby", false);
        }

        // A strip of water on the ground that kills whatever has Health and touches it (KillOnContact).
        static void KillingWater(Transform world, float x)
        {
            GameObject water = Build.Obj("KillingWater", world, x, groundY + 0.1f, 0);
            Build.Sprite(water, "Structures/Water/KillingWater");
            Build.Box(water, 2, 0.5f, true);
            water.AddComponent<KillOnContact>();
        }

        // ---------------------------------------------------------------- traps (J16)
        // Along the ground, left to right: a gap in the ground over the level's death zone, killing water, a spike
        // biter, the castle, a totem laser and a bunny splitter. The level's bunnies hop into them.
        [Scene("Demo Traps")]
        static void Traps(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;

            // A bare gap 3 wide cut in the ground (GapCreator, its x scale); what falls in drops below -15, where the
            // level's death zone kills it.
            GameObject gap = Build.Obj("GapCreator", world, -30, groundY, 0);
            gap.transform.localScale = new Vector3(3, 1, 1);
            gap.AddComponent<GapCreator>();
            GameObject deathZone = Build.Obj("DeathZone", world);
            Build.Box(deathZone, 1, 1, true);
            deathZone.AddComponent<DeathZone>();

            KillingWater(world, -20);

            // The spike biter: its jaws (a looped part animation) turn toward the bunny that touches it and bite it dead.
            GameObject biter = Build.Obj("SpikeBiter", world, -12, groundY + 0.25f, 0);
            Build.Box(biter, 1, 0.5f, true);
            GameObject jaws = Build.Obj("Jaws", biter.transform);
            Build.Sprite(jaws, "Structures/SpikeBiter/Jaws");
            Build.Add<LoopedPartAnimation>(jaws, "animationParts", Build.Frames("Structures/SpikeBiter/Bite_", 4, 0.1f), "indexOfLoop", 3);
            biter.AddComponent<SpikeBiter>();

            // The totem laser: two totems facing each other, the beam (a BunnyKillerLaser) stretched between their laser
            // points at hopping height.
            GameObject totems = Build.Obj("TotemManager", world, 14, groundY, 0);
            SpriteRenderer totem1 = Build.Sprite(Build.Obj("Totem1", totems.transform, -3, 1, 0), "Structures/Totem/Totem");
            SpriteRenderer totem2 = Build.Sprite(Build.Obj("Totem2", totems.transform, 3, 1, 0), "Structures/Totem/Totem");
            GameObject beam = Build.Obj("LaserBeam", totems.transform);
            SpriteRenderer beamRend = Build.Sprite(beam, "Structures/Totem/LaserBeam");
            Build.Box(beam, 1, 0.2f, true);
            Build.Add<BunnyKillerLaser>(beam, "particals", new OneTimeAnimation[0]);
            Build.Add<TotemManager>(totems, "totem1", totem1, "totem2", totem2, "laserBeam", beamRend, "laserPointOffset", new Vector3(0.4f, 0.3f, 0));

            // The bunny splitter: a laser standing 5 high (BunnySplitterManager sizes it and its trigger); each bunny that
            // hops through it is copied twice.
            GameObject splitter = Build.Obj("BunnySplitterManager", world, 26, groundY, 0);
            GameObject laser = Build.Obj("SplitterLaser", splitter.transform);
            SpriteRenderer laserRend = Build.Sprite(laser, "Structures/LaserStuff/SplitterLaser");
            laserRend.drawMode = SpriteDrawMode.Sliced;
            Build.Box(laser, 0.2f, 1, true);
            Build.Add<BunnySplitter>(laser, "bunnynumber", 2);
            Build.Add<BunnySplitterManager>(splitter, "laser", laserRend, "size", 5f);
        }

        // ---------------------------------------------------------------- machines (J16)
        // Left of the castle three devices with rotator handles (a drag on the ring turns the device): a fan, a
        // trampoline and a furnace, each laid out by its resizer. Right of it a speedy elevator under a landing and a
        // ship that sails after its flag.
        [Scene("Demo Machines")]
        static void Machines(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;

            // The fan device: the resizer snaps the fan to whole tiles (5 of 1), hides its side borders, and in play hands
            // the rotator to the fan, adds the shrink-on-death and removes itself. The fan blows along its up.
            const float fanWidth = 5.2f, fanMargin = 1.18f;
            GameObject fanDevice = Build.Obj("FanDevice", world, -30, groundY, 0);
            GameObject fanStructure = Build.Obj("FanStructure", fanDevice.transform);
            GameObject fan = Build.Obj("Fan", fanStructure.transform);
            Build.Sprite(fan).drawMode = SpriteDrawMode.Tiled;
            Build.Add<LoopedAnimation>(fan, "animationParts", Build.Frames("Sprites/NewSprites/SpecificMechanics/Fan/fan-sheet_", 4, 0.1f));
            Build.Box(fan, fanWidth, 1, true);
            Build.Add<Fan>(fan, "fanRange", 6f, "pushPower", 15f, "powerDropOff", AnimationCurve.Linear(0, 1, 1, 0));
            Build.Add<FanResizer>(fanDevice, "fanWidth", fanWidth, "rotatorExtraSize", fanMargin, "fanSettings", new FanResizer.FanSettings {
                fan = fan.transform, leftBorder = Border("LeftBorder", fanStructure), rightBorder = Border("RightBorder", fanStructure),
                backBorder = Border("BackBorder", fanStructure), rotator = Rotator("FanRotator", fanDevice.transform, fanStructure.transform, fanWidth + fanMargin) });

            // The trampoline device: its surface (the mesh's trigger) bounces bunnies along the structure's up; the
            // resizer lays out the mesh and its borders from the width, every frame.
            const float trampolineWidth = 4f, trampolineMargin = 1.18f;
            GameObject trampolineDevice = Build.Obj("TrampolineDevice", world, -20, groundY + 0.57f, 0);
            GameObject trampolineStructure = Build.Obj("TrampolineStructure", trampolineDevice.transform);
            trampolineStructure.AddComponent<Trampoline>();
            GameObject mesh = Build.Obj("TrampolineMesh", trampolineStructure.transform);
            mesh.AddComponent<MeshFilter>();
            MeshRenderer meshRend = mesh.AddComponent<MeshRenderer>();
            Build.Box(mesh, 1, 0.0896f, true).offset = new Vector2(0, 0.04f);
            Build.Add<TrampolineResizer>(trampolineDevice, "trampolineWidth", trampolineWidth, "rotatorExtraSize", trampolineMargin,
                "trampolineSettings", new TrampolineResizer.TrampolineSettings { trampoline = meshRend, leftBorder = Border("LeftBorder", trampolineStructure),
                    rightBorder = Border("RightBorder", trampolineStructure), backBorder = Border("BackBorder", trampolineStructure),
                    rotator = Rotator("TrampolineRotator", trampolineDevice.transform, trampolineStructure.transform, trampolineWidth + trampolineMargin) });

            // The furnace device: bunnies touching the furnace are burnt for gold; the resizer sizes it and its borders
            // at start, then in play hands the rotator to the furnace, adds the shrink-on-death and removes itself.
            const float furnaceWidth = 4f, furnaceMargin = 1.18f;
            GameObject furnaceDevice = Build.Obj("FurnaceDevice", world, -10, groundY + 0.25f, 0);
            GameObject furnaceStructure = Build.Obj("FurnaceStructure", furnaceDevice.transform);
            GameObject furnace = Build.Obj("Furnace", furnaceStructure.transform);
            Build.Sprite(furnace, "Structures/Furnace/Furnace");
            BoxCollider2D furnaceBox = Build.Box(furnace, furnaceWidth, 1, true);
            Build.Add<Furnace>(furnace, "goldPerKill", 1f, "handAnimCurve", AnimationCurve.Linear(0, 0, 1, 1));
            SpriteRenderer furnaceBack = Border("BackBorder", furnaceStructure);
            Build.Box(furnaceBack.gameObject, 1, 0.25f);
            Build.Add<FurnaceResizer>(furnaceDevice, "furnaceWidth", furnaceWidth, "rotatorExtraSize", furnaceMargin, "furnaceSettings", new FurnaceResizer.FurnaceSettings {
                furnace = furnaceBox, leftBorder = Border("LeftBorder", furnaceStructure), rightBorder = Border("RightBorder", furnaceStructure), backBorder = furnaceBack,
                rotator = Rotator("FurnaceRotator", furnaceDevice.transform, furnaceStructure.transform, furnaceWidth + furnaceMargin) });

            // The speedy elevator, 7 wide, parked at the ground under a landing row (its target platform, where it cuts
            // its shaft): while a unit stands on its left part it lifts to the landing, while empty it comes back down.
            // No starting bunny is placed within 12 of it (the spawner's avoidance area), so a unit sent there is not
            // drawn away by a fight.
            GameObject spawner = l.world.GetComponentInChildren<RandomBunnySpawner>().gameObject;
            Build.Add<SpawnAvoidanceArea>(Build.Obj("SpawnAvoidanceArea", spawner.transform, 10, 0, 0), "avoidanceExtent", 12f);
            GameObject row = Build.Obj("LandingRow", world, 3.5f, groundY + 4, 0);
            // (the elevator cuts its shaft in the landing at Awake, before the landing's own Start)
            GameObject landing = Build.Obj("Landing", row.transform);
            Build.Sprite(landing);
            Build.Box(landing, 15, 0.5f);
            Build.Add<PlatformBase>(landing, "width", 15f);
            PlatformManager rowManager = row.AddComponent<PlatformManager>();
            GameObject elevator = Build.Obj("SpeedyElevator", world, 10, groundY, 0);
            SpriteRenderer elevatorRend = Build.Sprite(elevator);
            elevatorRend.drawMode = SpriteDrawMode.Tiled;
            elevatorRend.size = new Vector2(7, 0.5f);
            Build.Box(elevator, 7, 0.5f);
            Build.Add<ElevatorPlatform>(elevator, "width", 7f, "targetPlatformManager", rowManager);
            elevator.AddComponent<SpeedyElevatorController>();

            // The flag ship: it sails its lake after its flag's x (ShipFlagController); the flag faces its way.
            LevelContent.Ship("FlagShip", world, 30, false, true);
        }

        // ---------------------------------------------------------------- portals (J16)
        // A pair of local portals under their portal manager, which gives them new border pieces at start. Each holder is the
        // structure its rotator turns and carries the LocalPortal that its mesh's trigger reports to (through the
        // holder's body); mesh and trigger are as the manager's editor layout leaves them for width 3.6: the mesh turned
        // over below the holder, the trigger a thin strip across the holder's pivot. A bunny in one end comes out of
        // the other along that end's up.
        internal static void PortalPair(Transform world, Vector2 a, float angleA, Vector2 b, float angleB)
        {
            const float width = 3.6f, margin = 2.5f;
            GameObject portals = Build.Obj("Portals", world);
            PortalManager.PortalSettings portalA = Portal("PortalA", portals.transform, a, angleA, width, margin);
            PortalManager.PortalSettings portalB = Portal("PortalB", portals.transform, b, angleB, width, margin);
            Build.Set(portalA.portalHolder.GetComponent<LocalPortal>(), "otherEnd", portalB.portalHolder.GetComponent<LocalPortal>());
            Build.Set(portalB.portalHolder.GetComponent<LocalPortal>(), "otherEnd", portalA.portalHolder.GetComponent<LocalPortal>());
            Build.Add<PortalManager>(portals, "portalWidth", width, "rotatorExtraSize", margin, "portal1", portalA, "portal2", portalB);
        }

        static PortalManager.PortalSettings Portal(string name, Transform parent, Vector2 position, float angle, float width, float margin)
        {
            PortalManager.PortalSettings portal = LevelScripting.PortalPieces(name, parent, 0, width);
            Transform holder = portal.portalHolder.transform;
            holder.position = position;
            holder.eulerAngles = new Vector3(0, 0, angle);
            BoxCollider2D trigger = portal.portal.GetComponent<BoxCollider2D>();
            trigger.size = new Vector2(1, 0.0896f);
            trigger.offset = new Vector2(0, -0.3851f);
            holder.gameObject.AddComponent<LocalPortal>();
            portal.rotator = Rotator(name + "Rotator", parent, holder, width + margin);
            return portal;
        }

        // A border sprite of a device, under its structure (the resizer places and sizes it).
        static SpriteRenderer Border(string name, GameObject structure)
        {
            return Build.Sprite(Build.Obj(name, structure.transform), "Structures/Borders/" + name);
        }

        // A rotator handle (StructureRotator) over a structure: a ring on the GUI layer, scaled as the resizer's editor
        // layout leaves it (the structure's width plus a margin); a drag on the ring, outside its inner part (the
        // material's _Near), turns the structure toward the mouse.
        internal static StructureRotator Rotator(string name, Transform parent, Transform structure, float scale)
        {
            GameObject rotator = Build.Obj(name, parent);
            rotator.transform.position = structure.position;
            rotator.transform.localScale = Vector3.one * scale;
            rotator.layer = LayerMasks.layerIndexOfGUI;
            Material ring = new Material(Shader.Find("Sprites/Default"));
            ring.SetFloat("_Near", 0.4f);
            rotator.AddComponent<MeshFilter>();
            rotator.AddComponent<MeshRenderer>().sharedMaterial = ring;
            CircleCollider2D handle = rotator.AddComponent<CircleCollider2D>();
            handle.radius = 0.5f;
            handle.isTrigger = true;
            return Build.Add<StructureRotator>(rotator, "structure", structure, "selectedColor", new Color(1, 0.8f, 0.2f));
        }
    }
}
