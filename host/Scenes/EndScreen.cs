// The end screen ("EndScreenPerson", loaded additively by BadgePerson.PopEndScreen when a level ends): the badge person
// with its single- and multiplayer panels (shown once its wait is over), the slow motion that follows the end and the
// medal awarder; the single-player panel holds the end-game menu (level name, reason, next level / retry / map
// buttons), the medal panel (StarVisualizer, a MedalDisplayer per medal and the all-medals badge) and the advice.
// Also the demonstration levels of the economy (J13) and of the in-level cheats (J23), built on Level.Plain.
using System.Collections.Generic;
using Builders;
using Game.AI;
using Game.EndScreen;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class EndScreen
    {
        [Scene("EndScreenPerson")]
        static void EndScreenPerson()
        {
            GameObject root = Build.Obj("EndScreenPerson");
            Build.Add<MedalAwarder>(root, "medalSettings", new MedalZoomSettings
            {
                scaleAnimation = AnimationCurve.EaseInOut(0, 3, 1, 1),
                alphaAnimation = AnimationCurve.Linear(0, 0, 1, 1),
                time = 0.3f
            }, "toAddToZoomList", new SpriteRenderer[0]);
            Build.Add<EndScreenSlowMow>(root, "slowMoCurve", AnimationCurve.EaseInOut(0, 1, 1, 0.2f));

            // Single player: shown by BadgePerson.Update, so its scripts wake once the result is known.
            GameObject single = Build.Obj("SingleplayerEndScreen", root.transform);
            GameObject canvas = MenuUI.Canvas("EndGameCanvas");
            canvas.transform.SetParent(single.transform, false);
            canvas.AddComponent<EventSystemManager>(); // the event system its buttons need, if none is current
            GameObject buttonMenu = Build.Obj("ButtonMenu", canvas.transform);
            SpriteRenderer menuSprite = Build.Sprite(buttonMenu, "Sprites/GUI/EndScreen/ButtonMenu");
            Text levelName = MenuUI.Label("LevelName", canvas.transform, 0, 250, "");
            MenuUI.Label("EndReason", canvas.transform, 0, 200, "").gameObject.AddComponent<SetTextToEndOfGameReason>();
            EndGameCanvas endGame = Build.Add<EndGameCanvas>(canvas, "noNextButtonMenu", Resources.Load<Sprite>("Sprites/GUI/EndScreen/ButtonMenuNoNext"),
                "buttonMenu", menuSprite, "levelName", levelName);
            MenuUI.Button("EndNextButton", canvas.transform, 200, -250, "Next level", endGame, "NextLevel");
            MenuUI.Button("EndRetryButton", canvas.transform, 0, -250, "Retry", endGame, "Restart");
            MenuUI.Button("EndMapButton", canvas.transform, -200, -250, "Map", endGame, "Map");

            // The medal panel: the three goals with their explanations, the earned ones in colour.
            GameObject medals = MenuUI.Rect("MedalPanel", canvas.transform, 0, 0);
            Text medalsTitle = MenuUI.Label("MedalLevelName", medals.transform, 0, 120, "");
            StarVisualizer.StarConditionDisplayer[] conditions = new StarVisualizer.StarConditionDisplayer[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject medalImage = MenuUI.Rect("Medal" + (i + 1), medals.transform, -200 + 200 * i, 60);
                conditions[i] = new StarVisualizer.StarConditionDisplayer
                {
                    medal = medalImage.AddComponent<Image>(),
                    explenation = MenuUI.Label("Goal" + (i + 1), medals.transform, -200 + 200 * i, 0, "")
                };
            }
            GameObject diamond = MenuUI.Rect("TripleStarDiamond", medals.transform, 0, -60);
            diamond.AddComponent<Image>();
            StarVisualizer stars = Build.Add<StarVisualizer>(medals, "StarCondition1", conditions[0], "StarCondition2", conditions[1], "StarCondition3", conditions[2],
                "tripleStarDimond", diamond, "medalParent", medals, "levelName", medalsTitle);
            MenuUI.Button("MedalsRetryButton", medals.transform, 0, -120, "Retry", stars, "Restart");

            // The medals slammed onto the screen: one per goal (a new one is awarded, an old one stays a backdrop)
            // and the badge for all three.
            GameObject medalRow = Build.Obj("MedalRow", single.transform, 0, 2, 0);
            string[] names = { "FirstMedal", "SecondMedal", "ThirdMedal", "AllMedalsBadge" };
            for (int i = 0; i < 4; i++)
            {
                GameObject medal = Build.Obj(names[i], medalRow.transform, -3 + 2 * i, 0, 0);
                Build.Sprite(medal, i == 3 ? "Sprites/GUI/EndScreen/AllMedalsBadge" : null);
                if (i < 3)
                    Build.Obj("Explanation", medal.transform, 0, -1, 0).AddComponent<Text>();
                Build.Add<MedalDisplayer>(medal, "medalIndicator", (MedalDisplayer.MedalIndicator)i);
            }

            GameObject advice = MenuUI.Rect("EndScreenAdvice", canvas.transform, 0, -180);
            MenuUI.Label("AdviceText", advice.transform, 0, 0, "");
            advice.AddComponent<EndScreenAdvice>();
            single.SetActive(false);

            // Multiplayer: the match's own end screen (its rounds and crowns) takes this place.
            GameObject multi = Build.Obj("MultiplayerEndScreen", root.transform);
            Multiplayer.EndScreen(multi.transform); // built by host/Scenes/Multiplayer.cs (J31)
            multi.SetActive(false);

            Build.Add<BadgePerson>(root, "singleplayerEndScreen", single.transform, "multiplayerEndScreen", multi.transform);

            // Outside services (helper HE, host/Scenes/Services.cs): the online high scores, offering the won time for submission.
            Services.HighScores(true);
        }

        // ---------------------------------------------------------------- the economy (J13)
        const float groundY = Level.groundY;

        static List<Game.Animation.SpriteFrame> Frames(string path, int count, float length)
        {
            return Build.Frames(path + "_", count, length);
        }

        // A level with every way of earning gold: a farm whose farmer harvests its wheat, the castle's passive gold,
        // a sunflower house, a furnace that burns the bunnies hopping in, a spike with a bounty on it, a chicken
        // laying golden eggs and the doubler button (gold and bunnies times two).
        [Scene("Demo Gold")]
        static void Gold(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            Build.Add<PassiveGold>(l.castle);

            // The farm: six wheats in a row beside the farm house; its farmer button has the farmer already.
            GameObject farmHouse = Build.Obj("FarmHouse", world, 8, groundY, 0);
            GameObject farmObject = Build.Obj("Farm", farmHouse.transform, -3, 0, 0);
            for (int i = 0; i < 6; i++)
            {
                GameObject wheat = Build.Obj("Wheat" + i, farmObject.transform, 1.2f * i, 0, 0);
                Build.Sprite(wheat, "Sprites/Farm-Farmer/Wheat/Wheat_Full");
                Build.Box(wheat, 1, 1, true);
                wheat.AddComponent<WheatInstance>();
            }
            Farm farm = Build.Add<Farm>(farmObject, "distanceBetweenWheats", 1.2f, "width", 6, "customWheatSetup", true);
            GameObject farmerButton = Build.Obj("FarmerHigher", farmHouse.transform, 0, 3, 0);
            farmerButton.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(farmerButton, "Sprites/GUI/Buttons/Farmer");
            Build.Box(farmerButton, 2, 2);
            Build.Add<FarmerHigher>(farmerButton, "farm", farm, "alreadyBought", true);

            GameObject sunflower = Build.Obj("SunflowerGoldHouse", world, -8, groundY + 1, 0);
            Build.Sprite(sunflower, "Structures/Sunflower/House");
            Build.Add<SunflowerGoldHouse>(sunflower, "avgGoldPerMin", 30f);

            // The furnace pit: bunnies hopping into its mouth are burnt for gold; its hands wave inside.
            GameObject pit = Build.Obj("FurnacePit", world, 22, groundY, 0);
            GameObject furnace = Build.Obj("Furnace", pit.transform, 0, 0.5f, 0);
            Build.Sprite(furnace, "Structures/Furnace/Furnace");
            Build.Box(furnace, 6, 2, true);
            Build.Add<Furnace>(furnace, "goldPerKill", 1f, "handAnimCurve", AnimationCurve.Linear(0, 0, 1, 1));

            // A spike that kills two bunnies and then breaks, paying the bounty set on it.
            GameObject spike = Build.Obj("BountySpike", world, -20, groundY + 0.5f, 0);
            Build.Sprite(spike, "Structures/Spike");
            Build.Box(spike, 1, 1, true);
            Build.Add<Spike>(spike, "startHealth", 2);
            Build.Add<BountyOnDestroy>(spike, "goldOnDestroy", 50f);

            // A chicken (already bought) lays eggs every 4 s; their gold (4 x 2.45) is paid while they vanish.
            GameObject chicken = Build.Obj("ChickenFarmer", world, -14, groundY + 0.5f, 0);
            Build.Sprite(chicken, "Structures/Chicken/Chicken_0");
            Build.Add<OneTimeAnimation>(chicken, "playOnStart", false, "destroyOnEnd", false, "animationParts", Frames("Structures/Chicken/Birth", 5, 0.1f));
            Build.Add<LoopedAnimation>(chicken, "animationParts", Frames("Structures/Chicken/Idle", 4, 0.2f));
            GameObject eggs = Build.Obj("Eggs", chicken.transform, 0.5f, -0.3f, 0);
            Build.Sprite(eggs, "Structures/Chicken/Eggs_0");
            Build.Add<OneTimeAnimation>(eggs, "playOnStart", false, "destroyOnEnd", false);
            ChickenFarmerEgg egg = Build.Add<ChickenFarmerEgg>(eggs, "eggsDropping", Frames("Structures/Chicken/EggsDropping", 3, 0.1f),
                "eggsDissapearing", Frames("Structures/Chicken/EggsDissapearing", 5, 0.2f));
            GameObject chickenButton = Build.Obj("ChickenPurchase", chicken.transform, 0, 2, 0);
            chickenButton.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(chickenButton);
            Build.Box(chickenButton, 2, 2);
            Build.Add<PurchaseGameobjectActivation>(chickenButton, "disableOnAwake", false);
            Build.Add<ChickenFarmer>(chicken, "needsPurchasing", false, "timeBetweenEggBirth", 4f, "eggs", egg,
                "birthingAnimation", Frames("Structures/Chicken/Birth", 5, 0.1f), "idleAnimation", Frames("Structures/Chicken/Idle", 4, 0.2f),
                "scaredAnimation", Frames("Structures/Chicken/Scared", 2, 0.1f));

            // The doubler: gold and every bunny times two, then a cool-down.
            GameObject doubler = Build.Obj("MoneyAndBunnyMultiplier", world, 3, groundY + 4, 0);
            doubler.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(doubler, "Sprites/GUI/Buttons/Doubler");
            Build.Box(doubler, 2, 2);
            Build.Add<MoneyAndBunnyMultiplier>(doubler, "multiValue", 2f, "coolDown", 5f);

            // A laser farmer (already bought) between two crystals under one parent: it lasers the crystal nearest on x
            // that still holds resources, 1.6 gold a second, until it is drained (5 gold), then the other; a drained
            // crystal grows back 10 s later. Its purchase button is a child, switched off as it needs no purchase. It
            // stands by the castle, where no bunnies are placed at the start to eat the crystals.
            GameObject mine = Build.Obj("CrystalMine", world, -4, groundY, 0);
            foreach (float x in new[] { -2.5f, 3f })
            {
                GameObject crystal = Build.Obj("Crystal" + (x < 0 ? "Left" : "Right"), mine.transform, x, 0.5f, 0);
                Build.Sprite(crystal, "Structures/Crystal/Crystal");
                Build.Box(crystal, 1, 1, true);
                Build.Add<OneTimeAnimation>(crystal, "playOnStart", false, "destroyOnEnd", false);
                Build.Add<GenericWheatInstance>(crystal, "damageAnimation", Frames("Structures/Crystal/Damage", 4, 0.1f),
                    "destructionAnimation", Frames("Structures/Crystal/Destruction", 4, 0.1f), "reassemblyAnimation", Frames("Structures/Crystal/Reassembly", 4, 0.1f));
            }
            GameObject laserFarmer = Build.Obj("LaserFarmer", mine.transform, 0, 1, 0);
            Build.Sprite(laserFarmer, "Structures/LaserFarmer/LaserFarmer");
            Build.Add<LoopedPartAnimation>(laserFarmer, "animationParts", Frames("Structures/LaserFarmer/Laser", 4, 0.1f), "indexOfLoop", 2);
            SpriteRenderer beam = Build.Sprite(Build.Obj("LaserBeam", laserFarmer.transform, 0, 0.3f, 0), "Structures/LaserFarmer/Beam");
            GameObject laserPurchase = Build.Obj("LaserFarmerPurchase", laserFarmer.transform, 0, 1, 0);
            laserPurchase.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(laserPurchase);
            Build.Box(laserPurchase, 1, 1);
            Build.Add<PurchaseGameobjectActivation>(laserPurchase, "disableOnAwake", false);
            Build.Add<LaserFarmer>(laserFarmer, "laserBeam", beam);

            // The animated doubler: the same doubling, with a coin rain over the view and its dancing dude switching to
            // throwing sticks for 3 s.
            GameObject animatedDoubler = Build.Obj("MoneyAndBunnyMultiplierWithAnimation", world, -4, groundY + 4, 0);
            animatedDoubler.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(animatedDoubler, "Sprites/GUI/Buttons/Doubler");
            Build.Box(animatedDoubler, 2, 2);
            GameObject dude = Build.Obj("DancingDude", animatedDoubler.transform, 0, 1.5f, 0);
            Build.Sprite(dude);
            LoopedAnimation dance = Build.Add<LoopedAnimation>(dude, "animationParts", Frames("Structures/Doubler/Dance", 4, 0.15f));
            Build.Add<LoopedPartAnimation>(dude, "animationParts", Frames("Structures/Doubler/Throw", 4, 0.1f), "indexOfLoop", 2);
            GameObject stick = Build.Obj("FlyingStick", animatedDoubler.transform, 0, 2, 0);
            Build.Sprite(stick);
            LoopedAnimation stickSpin = Build.Add<LoopedAnimation>(stick, "animationParts", Frames("Structures/Doubler/Stick", 4, 0.1f));
            Build.Add<MoneyAndBunnyMultiplierWithAnimation>(animatedDoubler, "dancingDude", dance, "flyingStick", stickSpin);
        }
    }
}
