// The story and the tutorial steps: the purchase tutorial a level holds on top of the plain layout (Level.Plain), each
// purchase moving it on with arrows over the next button; the wizard's talk and the soldier's return home (on the
// wizard tutorial, "Demo Wizard Story"); the splash before the start screen; the intro cinematic; and the ending (the
// mask and the black hole). Each is built the way such a scene holds it: inspector values and wired events.
using System.Collections.Generic;
using Builders;
using Game.AI;
using Game.Animation;
using Game.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Story
    {
        const float groundY = Level.groundY;

        // ---------------------------------------------------------------- the purchase tutorial (J20)
        // Welcome (arrows over its OK button) -> buy a farmer -> hire a soldier -> buy the bridge (arrows over its button)
        // -> upgrade the soldier standing right of the castle (arrows over his flag's upgrade button). Each step's line is
        // said by the narrator; hiring also shows the ghost cursor drawing a selection box, until a flag is grabbed.
        [Scene("Demo Purchase Tutorial")]
        static void PurchaseTutorial(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            Object.DestroyImmediate(GameObject.Find("RandomBunnySpawner"));
            l.farm = Level.Farm(world);
            LineQueue narrator = LevelScripting.Narrator("Narrator", LevelScripting.Lines("Buy a farmer at the farm house."),
                LevelScripting.Lines("Now hire a soldier at the castle."), LevelScripting.Lines("Buy the bridge."),
                LevelScripting.Lines("Upgrade your soldier with the button by his flag."));

            // The welcome sign: AddArrowIndicators puts the arrows over its OK button (a ButtonWithEvent) until pressed.
            GameObject welcome = Build.Obj("Welcome", world, 4, groundY + 4, 0);
            Build.On(Level.WorldButton<ButtonWithEvent>("OkButton", welcome.transform, 0, 0, 1f).onButtonPressed, narrator, "PlayLineNumber", 0);
            welcome.AddComponent<AddArrowIndicators>();

            // The soldier standing right of the castle; the arrows over his flag's upgrade button wait for the bridge.
            SoldierAI soldier = LevelScripting.OldSoldier<SoldierAI>("TutorialSoldier", world, 6, true);
            AddArrowIndicatorsToUpgradeButton upgradeArrows = soldier.gameObject.AddComponent<AddArrowIndicatorsToUpgradeButton>();
            upgradeArrows.enabled = false;

            // The bridge (asleep until the soldier step): the arrows over its purchase button until it is bought.
            GameObject bridge = Build.Obj("Bridge", world, 12, groundY, 0);
            GameObject deck = Build.Obj("Deck", bridge.transform);
            Build.Sprite(deck);
            PurchaseGameobjectActivation bridgeButton = Level.WorldButton<PurchaseGameobjectActivation>("BridgePurchase", bridge.transform, 0, 3, 0.9f, "obj", deck, "cost", 25f);
            bridge.AddComponent<AddArrowIndicatorsToBridgeButton>();
            Build.On(bridgeButton.onActivation, narrator, "PlayLineNumber", 3);
            Build.On(bridgeButton.onActivation, upgradeArrows, "set_enabled", true);
            bridge.SetActive(false);

            // The first soldier hired (OnSoldierPurchase, asleep until the farmer step) says the bridge line and wakes it.
            GameObject soldierStep = Build.Obj("SoldierStep");
            OnSoldierPurchase onSoldier = soldierStep.AddComponent<OnSoldierPurchase>();
            Build.On(onSoldier.onPurchase, narrator, "PlayLineNumber", 2);
            Build.On(onSoldier.onPurchase, bridge, "SetActive", true);
            soldierStep.SetActive(false);

            // The first farmer bought (OnFarmerPurchase, on the farm's farmer button) says the soldier line and wakes that step.
            OnFarmerPurchase onFarmer = l.farm.transform.Find("FarmerHigher").gameObject.AddComponent<OnFarmerPurchase>();
            Build.On(onFarmer.onPurchase, narrator, "PlayLineNumber", 1);
            Build.On(onFarmer.onPurchase, soldierStep, "SetActive", true);

            // The castle's barracks button is the tutorial's (SoldierHigherTutorial): after each hire it shows the
            // multi-select step, a ghost cursor looping a drag that draws the selection box over the soldier, which goes
            // (MultiFlagMovementTutorial) once his flag is picked up.
            Object.DestroyImmediate(l.castle.transform.Find("SoldierHigher").gameObject);
            SoldierHigherTutorial barracks = Level.UnitButton<SoldierHigherTutorial>(l.castle, "SoldierHigher", -1.5f, "SoldierCost", 20f);
            GameObject multiSelect = Build.Obj("MultiSelectStep");
            GameObject ghostFlag = Build.Obj("GhostFlag", multiSelect.transform, 6, groundY, 0);
            Build.Sprite(ghostFlag);
            GameObject ghost = Build.Obj("GhostCursor", multiSelect.transform, 4, groundY + 3, 0);
            Build.Sprite(ghost);
            SpriteRenderer box = Build.Sprite(Build.Obj("SelectionBox", ghost.transform));
            Build.Add<MultiSelectTutorialGhostAnimation>(ghost, "rectangle", box, "wayPoints", new[] {
                new MultiSelectTutorialGhostAnimation.WayPoint { timeToArrive = 0.5f, position = Vector3.zero },
                new MultiSelectTutorialGhostAnimation.WayPoint { timeToArrive = 1f, position = new Vector3(4, -3, 0) },
                new MultiSelectTutorialGhostAnimation.WayPoint { timeToArrive = 0.5f, position = Vector3.zero } });
            Build.Add<Game.Tutorial.MultiFlagMovementTutorial>(multiSelect, "ghostFlag", ghostFlag, "tutorialUnits", new[] { soldier.GetComponent<FlagManager>() });
            multiSelect.SetActive(false);
            Build.On(barracks.onClick, multiSelect, "SetActive", true);
        }

        // ---------------------------------------------------------------- the wizard's talk (J20)
        // On the wizard tutorial: the soldier's order near the wizard makes the evil bunny talk (EvilBunny.BeginTalking,
        // its line typed by the dialogue); 5 s after the line's end, once he has stopped by the wizard, he goes home
        // (SoldierReturnToCastle): he walks back through the opening gate, his marks hidden, and his dimmed flag fades out.
        public static void WizardTalk(GameObject wizard, SoldierAITutorial soldier)
        {
            GameObject dialogue = Build.Obj("EvilBunnyDialogue");
            DialogueSystem.Dialogues line = new DialogueSystem.Dialogues { setence = "Go home, little knight!", who = "Evil Bunny", totalLength = 3,
                onStart = new UnityEngine.Events.UnityEvent(), onEnd = new UnityEngine.Events.UnityEvent() };
            Build.Add<DialogueSystem>(dialogue, "typingSpeed", 0.05f, "dialogues", new List<DialogueSystem.Dialogues> { line });
            dialogue.SetActive(false);
            EvilBunny evil = wizard.AddComponent<EvilBunny>();
            Build.On(evil.OnBeginTalking, dialogue, "SetActive", true);
            Build.On(soldier.OnNearWizardTargeted, evil, "BeginTalking");

            SoldierReturnToCastle goHome = Build.Add<SoldierReturnToCastle>(soldier.gameObject, "timeToReturn", 5f);
            goHome.enabled = false;
            Build.On(line.onEnd, goHome, "set_enabled", true);
        }

        // ---------------------------------------------------------------- the splash (J1)
        // Before the start screen: the turtle walks in (its frames cycling), the juicer drops onto it and the cover fades
        // to black (TurtleAnimation switches its FadingCanvas on); then the redirect (CallTransitionLevel) loads the start
        // screen, over which the cover (kept across the load) fades away and removes itself.
        [Scene("Demo Splash")]
        static void Splash()
        {
            GameObject camera = Build.Obj("Main Camera", null, 0, 0, -10);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographic = true;

            GameObject redirect = Build.Obj("Redirect");
            Build.Add<CallTransitionLevel>(redirect, "levelToLoad", LevelLoader.LevelName.StartScreen);
            redirect.SetActive(false);

            GameObject coverRoot = Build.Obj("CoverRoot");
            GameObject cover = MenuUI.Canvas("Cover");
            cover.transform.SetParent(coverRoot.transform, false);
            cover.AddComponent<CanvasGroup>().alpha = 0;
            FadingCanvas.FadeSession toBlack = new FadingCanvas.FadeSession { timeToFade = 0.5f, targetAlpha = 1, OnReach = new UnityEngine.Events.UnityEvent() };
            FadingCanvas.FadeSession fromBlack = new FadingCanvas.FadeSession { timeToFade = 0.5f, targetAlpha = 0, OnReach = new UnityEngine.Events.UnityEvent() };
            FadingCanvas fade = Build.Add<FadingCanvas>(cover, "fadeSessions", new List<FadingCanvas.FadeSession> { toBlack, fromBlack });
            fade.enabled = false;
            Build.On(toBlack.OnReach, redirect, "SetActive", true);
            Build.On(toBlack.OnReach, fade, "NextTransition");
            Build.On(fromBlack.OnReach, fade, "DestroyObject", coverRoot);

            GameObject canvas = MenuUI.Canvas("SplashCanvas");
            GameObject juicer = MenuUI.Rect("Juicer", canvas.transform, 0, 400);
            juicer.AddComponent<Image>();
            GameObject turtle = MenuUI.Rect("Turtle", canvas.transform, -400, 0);
            turtle.AddComponent<Image>();
            Sprite[] walking = new Sprite[4];
            for (int i = 0; i < walking.Length; i++)
                walking[i] = Resources.Load<Sprite>("Sprites/Splash/TurtleWalk_" + i);
            Build.Add<TurtleAnimation>(turtle, "walkingSprites", walking, "startingSprite", Resources.Load<Sprite>("Sprites/Splash/Turtle"),
                "juicer", juicer.GetComponent<RectTransform>(), "hideCanvas", fade, "yToTrigger", 100f, "walkRightTime", 2f, "walkSpeed", 200f,
                "juicerDropSpeed", 400f, "animationSpeed", 4f);
        }

        // ---------------------------------------------------------------- the intro (J20)
        // The story before the first level, on a camera of its own (IntroCameraScript): it opens on the wizard beside the
        // castle while the wizard's voice plays (EventAfterPlay: its line shown meanwhile, the narration started); at the
        // clip's end the camera glides to the castle. A knight walks his orders by the castle (MovementOrders) and waves
        // at the last. The skip button cuts the narration and loads the first level (CanvasButtonScript).
        [Scene("Demo Intro")]
        static void Intro()
        {
            GameObject camera = Build.Obj("Main Camera", null, 0, 0, -10);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographic = true;
            GameObject castle = Build.Obj("Castle", null, 20, groundY + 1, 0);
            Build.Sprite(castle);
            GameObject wizard = Build.Obj("Wizard", null, 0, groundY + 0.5f, 0);
            Build.Sprite(wizard);
            IntroCameraScript intro = Build.Add<IntroCameraScript>(camera, "wizardTransform", wizard.transform, "castleTransform", castle.transform,
                "includeWizard", true, "speed", 4f);

            LineQueue narrator = LevelScripting.Narrator("Narrator", LevelScripting.Lines("Long ago, a wizard came to the castle.",
                "He wanted the king's gold.", "The bunnies were his army.", "Only the knights stood in his way."));
            Text wizardLine = MenuUI.Label("WizardLine", MenuUI.Canvas("VoiceCanvas").transform, 0, 200, "I will take your castle!");
            wizardLine.gameObject.SetActive(false);
            GameObject voice = Build.Obj("WizardVoice");
            AudioSource source = voice.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.clip = Resources.Load<AudioClip>("AudioFiles/Story/WizardIntro");
            EventAfterPlay afterPlay = voice.AddComponent<EventAfterPlay>();
            Build.On(afterPlay.onPlay, wizardLine.gameObject, "SetActive", true);
            Build.On(afterPlay.onPlay, narrator, "PlayLineNumber", 0);
            Build.On(afterPlay.onAfterPlay, wizardLine.gameObject, "SetActive", false);
            Build.On(afterPlay.onAfterPlay, intro, "IncludeWizard", false);

            GameObject knight = Build.Obj("Knight", null, 18, groundY, 0);
            Build.Sprite(knight);
            UnitPrefabs.Animate(knight.AddComponent<SpriteAnimation>(), UnitPrefabs.Part("Wave", true, 2, 0.2f, 99f));
            Build.Add<UnitMovement>(knight, "autoGround", false);
            Build.Add<MovementOrders>(knight, "movementOrders", new List<MovementOrders.MovementOrder> {
                new MovementOrders.MovementOrder { targetXPos = 23, animationToSetOnArrival = "", waitBefore = 1 },
                new MovementOrders.MovementOrder { targetXPos = 21, animationToSetOnArrival = "Wave", waitBefore = 3 } });

            GameObject skipCanvas = MenuUI.Canvas("SkipCanvas");
            CanvasButtonScript skip = Build.Add<CanvasButtonScript>(skipCanvas, "levelToLoad", LevelLoader.LevelName.MainLevel);
            UnityEngine.UI.Button skipButton = MenuUI.Button("SkipButton", skipCanvas.transform, 500, -300, "Skip", skip, "LineQueueIntrupt");
            Build.On(skipButton.onClick, skip, "LoadLevel");
        }

        // ---------------------------------------------------------------- the ending (J20)
        // The mask chases the bunny (MaskFinally pushes its body, its hover switched off), grabs it within 1 unit and
        // drifts toward the camera; the grab wakes the black hole and the cow. The hole's reach grows
        // (SuckObjectsBasedOnDistance): the things it reaches come loose as "suckable" copies that BlackHoleConsumables
        // pulls in, shrinks and removes, with the music held silent; debris rains in from far above (SuckableCreator).
        // The cow flies at the house (MoveToTarget): hitting it tears the windmill loose at once, then the cow goes into
        // the hole and is gone.
        [Scene("Demo Ending")]
        static void Ending(string sceneName)
        {
            Level.Layout l = Level.Plain(sceneName);
            Transform world = l.world.transform;
            Object.DestroyImmediate(GameObject.Find("RandomBunnySpawner"));

            GameObject bunny = Build.Obj("Bunny", world, 5, groundY + 1, 0);
            Build.Sprite(bunny);
            bunny.AddComponent<Rigidbody2D>().gravityScale = 0;
            GameObject mask = Build.Obj("Mask", world, -5, 2, 0);
            Build.Sprite(mask);
            Rigidbody2D maskBody = mask.AddComponent<Rigidbody2D>();
            maskBody.gravityScale = 0;
            maskBody.drag = 2;
            maskBody.simulated = false;
            Build.Add<MoveCurveAnimation>(mask, "moveBy", new Vector3(0, 0.3f, 0));
            MaskFinally maskFinally = Build.Add<MaskFinally>(mask, "bunny", bunny.GetComponent<Rigidbody2D>(), "movementForce", 6f, "bunnyLocalPosOnReach", new Vector2(0, -0.5f));

            GameObject house = Build.Sprite(Build.Obj("House", world, 12, groundY + 1, 0)).gameObject;
            SpriteRenderer tree = Build.Sprite(Build.Obj("Tree", world, -10, groundY + 1.5f, 0));
            SpriteRenderer windmill = Build.Sprite(Build.Obj("Windmill", world, 15, groundY + 2, 0));
            SpriteRenderer villager = Build.Sprite(Build.Obj("Villager", world, 3, groundY + 0.5f, 0));
            GameObject cart = Build.Obj("Cart", world, -4, groundY + 0.5f, 0);
            Build.Sprite(cart);
            cart.AddComponent<Rigidbody2D>().gravityScale = 0;
            Suckable cartSuck = cart.AddComponent<Suckable>();
            cartSuck.enabled = false;

            GameObject hole = Build.Obj("BlackHole", world, 0, 3, 0);
            Build.Sprite(hole);
            Rigidbody2D holeBody = hole.AddComponent<Rigidbody2D>();
            holeBody.isKinematic = true;
            holeBody.drag = 1;
            holeBody.angularDrag = 1;
            GameObject stick = Build.Obj("CarrotStick", hole.transform, 0, -1, 0);
            Build.Sprite(stick);
            LoopedPartAnimation stickAnimation = Build.Add<LoopedPartAnimation>(stick, "animationParts", Build.Frames("Sprites/Ending/CarrotStick_", 4, 0.1f), "indexOfLoop", 1);
            Build.Add<BlackHoleConsumables>(hole, "forceOverDistance", AnimationCurve.Linear(0, 1, 1, 0.5f), "distanceForMinForce", 40f, "maxForce", 60f,
                "jitterPointLength", AnimationCurve.Linear(0, 0, 1, 1), "maxJitterPointLength", 2f,
                "scaleAtDistance", AnimationCurve.Linear(0.2f, 0, 1, 1), "distanceForMaxScale", 5f, "carrotStickAnimation", stickAnimation);
            SuckObjectsBasedOnDistance suck = Build.Add<SuckObjectsBasedOnDistance>(hole, "objectsToSuck", new List<SpriteRenderer> { house.GetComponent<SpriteRenderer>(), tree },
                "peopleToSuck", new List<SpriteRenderer> { villager }, "enableWhenInRange", new List<Suckable> { cartSuck },
                "onCowCollision", new List<SpriteRenderer> { windmill }, "baseRigidbod", holeBody);
            GameObject debris = Build.Obj("Debris", hole.transform);
            Build.Add<SuckableCreator>(debris, "spawnRateCurve", AnimationCurve.Linear(0, 1, 1, 1), "spawnsPerSecond", 2f,
                "minSpawningDistance", 20f, "maxSpawningDistance", 30f);
            foreach (string piece in new[] { "Rock", "Plank" })
            {
                GameObject template = Build.Obj(piece, debris.transform);
                Build.Sprite(template);
                template.AddComponent<Rigidbody2D>().drag = 1;
                Build.Add<Suckable>(template, "appearanceFreqnecy", 1f);
                template.SetActive(false);
            }
            hole.SetActive(false);

            GameObject cow = Build.Obj("Cow", world, -20, 6, 0);
            Build.Sprite(cow);
            MoveToTarget flight = Build.Add<MoveToTarget>(cow, "target", house.transform, "blackHole", hole.transform, "speed", 10f);
            Build.On(flight.ReachTarget, suck, "OnCowCollision");
            Build.On(flight.ReachBlackHole, cow, "SetActive", false);
            cow.SetActive(false);

            Build.On(maskFinally.onFinally, hole, "SetActive", true);
            Build.On(maskFinally.onFinally, cow, "SetActive", true);
        }
    }
}
