// Prefabs loaded by the scripted parts of a level (events, dialogue, cinematics) and by the skirmish base: the speech
// bubble a LineChooser drops on its speaker, the dialogue canvas, the cinematic flash, the windmill town hall with its
// purchase buttons, the buildings it sells (the spring among them), the placement ghost, the mine coins and the sun/moon
// dial of the day cycle.
// Art and sound stay blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Builders
{
    public static class ScriptingPrefabs
    {
        const string town = "LevelCreation/SkirmishMode/TownBuilding/";

        static T Button<T>(string name, Transform parent, float x, float y, params object[] fields) where T : Component
        {
            GameObject go = Build.Obj(name, parent, x, y, 0);
            go.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(go);
            Build.Box(go, 2, 2);
            return Build.Add<T>(go, fields);
        }

        // A building the base sells: SkirmishBuilding (cost, footprint, list it counts in) and the health bunnies eat.
        static void Building(GameObject root, string name, SkirmishBuilding.HouseType type, float cost)
        {
            Build.Sprite(root);
            Build.Box(root, 2, 2, true);
            Build.Add<SkirmishBuilding>(root, "cost", cost, "width", 2f, "houseType", type, "buildingName", name);
            Build.Add<HouseHealth>(root, "health", 100f);
        }

        [RuntimeInitializeOnLoadMethod]
        static void Register()
        {
            // LineChooser.TriggerRandom: a bubble that drops onto its speaker and types the line.
            Engine.RegisterPrefab("Prefabs/TextBubbleForEvents", root =>
            {
                Build.Sprite(root);
                GameObject text = Build.Obj("Text", root.transform, 0, 0.5f, -0.01f);
                text.AddComponent<Text>();
                text.AddComponent<TextTyper>();
                Build.Add<BubbleCall>(root, "dropCurve", AnimationCurve.Linear(0, 0, 1, 1), "animationTime", 0.5f);
            });

            // DialogueSystem.Awake: the canvas whose texts and image the dialogue writes to.
            Engine.RegisterPrefab("Prefabs/GUI/Cinematics/DialogueCanvas", root =>
            {
                root.AddComponent<RectTransform>();
                root.AddComponent<Canvas>();
                Text line = Build.Obj("Sentence", root.transform).AddComponent<Text>();
                Text who = Build.Obj("Speaker", root.transform).AddComponent<Text>();
                Image image = Build.Obj("SpeakerImage", root.transform).AddComponent<Image>();
                Build.Add<DialogueCanvas>(root, "text", line, "speakerName", who, "speakerImage", image);
            });

            // CinematicsDirector: the white flash a cinematic point can open with.
            Engine.RegisterPrefab("Prefabs/GUI/GameplayGUI/flash", root =>
            {
                Build.Sprite(root);
                root.AddComponent<AlphaOverTime>();
            });

            // WindmillPurchase.GetWindmill: the town hall (windmill with its depot), the edges of its building area
            // with their expansion buttons, and the buttons that buy buildings inside it.
            // It stands on the ground and its buttons hang low, below the flags' box-selection area.
            Engine.RegisterPrefab(town + "Prefabs/WindmillTownHall", root =>
            {
                root.transform.position = new Vector3(0, -2.42f, 0);
                SpriteRenderer rend = Build.Sprite(root);
                Build.Box(root, 3, 4, true);
                GameObject king = Build.Obj("King", root.transform, 0, 2, 0);
                Build.Sprite(king);
                king.AddComponent<Rigidbody2D>();
                king.AddComponent<KingShake>();
                Build.Add<EatableObjectives>(root, "spriteRenderer", rend, "resources", 2000f, "sprites", new List<Sprite> { Resources.Load<Sprite>("Windmill_0") },
                    "deadSprite", Resources.Load<Sprite>("WindmillDead"));
                root.AddComponent<GoldDepot>();
                GameObject left = Build.Obj("LeftEdge", root.transform, -6, 0, 0);
                GameObject right = Build.Obj("RightEdge", root.transform, 6, 0, 0);
                Button<WindmillAreaExpand>("ExpandLeft", left.transform, 0, 1.5f);
                Button<WindmillAreaExpand>("ExpandRight", right.transform, 0, 1.5f, "rightSide", true);
                GameObject buttons = Build.Obj("Buttons", root.transform, 0, 1.5f, 0);
                Button<BuildingPurchaseButton>("BuyGoldDepot", buttons.transform, -2, 0, "buildingType", BuildingPurchaseButton.BuildingType.MinerDepot);
                Button<BuildingPurchaseButton>("BuySoldierHouse", buttons.transform, 2, 0, "buildingType", BuildingPurchaseButton.BuildingType.SoldierHouse, "limitedByHousingLimit", true);
                Button<BuildingPurchaseButton>("BuySpring", buttons.transform, 0, 0, "buildingType", BuildingPurchaseButton.BuildingType.Spring);
                Build.Add<SkirmishHomeBase>(root, "leftBaseEdge", left.transform, "rightBaseEdge", right.transform, "buttonsParent", buttons);
            });

            Engine.RegisterPrefab(town + "Prefabs/PurchaseableBuildings/GoldDepot", root =>
            {
                Building(root, "Gold depot", SkirmishBuilding.HouseType.Haypile, 40f);
                root.AddComponent<GoldDepot>();
            });
            Engine.RegisterPrefab(town + "Prefabs/PurchaseableBuildings/SoldierHouse", root =>
            {
                Building(root, "Soldier house", SkirmishBuilding.HouseType.SoldierHouse, 50f);
                root.AddComponent<UnitSpawningHouse>();
            });

            // The spring building (the path GetSkirmishSpring loads): SkirmishSpringHandler turns its push away from the
            // base it is built in. SpringCreator stacks the arm's pieces on the arm and sizes the ManualSpring's box (on
            // the ground, beside the spring) to the arm's length; the ManualSpring turns the arm, throwing the bunnies in
            // its box.
            Engine.RegisterPrefab(town + "Prefabs/PurchaseableBuildings/SkirmishCatapult", root =>
            {
                Build.Sprite(root);
                Build.Add<SkirmishBuilding>(root, "cost", 25f, "width", 2f, "houseType", SkirmishBuilding.HouseType.Spring, "buildingName", "Spring");
                root.AddComponent<SkirmishSpringHandler>();
                GameObject spring = Build.Obj("Spring", root.transform, 0, -1, 0);
                GameObject manual = Build.Obj("ManualSpring", spring.transform);
                Build.Box(manual, 1, 1.5f, true).offset = new Vector2(0, 0.75f);
                GameObject arm = Build.Obj("Arm", manual.transform);
                Build.Add<ManualSpring>(manual, "pushAngle", 45f, "pushSpeed", 12f, "cooldown", 3f, "arm", arm.transform);
                Build.Add<SpringCreator>(spring, "repeated", Resources.Load<Sprite>("Structures/Spring/ArmPiece"), "end", Resources.Load<Sprite>("Structures/Spring/ArmEnd"),
                    "size", 1, "springRend", Build.Sprite(spring), "arm", Build.Sprite(arm));
            });

            // BuildingPurchaseSelect.StartBuilding: the ghost that follows the mouse until it is clicked in place.
            Engine.RegisterPrefab(town + "BuildingHue", root =>
            {
                root.transform.position = new Vector3(0, -3.42f, -1);
                root.layer = LayerMasks.layerIndexOfGUI;
                Build.Sprite(root);
                Build.Box(root, 2, 2);
                Build.Add<BuildingPurchaseSelect>(root, "allowedToBuildMat", Resources.Load<Material>("Materials/AllowedToBuild"),
                    "notAllowedToBuildMat", Resources.Load<Material>("Materials/NotAllowedToBuild"));
            });

            Engine.RegisterPrefab(town + "Prefabs/Farm/MineCoin", root => Build.Sprite(root));
            // SkirmishDayNightCycle.Start: the sun/moon dial, turned once per day and night; the sun and the moon on
            // opposite sides of it.
            Engine.RegisterPrefab("LevelCreation/SkirmishMode/Level/DayNightSunMoonCycle", root =>
            {
                Build.Sprite(root);
                Build.Sprite(Build.Obj("Sun", root.transform, 0, 3, 0));
                Build.Sprite(Build.Obj("Moon", root.transform, 0, -3, 0));
                root.AddComponent<SkirmishMoonSunController>();
            });
        }
    }
}
