// Prefabs of level content (devices, objectives, bosses, artillery) that the game loads with Resources.Load,
// built with just the components, children and values its code looks up. Art and sound stay blank placeholders.
using System.Collections.Generic;
using Game.Animation;
using UnityEngine;

namespace Builders
{
    public static class ContentPrefabs
    {
        [RuntimeInitializeOnLoadMethod]
        static void Register()
        {
            // An electric wire between an output and a receiver (ElectricWireVisual.Connect).
            Engine.RegisterPrefab("Structures/ElectricStuff/OtherElectrical/Wires/WireVisual", root =>
            {
                ElectricWireVisual wire = root.AddComponent<ElectricWireVisual>();
                wire.verticleSprite = Resources.Load<Sprite>("Sprites/Electric/Wire");
                wire.cornerSprite = Resources.Load<Sprite>("Sprites/Electric/WireCorner");
                wire.verticleSpriteAnimation = new System.Collections.Generic.List<Sprite>(Resources.LoadAll<Sprite>("Sprites/Electric/WireAnimation"));
                wire.cornerSpriteAnimation = new System.Collections.Generic.List<Sprite>(Resources.LoadAll<Sprite>("Sprites/Electric/WireCornerAnimation"));
                wire.cornerDimensions = new Vector2(0.25f, 0.25f);
                wire.lineDimensions = new Vector2(0.25f, 0.25f);
            });

            // The air streaks above a fan: a quad whose texture offset scrolls (Fan.Start).
            Engine.RegisterPrefab("Structures/Fan/FanParticles", root =>
            {
                root.AddComponent<MeshRenderer>();
                root.AddComponent<MeshOffsetOverTime>();
            });

            // The sparkle a flag's upgrade button plays on its unit (ButtonUpgrader.Intialize/OnRelease): kept, not destroyed, at its end.
            Engine.RegisterPrefab("Units/UnitStuff/FlagStuff/UpgradeAnimation", root =>
            {
                GameObject sparkle = Build.Obj("Sparkle", root.transform);
                Build.Sprite(sparkle);
                Build.Add<OneTimeAnimation>(sparkle, "animationParts", Frames("Units/UnitStuff/Upgrade", 6), "playOnStart", false, "destroyOnEnd", false);
            });

            // The catapult's and cannon's bomb: a body (off while the arm carries it) and a round trigger that passes
            // through the ground until the bomb reaches the bottom of the view and explodes.
            Engine.RegisterPrefab("Units/Catapult/Bomb", root =>
            {
                Build.Sprite(root, "Units/Catapult/Bomb");
                root.AddComponent<Rigidbody2D>();
                CircleCollider2D circle = root.AddComponent<CircleCollider2D>();
                circle.radius = 0.25f;
                circle.isTrigger = true;
                Build.Add<Bomb>(root, "explosionFallOff", AnimationCurve.Linear(0, 1, 1, 0.2f), "explosionForce", 10f, "explosionRadius", 5f);
            });

            // The blast drawn where a bomb explodes: a quad whose shader rings grow (ExplosionAnimation), then it is destroyed.
            Engine.RegisterPrefab("Units/Catapult/Explosion", root =>
            {
                root.AddComponent<MeshFilter>();
                root.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/Explosion");
                root.AddComponent<ExplosionAnimation>();
            });

            // The sign at the screen edge pointing to an escorted princess out of view (EscortSign.TrackEscortUnit).
            Engine.RegisterPrefab("Units/EscortPerson/EscortSign", root =>
            {
                Build.Sprite(root);
                Build.Box(root, 1, 1);
                Build.Add<Game.AI.EscortSign>(root, "signSprites", Resources.LoadAll<Sprite>("Units/EscortPerson/Sign"), "timeForPopup", 1f,
                    "minTimeBetweenPopups", 5f, "interopulationSpeed", 0.1f);
            });

            // NomNom's pigmies: the ones that somersault onto the tower when NomNom is full, and the ones thrown out when it starves.
            Engine.RegisterPrefab("Structures/FoodPit/NomNomPigmi", root =>
            {
                Build.Sprite(root);
                root.AddComponent<LoopedAnimation>();
                root.AddComponent<SumersaultPigmi>();
            });
            Engine.RegisterPrefab("Structures/FoodPit/DeadPigmi", root =>
            {
                Build.Sprite(root, "Structures/FoodPit/DeadPigmi");
                root.AddComponent<Rigidbody2D>();
            });

            // What is left of an eaten princess or carrot person (EatableCarrotPerson.Eat with the queen or carrot death
            // animation): a body dropping to the ground.
            foreach (string unit in new[] { "Units/EscortPerson/Queen", "Units/CarrotPerson/Carrot" })
            {
                Engine.RegisterPrefab(unit + "Corpse", root =>
                {
                    Build.Sprite(root, unit + "Corpse");
                    Build.Add<GroundDropAnimation>(root, "animationParts", Frames(unit + "Death", 6));
                });
            }

            // The dome showing which of a two-level stage is active (MultiLevelController.Start makes one when the level has none):
            // its two sides, the orbiting planets and the display (which hides itself on waking) with its material.
            Engine.RegisterPrefab("Structures/Switch/SwitchDome", root =>
            {
                GameObject side1 = Build.Obj("Side1", root.transform);
                Build.Sprite(side1);
                GameObject side2 = Build.Obj("Side2", root.transform);
                Build.Sprite(side2);
                GameObject planet = Build.Obj("Planet", root.transform, 3, 1, 0);
                Build.Sprite(planet);
                Build.Add<SwitchDomeOrbs>(Build.Obj("Orbs", root.transform), "planets", new[] { new SwitchDomeOrbs.Planet { planet = planet } });
                GameObject display = Build.Obj("Display", root.transform);
                SpriteRenderer displayRend = Build.Sprite(display);
                displayRend.sharedMaterial = Resources.Load<Material>("Materials/SwitchDomeDisplay");
                Build.Add<SwitchDomeDisplay>(display, "mat", displayRend.sharedMaterial, "spriteRend", displayRend);
                Build.Add<SwitchDome>(root, "side1", side1, "side2", side2);
            });

            // The giant a hand-placed giant is replaced with (GiantController.Start): body, candy ring, health, and the
            // frame lists its walking, stomping (the stomp lands on frame 26), floating and death animations play.
            Engine.RegisterPrefab("Units/Giant/GiantPrefab", root =>
            {
                Build.Sprite(root, "Units/Giant/Giant");
                Rigidbody2D body = root.AddComponent<Rigidbody2D>();
                body.bodyType = RigidbodyType2D.Kinematic;
                Build.Box(root, 4, 8, true);   // bunnies hop into it and eat it (EatableObject.OnTriggerStay2D)
                Build.Add<GiantSurroundCandy>(root, "candySprites", Resources.LoadAll<Sprite>("Units/Giant/Candy"));
                root.AddComponent<GiantHealth>();
                Build.Add<GiantController>(root, "walkingAnimation", Frames("Units/Giant/Walk", 8),
                    "stompingAnimation", Frames("Units/Giant/Stomp", 30), "deathAnimation", Frames("Units/Giant/Death", 8),
                    "floatingDeathAnimation", Frames("Units/Giant/FloatDeath", 8), "floatingAnimation", Frames("Units/Giant/Float", 20),
                    "stopFloatingAnimation", Frames("Units/Giant/StopFloat", 8), "attackAnimCurve", AnimationCurve.EaseInOut(0, 0, 1, 0),
                    "floatYPos", 2f);
            });

            // The sweets a giant drops as it is eaten and when it melts (GiantHealth.CreateCandy), thrown up and shrunk away.
            for (int i = 0; i < 3; i++)
            {
                Engine.RegisterPrefab("Units/Giant/Sweets/Sweet" + i, root =>
                {
                    Build.Sprite(root);
                    root.AddComponent<Rigidbody2D>();
                    root.AddComponent<CircleCollider2D>().radius = 0.25f;
                });
            }
            // What shrinks a sweet away: the sweet is put under it, it shrinks over 0.9 s and is destroyed with it.
            Engine.RegisterPrefab("Structures/Portal/GeneralStuff/ShrinkAndDestroy", root =>
                Build.Add<ShrinkAndDestroy>(root, "animCurve", AnimationCurve.Linear(0, 1, 1, 0)));

            // What a fountain looks like (GiantFountain.Start), and the fireflies that fly off it when hit.
            Engine.RegisterPrefab("Units/Giant/FountainVisualsPrefab", root => Build.Sprite(root, "Units/Giant/Fountain"));
            Engine.RegisterPrefab("LevelCreation/Background/BGItems/ThirdWorld/Creatures/Firefly", root => Build.Sprite(root, "Units/Giant/Firefly"));
            // The target ball the ultra bunny aims with (UltraBunnyController.Start): its rings are copies of the marker child.
            Engine.RegisterPrefab("Units/UltraBunny/TargetBall", root =>
            {
                GameObject marker = Build.Obj("BunnyMarker", root.transform);
                SpriteRenderer markerRend = Build.Sprite(marker, "Units/UltraBunny/TargetMarker");
                Build.Add<UltraBunnyTargetAnimation>(root, "bunnyMarker", markerRend);
            });
        }

        static List<SpriteFrame> Frames(string folder, int count)
        {
            return Build.Frames(folder + "_", count, 1f / 12f);
        }
    }
}
