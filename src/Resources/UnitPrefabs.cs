// Prefabs of the player's units as Resources.Load serves them: the units the castle buttons buy (their roots are
// saved inactive, the buttons switch them on after setting them up), their flags, what they shoot, and the flag
// box-selection manager. Built with just the components, children and values the unit code looks up; art stays blank.
using Builders;
using Game.AI;
using Game.Animation;
using UnityEngine;
using UnityEngine.Events;

namespace Builders
{
    public static class UnitPrefabs
    {
        public const int soldierLayer = 10;
        public const int farmerLayer = 9;
        public const int wheatLayer = 12;
        public const int guiLayer = LayerMasks.layerIndexOfGUI;
        public const int flagLayer = 19;
        public const int arrowLayer = 24;

        [RuntimeInitializeOnLoadMethod]
        static void Register()
        {
            // Flags: a button the player drags (the shadow button it makes in Start takes the clicks on the GUI layer);
            // the flag's own box is on the flag layer, where box selection looks for it.
            foreach (string path in new[] { "Units/Soldier/SoldierFlag", "Units/Archer/ArcherFlag", "Units/CarrotPerson/CarrotFlag",
                "Units/EscortPerson/EscortPersonFlag", "Units/Catapult/CatapultFlag", "Units/Builder/BuilderFlag", "Units/Ship/ShipFlag",
                "Units/BunnyMover/BunnyMoverFlag", "Units/OtherUnits/NeutralFlag" })
            {
                Engine.RegisterPrefab(path, root =>
                {
                    root.layer = flagLayer;
                    Build.Sprite(root);
                    Build.Box(root, 0.5f, 1f);
                    // The flag's upgrade button (GUI layer) beside it, above the bottom bar that holds the minimap;
                    // FlagManager hands it the unit's upgrader.
                    GameObject upgrade = Build.Obj("UpgradeButton", root.transform, 0.9f, 0.6f, 0);
                    upgrade.layer = guiLayer;
                    Build.Sprite(upgrade);
                    Build.Box(upgrade, 0.8f, 0.8f);
                    // The soldier flag also keeps the upgrade button the old SoldierAI units show (SoldierTutorial points at it; helper HG).
                    if (path == "Units/Soldier/SoldierFlag")
                        Build.Obj("SoldierUIUpgrader", upgrade.transform).AddComponent<SoldierUIUpgrader>();
                    // The chobo's flag: a grab button and a release button beside it, partners under the flag (the grab
                    // button, found first, gets the unit); each plays its own press animation.
                    if (path == "Units/BunnyMover/BunnyMoverFlag")
                    {
                        GameObject release = Build.Obj("ReleaseButton", root.transform, 1.8f, 0.6f, 0);
                        release.layer = guiLayer;
                        Build.Sprite(release);
                        Build.Box(release, 0.8f, 0.8f);
                        foreach (GameObject button in new[] { upgrade, release })
                        {
                            Build.Add<OneTimeAnimation>(button, "playOnStart", false, "destroyOnEnd", false,
                                "animationParts", new System.Collections.Generic.List<SpriteFrame> { new SpriteFrame(0.1f, Resources.Load<Sprite>("Sprites/MainUI/ChoboButton")) });
                            Build.Add<ChoboButtonUpgrader>(button, "release", button == release);
                        }
                    }
                    else if (path == "Units/Builder/BuilderFlag")
                        upgrade.AddComponent<Game.AI.Upgrades.BuilderUpgraderButton>();
                    else if (path == "Units/Catapult/CatapultFlag")
                    {
                        // The artillery's fire button: its own animation runs over the flight of a cannon's ball; at rest,
                        // hovered and pressed it shows its own sprites (not the units' upgrade levels).
                        Build.Add<OneTimeAnimation>(upgrade, "animationParts", Build.Frames("Sprites/MainUI/CannonButton", 6, 0.1f), "playOnStart", false, "destroyOnEnd", false);
                        Build.Add<CannonButtonUpgrader>(upgrade, "doUpgradeAnimation", false, "useUpgradeSprites", false,
                            "unselected", Resources.Load<Sprite>("Sprites/MainUI/CannonButton5"), "selected", Resources.Load<Sprite>("Sprites/MainUI/CannonButtonPressed"),
                            "mouseOver", Resources.Load<Sprite>("Sprites/MainUI/CannonButtonHighlight"));
                    }
                    else
                        Build.Add<Game.AI.Upgrades.ButtonUpgrader>(upgrade, "firstBenefitIcon", Game.AI.Upgrades.UpgradeBenefitType.swordBoost,
                            "secondBenefitIcon", Game.AI.Upgrades.UpgradeBenefitType.speedBoost);
                    // Units whose reach is measured along the ground show it around their flag; the catapult's flag shows
                    // its bomb's reach as a circle, the carrot's the range its carrot person draws bunnies from.
                    if (path == "Units/Soldier/SoldierFlag" || path == "Units/Archer/ArcherFlag" || path == "Units/Builder/BuilderFlag")
                        Build.Obj("RangeHighlight", root.transform).AddComponent<RangeHighlight>();
                    else if (path == "Units/Catapult/CatapultFlag" || path == "Units/CarrotPerson/CarrotFlag")
                        Build.Add<RangeHighlight>(Build.Obj("RangeHighlight", root.transform), "indicatorType", path == "Units/Catapult/CatapultFlag"
                            ? RangeHighlight.IndicatorType.circleIndicator : RangeHighlight.IndicatorType.attractorRangeIndicator);
                    root.AddComponent<DropScript>();
                });
            }

            // The soldier: walks to its flag (UnitMovement), finds bunnies near the flag and swings its sword; the
            // "SoldierAttack" part of its SpriteAnimation calls AttackDone when the swing reaches the hit frame.
            Engine.RegisterPrefab("Units/Soldier/NewSoldier", root =>
            {
                root.SetActive(false);
                UnitBody(root, FlagManager.FlagType.Soldier);
                SpriteAnimation animation = root.AddComponent<SpriteAnimation>();
                root.AddComponent<UnitMovement>();
                // The sword reaches forward: the side it faces when the sprite is not flipped.
                SoldierAttackScript attack = Build.Add<SoldierAttackScript>(root, "swordOffset", new Vector2(0.45f, 0.2f));
                // Its flag's upgrade button buys these two steps (helper HD1b).
                Build.Add<Game.AI.Upgrades.SoldierUpgrader>(root, "upgrades", new[] {
                    new Game.AI.Upgrades.SoldierUpgrader.SoldierUpgrade { cost = 30, increaseInSpeed = 0.5f, increaseInDamage = 2f, increaseInPushPower = 1f, increaseInAttackSpeed = 0.2f },
                    new Game.AI.Upgrades.SoldierUpgrader.SoldierUpgrade { cost = 60, increaseInSpeed = 0.5f, increaseInDamage = 3f, increaseInPushPower = 1f, increaseInAttackSpeed = 0.2f } });
                AnimationPart swing = Part("SoldierAttack", false, 4, 0.1f, 0.25f);
                Build.On(swing.onTimeReach.onTimeReach, attack, "AttackDone");
                Animate(animation, swing);
            });

            // The archer: walks to its flag, keeps its distance from bunnies near the flag and shoots; the "Shoot" part
            // of its SpriteAnimation calls Fire at its end (the arrow leaves the bow), "Recoil" follows.
            Engine.RegisterPrefab("Units/Archer/Archer", root =>
            {
                UnitBody(root, FlagManager.FlagType.Archer);
                SpriteAnimation animation = root.AddComponent<SpriteAnimation>();
                root.AddComponent<UnitMovement>();
                AnimationPart shoot = Part("Shoot", false, 3, 0.1f, 0.3f);
                Animate(animation, shoot, Part("Recoil", false, 3, 0.1f, 99f));
                ArcherAttackScript archer = Build.Add<ArcherAttackScript>(root, "bowOffset", new Vector3(0.3f, 0.7f, 0),
                    "arrow", Resources.Load<GameObject>("Units/Archer/Arrow"));
                Build.On(shoot.onTimeReach.onTimeReach, archer, "Fire");
                // Its flag's upgrade button buys these two steps.
                Build.Add<Game.AI.Upgrades.ArcherUpgrader>(root, "upgrades", new[] {
                    new Game.AI.Upgrades.ArcherUpgrader.ArcherUpgrade { cost = 40, increaseInSpeed = 0.5f, increaseInNumberOfArrows = 1, decreaseInTimeBetweenAttacks = 0.2f },
                    new Game.AI.Upgrades.ArcherUpgrader.ArcherUpgrade { cost = 80, increaseInSpeed = 0.5f, increaseInNumberOfArrows = 1, decreaseInTimeBetweenAttacks = 0.2f } });
            });

            // The arrow: a body flying under gravity that sticks in what it hits and damages it (layer 24: the level's
            // collision matrix lets arrows hit only bunnies and the ground).
            Engine.RegisterPrefab("Units/Archer/Arrow", root =>
            {
                root.layer = arrowLayer;
                Build.Sprite(root).enabled = false;
                root.AddComponent<Rigidbody2D>();
                Build.Box(root, 0.3f, 0.1f);
                root.AddComponent<Arrow>();
            });

            // The carrot person: walks to its flag; bunnies are drawn to it (JumpAttractor) and hop more often near it
            // (JumpInducer); they can attack it (UnitHealth) and eat it (EatableCarrotPerson, its health the flag's
            // upgrade button raises with the rest).
            Engine.RegisterPrefab("Units/CarrotPerson/CarrotMan", root =>
            {
                UnitBody(root, FlagManager.FlagType.CarrotPerson);
                Animate(root.AddComponent<SpriteAnimation>());
                root.AddComponent<UnitMovement>();
                root.AddComponent<CarrotPersonScript>();
                root.AddComponent<UnitHealth>();
                Build.Add<JumpAttractor>(root, "intialAttraction", 0.5f, "distanceForDropOff", 1f, "dropOff", 0.028f);
                Build.Add<JumpInducer>(root, "intialJumpEffect", -2f, "distanceForDropOff", 1f, "dropOff", 0.2f);
                Build.Add<EatableCarrotPerson>(root, "maxHealth", 20f);
                // Its health bar over it (AddHealthDisplayer), and the smell marks that sweep its attraction range while
                // its flag is carried (CarrotSmellVisual copies the two marks under the ground).
                root.AddComponent<AddHealthDisplayer>();
                HudPrefabs.SmellVisual<CarrotSmellVisual>(root.transform);
                Build.Add<CarrotUpgrader>(root, "upgrades", new[] {
                    new CarrotUpgrader.CarrotUpgrades { cost = 20, increaseInSpeed = 0.5f, increaseInHealth = 10f, increaseInRangeBeforeDropOff = 0.5f },
                    new CarrotUpgrader.CarrotUpgrades { cost = 40, increaseInSpeed = 0.5f, increaseInHealth = 10f, increaseInRangeBeforeDropOff = 0.5f } });
            });

            // The ground range shown around a flag: two end markers and the stretch between them.
            Engine.RegisterPrefab("Units/UnitStuff/FlagStuff/RangeIndicators/RangeHighlight", root =>
            {
                SpriteRenderer left = Build.Sprite(Build.Obj("LeftFlag", root.transform));
                SpriteRenderer right = Build.Sprite(Build.Obj("RightFlag", root.transform));
                SpriteRenderer middle = Build.Sprite(Build.Obj("Middle", root.transform));
                Build.Add<HilightManager>(root, "leftFlag", left, "rightFlag", right, "middleHighlight", middle);
            });

            // The builder (bought with a generic castle button): walks to its flag; its flag's button sells a block the
            // player drags into place, which the builder walks within range of and builds with its gun.
            Engine.RegisterPrefab("Units/Builder/Builder", root =>
            {
                root.SetActive(false);
                UnitBody(root, FlagManager.FlagType.Builder);
                root.AddComponent<UnitMovement>();
                GameObject gun = Build.Obj("Gun", root.transform, 0, 0.6f, -0.01f);
                LoopedPartAnimation gunAnimation = Build.Add<LoopedPartAnimation>(gun, "spriteRend", Build.Sprite(gun),
                    "animationParts", new System.Collections.Generic.List<SpriteFrame> { new SpriteFrame(0.1f, Resources.Load<Sprite>("Sprites/Units/Builder/Gun0")) });
                Build.Add<Game.AI.Upgrades.BuilderUpgrader>(root, "gun", gunAnimation, "cooldown", 10f, "maxRange", 15f);
                root.AddComponent<BuilderMovementScript>();
            });

            // The block a builder sells: a held button the player drags; it holds blockLength pieces ("Units/Builder/Block").
            Engine.RegisterPrefab("Units/Builder/BuildingBlock", root =>
            {
                root.layer = guiLayer;
                Build.Sprite(root);
                Build.Box(root, 0.5f, 2.5f, true);
                root.AddComponent<BuilderBlock>();
            });

            // One piece of a block: its box (a wall or bridge once built) and its two looks, outside (while held) and
            // inside (built).
            Engine.RegisterPrefab("Units/Builder/Block", root =>
            {
                Build.Sprite(root);
                Build.Box(root, 0.5f, 0.5f);
                foreach (string look in new[] { "Outside", "Inside" })
                {
                    GameObject part = Build.Obj(look, root.transform);
                    Build.Sprite(part);
                    Build.Add<LoopedAnimation>(part, "animationParts", new System.Collections.Generic.List<SpriteFrame> { new SpriteFrame(0.1f, Resources.Load<Sprite>("Sprites/Units/Builder/Block" + look)) });
                }
            });

            // The fading mark on the ground where a flag was dropped (DropScript.OnRelease -> HighlightArea.HighlightPoint).
            Engine.RegisterPrefab(HighlightArea.ObjectPath, root =>
            {
                root.transform.position = new Vector3(0, GroundSpriteCreator.groundYPosition, HighlightArea.zPos);
                Build.Sprite(root);
                root.AddComponent<HighlightArea>();
            });

            // Box selection of flags: a GUI button behind the play area above the flags; dragging on it boxes flags.
            Engine.RegisterPrefab("Units/UnitStuff/FlagStuff/MutlipleSelectionManager", root =>
            {
                root.layer = guiLayer;
                root.transform.position = new Vector3(0, 10.5f, -9.79f);
                Build.Box(root, 10000f, 20f);
                GameObject box = Build.Obj("SelectionBox", root.transform);
                SpriteRenderer boxRend = Build.Sprite(box);
                Build.Add<MultipleFlagSelection>(root, "selectionRenderer", boxRend, "showInPregameScreen", false);
            });

            // The particle emitters a bunny registers with while it eats (yellow) or bleeds.
            foreach (string path in new[] { Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.WheatParticalsPath, Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.AttackBloodParticalsPath })
            {
                Engine.RegisterPrefab(path, root =>
                {
                    root.AddComponent<ParticleSystem>();
                    root.AddComponent<ParticleSystemController>();
                });
            }
        }

        // A sprite animation part of `frames` blank frames of `frameLength` s, whose event fires at `eventTime` (animation time).
        public static AnimationPart Part(string id, bool loop, int frames, float frameLength, float eventTime)
        {
            AnimationPart part = new AnimationPart(id);
            part.loop = loop;
            part.frames = Build.Frames("Sprites/Units/" + id, frames, frameLength).ToArray();
            part.onTimeReach = new Game.Animation.AnimationEvent();
            part.onTimeReach.onTimeReach = new UnityEvent();
            part.onTimeReach.timeToCall = eventTime;
            return part;
        }

        // A unit's sprite animation: standing (1 blank frame), walking (4 of 0.1 s) and the given parts.
        public static SpriteAnimation Animate(SpriteAnimation animation, params AnimationPart[] parts)
        {
            Build.Set(animation, "standing", Part("Standing", true, 1, 1f, 99f), "walking", Part("Walking", true, 4, 0.1f, 99f),
                "animationParts", new System.Collections.Generic.List<AnimationPart>(parts));
            return animation;
        }

        // A unit's body: on the soldier layer, drawn standing on its pivot (the castle buys it at the ground's height),
        // its box above the pivot, led by a flag of its type.
        static void UnitBody(GameObject root, FlagManager.FlagType type)
        {
            root.layer = soldierLayer;
            root.transform.position = new Vector3(0, -3.9f, 0.5f);
            root.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0f), 16);
            Build.Box(root, 0.5f, 1f, true).offset = new Vector2(0, 0.5f);
            Build.Add<FlagManager>(root, "type", type);
            // Its minimap icon, which is also how area checks (AiHelper.GetUnitTypesInArea) tell the unit's type.
            Build.Add<MiniMapIcon>(root, "iconType", type == FlagManager.FlagType.Archer ? MiniMapIcon.MiniMapIconType.Archer
                : type == FlagManager.FlagType.CarrotPerson ? MiniMapIcon.MiniMapIconType.Carrot
                : type == FlagManager.FlagType.Builder ? MiniMapIcon.MiniMapIconType.Builder : MiniMapIcon.MiniMapIconType.Soldier);
        }
    }
}
