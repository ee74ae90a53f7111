// The two-player scenes. LoginScreen: the camera (UnitControl clicks the in-world buttons, LoginScreenSlideManager
// slides it from panel to panel), the MultiplayerManager (the NAT-traversal NetworkManager, its player prefab and the
// matchmaker the program was told), the NetworkingMenu with its panels side by side - login (name field, portraits,
// the name label, random match, cancel, custom match, back) at x 0, custom match (host, join with the code bubble,
// copy code, back) at x 40, level selection (level picture and name, its win-condition badges, roll, ready/unready,
// shuffle, arrows, timers, loading gates) at x 80 - and the first-time guide at x -40. The multiplayer levels
// (NetworkingMenu.levels): the plain level layout plus what a two-player level adds (the load gate, the portal, the
// portal power-up's button and its drop zone, the players' names, a spring, a ship, an elevator, two windmills and a
// signpost mirrored on the other player's screen, the opponent's copy behind the field and its tints).
// The multiplayer panel of the end screen (rounds, crowns, final choices) is built here too, for EndScreen's scene.
// Unity paces frames to real time; two programs on one machine must too, so these scenes carry a pacer.
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Builders;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Multiplayer
    {
        public const float loginX = 0, customX = 40, levelSelectionX = 80, guideX = -40;

        // The levels of the menu's list; the first two are the beginner levels.
        public static readonly string[] levels = { "Best Hilda", "Bunny Tempest", "Hard Time", "Madside", "Revo", "Sharp Star" };
        public static readonly string[] noobLevels = { "Best Hilda", "Bunny Tempest" };

        // What --matchmaker gave (HOST:PORT), else the NetworkManager's default.
        public static string MatchMakerHost = "127.0.0.1";
        public static int MatchMakerPort = 8090;

        public static void SetMatchMaker(string hostAndPort)
        {
            int colon = hostAndPort.LastIndexOf(':');
            MatchMakerHost = hostAndPort.Substring(0, colon);
            MatchMakerPort = int.Parse(hostAndPort.Substring(colon + 1), CultureInfo.InvariantCulture);
        }

        [Scene("LoginScreen")]
        static void LoginScreen()
        {
            RealTimePace.Ensure();

            GameObject camera = Build.Obj("Main Camera", null, loginX, 0, CameraScript.camZPos);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographic = true;
            Build.Add<OrthoSize>(camera);
            Build.Add<CameraScript>(camera, "movementAllowed", false, "minXPosition", -200f, "maxXPosition", 200f,
                "screenEdgeMouseScreenFactor", AnimationCurve.Linear(0, 0, 1, 1));
            Build.Add<UnitControl>(camera, "GUI", (LayerMask)LayerMasks.guiLayerMask, "SelectableObjects", (LayerMask)0);
            Build.Add<LoginScreenSlideManager>(camera, "animCurve", AnimationCurve.EaseInOut(0, 0, 1, 1), "slideLength", 0.7f);

            GameObject managerObject = Build.Obj("MultiplayerManager");
            Build.Add<MultiplayerManager>(managerObject, "m_PlayerPrefab", Resources.Load<GameObject>(MultiplayerPrefabs.playerPrefab),
                "m_MatchHost", MatchMakerHost, "m_MatchPort", MatchMakerPort, "m_NetworkPort", NetworkingMenu.listenPort, "m_MaxConnections", 2);
            // "Find local": finds a program on this machine through NetworkDiscovery.
            managerObject.AddComponent<MultiplayerDiscovery>();

            // Messages on any disconnect (the main bubble, kept across scenes).
            BubbleMessage bubble = Bubble("BubbleMessage", true);

            GameObject connection = Build.Obj("NetworkConnectionManager");
            GameObject online = Build.Obj("ConnectionAvailable", connection.transform, loginX + 7, 4);
            Build.Sprite(online, "Sprites/GUI/Multiplayer/Online");
            GameObject offline = Build.Obj("NoConnection", connection.transform, loginX + 7, 4);
            Build.Sprite(offline, "Sprites/GUI/Multiplayer/Offline");
            Build.Add<NetworkConnectionManager>(connection, "loginScreenStuff", new NetworkConnectionManager.LoginScreenStuff { connectionAvailable = online, noConnection = offline });

            GameObject menuObject = Build.Obj("NetworkingMenu");
            NetworkingMenu menu = menuObject.AddComponent<NetworkingMenu>();
            menu.levels = new System.Collections.Generic.List<string>(levels);
            menu.noobLevels = new System.Collections.Generic.List<string>(noobLevels);
            GameObject canvas = Build.Obj("MenuCanvas");
            canvas.AddComponent<Canvas>();

            // Login.
            NetworkingMenu.LoginMenu login = new NetworkingMenu.LoginMenu();
            login.loginScreen = Build.Obj("LoginScreen", menuObject.transform, loginX, 0);
            Transform l = login.loginScreen.transform;
            login.lobbyField = Field("NameField", canvas.transform, loginX, 3);
            Portrait("MyPortrait", l, loginX - 4, 1, SetSpriteToMultiplayerPortrait.PortraitOwner.thisPlayer);
            // The name under the portrait: SetTextToPlayerName shows the name typed in the field while the menu is here.
            NameLabel(Label("MyName", l, loginX - 4, 0, "").gameObject, SetTextToPlayerName.PortraitOwner.thisPlayer);
            login.previousPortraitButton = Button("PreviousPortraitButton", l, loginX - 6, 1, menu, "PreviousPortrait");
            login.nextPortraitButton = Button("NextPortraitButton", l, loginX - 2, 1, menu, "NextPortrait");
            login.startLobbyButton = Button("RandomMatchButton", l, loginX + 3, 1, menu, "StartSearch").gameObject;
            login.stopLobbyButton = Button("CancelButton", l, loginX + 3, -1, menu, "CancelSearch", true).gameObject;
            login.customLobbyButton = Button("CustomMatchButton", l, loginX + 3, -3, menu, "AlternateCustomMatchMode");
            login.backButton = Button("BackButton", l, loginX - 6, -3, null, "StartScreen");
            login.findLocalButton = Button("FindLocalButton", l, loginX, -3, menu, "StartLocalGame");
            login.loadingIndicator = Looped("SearchIndicator", l, loginX + 6, 1);
            Build.Set(menu, "loginMenu", login);

            // Custom match: host one (a new code) or join one by its code, typed in the bubble.
            NetworkingMenu.CustomMatchMenu custom = new NetworkingMenu.CustomMatchMenu();
            custom.customLoginScreen = Build.Obj("CustomMatchScreen", menuObject.transform, customX, 0);
            Transform c = custom.customLoginScreen.transform;
            Button("HostCustomButton", c, customX - 3, 1, menu, "StartCreateMatch");
            Button("JoinCustomButton", c, customX + 3, 1, menu, "StartJoinCustomMatch");
            Button("CustomBackButton", c, customX - 6, -3, menu, "AlternateCustomMatchMode");
            GameObject bubbleObject = Build.Obj("CustomMatchBubble", c);
            GameObject codeBubble = Build.Obj("CodeBubble", bubbleObject.transform);
            custom.customLobbyField = Field("CustomLobbyField", codeBubble.transform, customX, -1);
            Button("JoinCodeButton", codeBubble.transform, customX + 3, -2, menu, "JoinCustomMatch");
            Text explanation = Label("ExplanationText", codeBubble.transform, customX, -3, "Type the code of your friend's match");
            Build.Add<CustomMatchBubble>(bubbleObject, "bubble", codeBubble, "explenationText", explanation);

            // Level selection.
            NetworkingMenu.LevelSelectionMenu select = new NetworkingMenu.LevelSelectionMenu();
            select.levelSelectionMenu = Build.Obj("LevelSelection", menuObject.transform, levelSelectionX, 0);
            Transform s = select.levelSelectionMenu.transform;
            select.levelNameDisplayer = Label("LevelName", s, levelSelectionX, 3.5f, "");
            select.timer = Label("Timer", s, levelSelectionX, 4.2f, "");
            select.finalTimer = Label("FinalTimer", s, levelSelectionX, 0, "");
            Build.Add<NetworkingFinalTimer>(select.finalTimer.gameObject, "ScaleCurve", AnimationCurve.EaseInOut(0, 1, 1, 0.5f),
                "startColor", Color.white, "endColor", Color.red);
            select.player1Name = Label("Player1Name", s, levelSelectionX - 6, 3, "");
            select.player2Name = Label("Player2Name", s, levelSelectionX + 6, 3, "");
            Portrait("Player1Portrait", s, levelSelectionX - 6, 2, SetSpriteToMultiplayerPortrait.PortraitOwner.thisPlayer);
            Portrait("Player2Portrait", s, levelSelectionX + 6, 2, SetSpriteToMultiplayerPortrait.PortraitOwner.otherPlayer);
            select.timeForGameStart = 30;
            select.levelFallBackSprite = Resources.Load<Sprite>("Sprites/LevelSelection/FallBack");
            GameObject picture = Build.Obj("LevelPicture", s, 0, 1);
            select.levelDisplayer = Build.Sprite(picture);
            select.readyButton = Button("ReadyButton", s, levelSelectionX, -2, menu, "SetReady", true);
            select.unReadyButton = Button("UnReadyButton", s, levelSelectionX, -2, menu, "SetReady", false);
            select.notReadySprite = Resources.Load<Sprite>("Sprites/LevelSelection/NotReady");
            select.p1ReadyVines = Looped("P1ReadyVines", s, levelSelectionX - 6, -2);
            select.p2ReadyVines = Looped("P2ReadyVines", s, levelSelectionX + 6, -2);
            select.backButton = Button("LevelBackButton", s, levelSelectionX - 6, -4, menu, "StartQuittingProtocol");
            select.skipButton = Button("ShuffleButton", s, levelSelectionX + 3, -4, menu, "RandomLevel", true);
            select.skipButtonDescription = Label("ShuffleText", s, levelSelectionX + 3, -4.6f, "");
            select.prevLevelButton = Button("PreviousLevelButton", s, levelSelectionX - 3, 1, menu, "PreviousLevel");
            select.nextLevelButton = Button("NextLevelButton", s, levelSelectionX + 3, 1, menu, "NextLevel");
            select.noobMatchIndicator = Build.Obj("NoobMatchIndicator", s);
            select.lockedLevelSpriteMaterial = Resources.Load<Material>("Materials/LockedLevel");
            select.levelSpriteMaterial = Resources.Load<Material>("Materials/Sprite");
            select.levelLockedText = Label("LevelLockedText", select.noobMatchIndicator.transform, levelSelectionX, -0.5f, "");
            select.loadingScreen = LoadingScreen();
            Build.Set(menu, "levelSelectionMenu", select);
            // The code to copy is shown where the host waits for the joiner.
            custom.copyMatchCodeButton = Button("CopyCodeButton", s, levelSelectionX + 6, 4, menu, "CopyCustomMatchNumber");
            Build.Set(menu, "customMatchMenu", custom);

            // The chosen level's win conditions: LevelBadgeManager lays out three copies of the badge (1.5 apart from
            // the template's place), hides the template, and shows a copy per win condition of the level (NetworkingMenu
            // tells it the level): the condition's sprite, and its explanation in the bubble that fades in while the
            // mouse is over the badge (MessageOnMouseOver, a button on the GUI layer).
            GameObject badges = Build.Obj("LevelBadges", s);
            GameObject badge = Build.Obj("Badge", badges.transform, -1.5f, 2.5f);
            badge.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(badge);
            Build.Box(badge, 1, 1);
            GameObject hoverBubble = Build.Obj("Bubble", badge.transform, 0, -1.2f);
            hoverBubble.AddComponent<CanvasGroup>().alpha = 0;
            Label("Text", hoverBubble.transform, levelSelectionX - 1.5f, 1.3f, "");
            Build.Add<LevelBadgeManager>(badges, "mouseOver", badge.AddComponent<MessageOnMouseOver>());

            // The roll through random levels and the bubbles of who asked for it.
            GameObject roll = Build.Obj("LevelRoll", s);
            Build.Add<LevelRoll>(roll, "rollAnimation", AnimationCurve.EaseInOut(0, 0, 1, 1), "numberOfLevelsToRollThrough", 12, "timeForRoll", 4f);
            GameObject skipBubbles = Build.Obj("SkipBubbles", s);
            Build.Add<SkipBubbleManager>(skipBubbles, "leftBubble", Build.Obj("LeftSkipBubble", skipBubbles.transform, -5, 0).transform,
                "rightBubble", Build.Obj("RightSkipBubble", skipBubbles.transform, 5, 0).transform);

            Guide();
        }

        // A two-player level: the plain layout; the pre-game screen is released by OnLoadFinished once both players
        // have loaded and the gates open; a portal across the field that sends bunnies leaving it to the other
        // player; the portal power-up; the opponent's copy of the field behind ours.
        [Scene("Best Hilda", "Bunny Tempest", "Hard Time", "Madside", "Revo", "Sharp Star")]
        static void MultiplayerLevel(string sceneName)
        {
            RealTimePace.Ensure();
            Level.Layout l = Level.Plain(sceneName);

            GameObject loaded = Build.Obj("OnLoadFinished");
            OnLoadFinished onLoad = loaded.AddComponent<OnLoadFinished>();
            onLoad.onGameLoaded = new UnityEngine.Events.UnityEvent();
            Build.On(onLoad.onGameLoaded, l.preGame.GetComponent<PreGameScreen>(), "RelaseGame");

            GameObject portal = Build.Obj("Portal", l.world.transform, portalX, Level.groundY + 3);
            Build.Box(portal, 3.6f, 8f, true);
            // The effect is played again for each bunny that passes: it waits, and stays when done.
            GameObject particle = Build.Obj("PortalParticle", portal.transform);
            particle.AddComponent<SpriteRenderer>();
            OneTimeAnimation effect = Build.Add<OneTimeAnimation>(particle, "playOnStart", false, "destroyOnEnd", false);
            Build.Add<Portal>(portal, "particals", new[] { effect }, "lifeSpan", 100000f);

            // The power-up button beside the castle's unit buttons (GUI layer): dragged onto the field, it places a
            // portal there. Its hue shows where while it is held; its bar fills as it cools down.
            GameObject powerUp = Build.Obj("PortalPowerUpButton", l.castle.transform, powerUpX, 1.5f, 0);
            powerUp.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(powerUp, "Sprites/GUI/Multiplayer/PortalPowerUp");
            Build.Box(powerUp, 0.9f, 0.9f);
            GameObject hue = Build.Obj("PortalPowerUpHue", l.world.transform);
            Build.Sprite(Build.Obj("Hue", hue.transform), "Sprites/SolvovelSprites/Game/Portal/portal_hue");
            GameObject bar = Build.Obj("CoolDownBar", powerUp.transform, 0, -0.6f, 0);
            Build.Add<NetworkingPowerUpButton>(powerUp, "hueObject", hue.transform, "loadingBar", Build.Sprite(bar), "powerupKey", KeyCode.Alpha1,
                "offset", new Vector3(0, 1.5f), "alwaysOnText", true);
            Build.Add<PortalPowerUp>(powerUp, "cost", 50f, "coolDown", 20f);

            // The drop zone over the castle's button row, shown while a power-up is held (NetworkingPowerUpButton): its
            // sprites at their own alpha while the mouse is above its lower edge (its y less its y scale), at half below.
            GameObject trash = Build.Obj("PowerUpTrash", l.castle.transform, 0, 1.5f, 0);
            Build.Sprite(Build.Obj("TrashZone", trash.transform), "Sprites/GUI/Multiplayer/TrashZone").color = new Color(1, 1, 1, 0.6f);
            Build.Sprite(Build.Obj("TrashIcon", trash.transform, powerUpX + 1, 0, 0), "Sprites/GUI/Multiplayer/Trash");
            trash.AddComponent<NetworkingPowerUpTrash>();

            // The players' names at the top of the screen: ours left, the other's right.
            GameObject names = MenuUI.Canvas("PlayerNamesCanvas");
            NameLabel(MenuUI.Label("ThisPlayerName", names.transform, -450, 320, "").gameObject, SetTextToPlayerName.PortraitOwner.thisPlayer);
            NameLabel(MenuUI.Label("OtherPlayerName", names.transform, 450, 320, "").gameObject, SetTextToPlayerName.PortraitOwner.otherPlayer);

            // A spring raised above the ground, out of reach of the bunnies walking below (bunnies falling from above
            // pass its box): a bunny in its box is thrown back up the field. Its copy on the other player's field
            // behind theirs snaps its arm open whenever ours fires (NetworkingBGControl); the arm's tip shows the
            // arm's angle.
            GameObject spring = Build.Obj("Spring", l.world.transform, springX, springY, 0);
            GameObject springArm = Build.Obj("ManualSpring", spring.transform);
            Build.Box(springArm, 2f, 2f, true).offset = new Vector2(0, 1);
            GameObject arm = Build.Obj("Arm", springArm.transform);
            Build.Sprite(Build.Obj("ArmTip", arm.transform, 0, 2, 0));
            Build.Add<ManualSpring>(springArm, "pushAngle", -30f, "pushSpeed", 12f, "cooldown", springCoolDown, "arm", arm.transform);

            // A ship on a lake left of the castle: paid at its button (30 gold) it sails to the other shore; the
            // other player's copy of it sails the same way.
            LevelContent.Ship("Ship", l.world.transform, shipX, false);

            // A row of platforms right of the castle (its PlatformManager lays them out): an elevator and a landing
            // beside it. The electric button below the landing switches the elevator: on, it rises to the row; off, it
            // goes down to the ground. The other player's copy of the row moves its elevator the same way.
            GameObject row = Build.Obj("PlatformManager", l.world.transform, elevatorX, elevatorY, 0);
            GameObject elevator = Build.Obj("Elevator", row.transform, 1.5f, 0, 0);
            Build.Sprite(elevator);
            Build.Box(elevator, 3, 0.5f);
            Build.Add<ElevatorPlatform>(elevator, "width", 3f);
            GameObject landing = Build.Obj("Landing", row.transform, 4.25f, 0, 0);
            Build.Sprite(landing);
            Build.Box(landing, 2.5f, 0.5f);
            Build.Add<PlatformBase>(landing, "width", 2.5f);
            row.AddComponent<PlatformManager>();
            GameObject electricButton = Build.Obj("ElevatorButton", l.world.transform, elevatorButtonX, Level.groundY + 1, 0);
            Build.Add<ElectricButtonControl>(electricButton, "cost", 0, "buttonStartsEnabled", true);
            Level.WorldButton<StateElectricButton>("ElevatorStateButton", electricButton.transform, 0, 2, 2f);
            Build.Add<ElevatorElectricController>(elevator, "listenerOutputs", new System.Collections.Generic.List<ElectricReceiver.Listner>
                { new ElectricReceiver.Listner { listenerOutput = electricButton.GetComponent<ElectricButtonControl>() } }, "disableWireVisual", true);

            // Two windmills the bunnies eat: a small one at the left end and a large one right of the portal. The
            // round is lost when both are eaten up. An eaten windmill flings its king off, and the king of its copy on
            // the other player's screen is flung off too.
            foreach (KingShake king in new[] { LevelContent.Windmill("SmallWindmill", l.world.transform, smallWindmillX, smallWindmillResources),
                LevelContent.Windmill("Windmill", l.world.transform, windmillX, 2000f) })
                Build.Set(king, "releaseTorque", 360f, "releaseVel", new Vector2(2, 5));

            // A signpost at the right end: copied to the other player's field behind theirs (CopyToBG); its arrow,
            // pointing this player back to the portal, is left out of the copy (KillInBG).
            GameObject sign = Build.Obj("Signpost", l.world.transform, signpostX, Level.groundY + 1, 0);
            Build.Sprite(sign);
            sign.AddComponent<CopyToBG>();
            GameObject arrow = Build.Obj("SignArrow", sign.transform, -0.5f, 1, 0);
            Build.Sprite(arrow);
            arrow.AddComponent<KillInBG>();

            // The tints of the opponent's field behind ours and of its bunnies in these levels (read when the copy is made).
            Build.Add<BGPlayerColorOverride>(Build.Obj("BGPlayerColorOverride"), "bgLayerColor", bgLayerColor, "bgBunniesColor", bgBunniesColor);

            // The opponent's field behind ours: a smaller, tinted copy of this level's ground and buildings (made a
            // few frames in, when the level's objects are registered) that holds the other player's bunnies.
            GameObject bg = Build.Obj("BGPlayerVisualizer", null, 0, 0, 0);
            Build.Add<BGPlayerVisualizer>(bg, "colorStuff", new BGPlayerVisualizer.ColorStuff
            {
                meshMaterial = Resources.Load<Material>("Materials/BGMesh"),
                spriteMaterial = Resources.Load<Material>("Materials/BGSprite"),
                spriteSingleShadeMaterial = Resources.Load<Material>("Materials/BGSpriteSingleShade"),
                layerColor = Color.clear, bunnyColor = Color.clear
            });
        }

        // The tints of the opponent's field and bunnies behind ours.
        public static readonly Color bgLayerColor = new Color(0.55f, 0.5f, 0.75f, 1), bgBunniesColor = new Color(0.35f, 0.25f, 0.55f, 1);

        public const float signpostX = 35f;

        // The power-up button's x beside the castle.
        public const float powerUpX = 3f;

        public const float portalX = 14f;

        // Where the spring stands and the time its arm takes to close again after firing.
        public const float springX = -20f, springY = Level.groundY + 4, springCoolDown = 6f;

        // The middle of the ship's lake (16 wide), its button within the screen of a camera at the castle.
        public const float shipX = -9f;

        // The left end and the height of the elevator's row (the elevator 3 wide, the landing 2.5), and the x of the
        // electric button that switches it (below the landing, its button at ground + 3).
        public const float elevatorX = 6.5f, elevatorY = Level.groundY + 5, elevatorButtonX = 10.5f;

        // Where the windmills stand; the small one is eaten up in a few seconds by the bunnies of a rain.
        public const float smallWindmillX = -33f, windmillX = 25f, smallWindmillResources = 200f;

        // The multiplayer panel of the end screen (EndScreen's "MultiplayerEndScreen", shown by BadgePerson): the
        // round screen (both names, a row of crowns per player, the countdown to the next round, which the server
        // starts) and, once a player has bestOf crowns or the other left, the final screen: the winner's or the
        // loser's buttons (another level, rematch, leave), a marker with fireflies and a speech bubble per player
        // for the choices, which NetworkingUI agrees on.
        public static void EndScreen(Transform panel)
        {
            // In front of the level's camera, where it is when the level ends.
            Vector3 at = Camera.main ? Camera.main.transform.position : Vector3.zero;
            float x = at.x, y = at.y;

            GameObject rounds = Build.Obj("RoundsEndScreen", panel);
            Text p1Name = Label("P1Name", rounds.transform, x - 7, y + 4, "");
            Text p2Name = Label("P2Name", rounds.transform, x - 7, y + 2.5f, "");
            Text timer = Label("NextRoundTimer", rounds.transform, x, y + 1.5f, "");
            LoopedAnimation p1Crown = Crown("P1Crown", rounds.transform, x - 3, y + 4);
            LoopedAnimation p2Crown = Crown("P2Crown", rounds.transform, x - 3, y + 2.5f);

            GameObject final = Build.Obj("FinalEndScreen", panel);
            GameObject winner = Build.Obj("WinnerButtons", final.transform);
            GameObject loser = Build.Obj("LoserButtons", final.transform);
            winner.SetActive(false);
            loser.SetActive(false);
            EventsOnEnd onEnd = Build.Add<EventsOnEnd>(final, "win", new UnityEngine.Events.UnityEvent(), "lose", new UnityEngine.Events.UnityEvent(), "onlyCheckAtStart", true);
            Build.On(onEnd.win, winner, "SetActive", true);
            Build.On(onEnd.lose, loser, "SetActive", true);
            // The final screen's manager on the panel: set from the round screen on, so a disconnect there reaches it.
            FinalMultiplayerScreenManager manager = panel.gameObject.AddComponent<FinalMultiplayerScreenManager>();
            ButtonEvent[] buttons = new ButtonEvent[6];
            string[] kinds = { "NewLevel", "Rematch", "Leave" };
            for (int i = 0; i < 6; i++)
                buttons[i] = Button((i < 3 ? "Winner" : "Loser") + kinds[i % 3] + "Button", (i < 3 ? winner : loser).transform,
                    x - 4 + 4 * (i % 3), y - 2, manager, "Set" + kinds[i % 3] + "Decision");
            GameObject thisIndicator = Build.Obj("ThisPlayerIndicator", final.transform, 9000, 0);
            GameObject otherIndicator = Build.Obj("OtherPlayerIndicator", final.transform, 9000, 0);
            Build.Set(manager, "winnerMap", buttons[0], "winnerRematch", buttons[1], "winnerLeaveMatch", buttons[2],
                "loserMap", buttons[3], "loserRematch", buttons[4], "loserLeaveMatch", buttons[5],
                "thisButtonIndicator", thisIndicator, "otherButtonIndicator", otherIndicator,
                "thisPlayerDecision", Label("ThisPlayerDecision", final.transform, x - 6, y - 0.5f, ""),
                "otherPlayerDecision", Label("OtherPlayerDecision", final.transform, x + 6, y - 0.5f, ""));
            Build.Add<FinalScreenBubbles>(final, "thisPlayerMoveCurveAnim", SpeechBubble("ThisPlayerBubble", final.transform, x - 6, y + 2),
                "otherPlayerMoveCurveAnim", SpeechBubble("OtherPlayerBubble", final.transform, x + 6, y + 2));
            GameObject flies = Build.Obj("FireFlies", final.transform);
            GameObject playerFly = Build.Obj("PlayerFireFly", flies.transform, x, y);
            Build.Sprite(playerFly, "Sprites/GUI/FireFly");
            GameObject enemyFly = Build.Obj("EnemyFireFly", flies.transform, x, y);
            Build.Sprite(enemyFly, "Sprites/GUI/FireFly");
            Build.Add<FireFlyController>(flies, "playerFireFly", playerFly, "enemyFireFly", enemyFly);
            final.SetActive(false);

            Build.Add<NetworkingRoundSystem>(panel.gameObject, "roundsEndscreen", rounds.transform, "finalEndscreen", final.transform,
                "crownSignSettings", new NetworkingRoundSystem.CrownSignSettings
                {
                    p1RefrenceCrown = p1Crown, p2RefrenceCrown = p2Crown, inactiveCrownColor = new Color(0.2f, 0.2f, 0.2f, 1),
                    distanceBetweenSigns = 4, p1Name = p1Name, p2Name = p2Name
                },
                "restartSettings", new NetworkingRoundSystem.RestartSettings { timerDisplayer = timer, timeForNextRound = 7 });
        }

        static LoopedAnimation Crown(string name, Transform parent, float x, float y)
        {
            GameObject crown = Build.Obj(name, null, x, y);
            crown.transform.SetParent(parent, true);
            Build.Sprite(crown, "Sprites/GUI/EndScreen/Crown");
            Build.Add<ScaleOverTime>(crown, "animationCurve", AnimationCurve.EaseInOut(0, 1.5f, 1, 1), "speedMulti", 1f, "scaleMulti", 1f, "unscaledTime", true).enabled = false;
            return crown.AddComponent<LoopedAnimation>();
        }

        // A bubble that moves in on its curve: the sprite and the text as children.
        static FinalScreenBubbles.Bubble SpeechBubble(string name, Transform parent, float x, float y)
        {
            GameObject go = Build.Obj(name, null, x, y);
            go.transform.SetParent(parent, true);
            MoveCurveAnimation move = Build.Add<MoveCurveAnimation>(go, "moveBy", Vector3.up, "length", 0.5f, "unscaledTime", true);
            Build.Sprite(Build.Obj("Bubble", go.transform));
            Label("Text", go.transform, x, y, "");
            return new FinalScreenBubbles.Bubble { moveCurveAnim = move };
        }

        // The gates that close over the lobby while both players load the level, and open once both are in.
        static NetworkLoadingScreen LoadingScreen()
        {
            GameObject screen = Build.Obj("NetworkLoadingScreen", null, levelSelectionX, 0, -5);
            GameObject top = Build.Obj("TopGate", screen.transform, 0, NetworkLoadingScreen.spawnDistance);
            Build.Sprite(top, "Sprites/GUI/Multiplayer/TopGate");
            GameObject bottom = Build.Obj("BottomGate", screen.transform, 0, -25);
            Build.Sprite(bottom, "Sprites/GUI/Multiplayer/BottomGate");
            GameObject camParent = Build.Obj("TransitionCamera", screen.transform);
            GameObject camObject = Build.Obj("Camera", camParent.transform, 0, 0, -10);
            Camera transitionCam = camObject.AddComponent<Camera>();
            transitionCam.orthographic = true;
            camObject.SetActive(false);
            GameObject lock1 = Build.Obj("Lock1", top.transform, -2, -3);
            GameObject lock2 = Build.Obj("Lock2", top.transform, 2, -3);
            SpriteRenderer leftGlow = Glow("LeftGlow", top.transform, -3);
            SpriteRenderer rightGlow = Glow("RightGlow", top.transform, 3);
            Build.Add<NetworkingLoadingScreenLockVisual>(screen, "lock1", lock1, "lock2", lock2, "leftGlow", leftGlow, "rightGlow", rightGlow,
                "leftMaxLength", 6f, "rightMaxLength", 6f);
            ParticleSystem particles = Build.Obj("Dust", screen.transform).AddComponent<ParticleSystem>();
            NetworkLoadingScreen loading = Build.Add<NetworkLoadingScreen>(screen, "topGate", top.transform, "bottomGate", bottom.transform,
                "closingCurve", AnimationCurve.EaseInOut(0, 0, 1, 1), "length", 0.6f, "transitionCam", transitionCam, "particleSystem", particles);
            screen.SetActive(false);
            return loading;
        }

        static SpriteRenderer Glow(string name, Transform parent, float x)
        {
            GameObject glow = Build.Obj(name, parent, x, -3);
            SpriteRenderer rend = Build.Sprite(glow, "Sprites/GUI/Multiplayer/Glow");
            rend.drawMode = SpriteDrawMode.Sliced;
            Build.Add<SpriteTintOverTime>(glow, "animCurve", AnimationCurve.Linear(0, 0, 1, 1), "startColor", Color.white, "endColor", Color.clear, "timeScale", 1f).enabled = false;
            return rend;
        }

        // The first-time guide: pages side by side, a firefly marking the chosen page's button, closed by its back
        // button (which marks the guide as read).
        static void Guide()
        {
            // The strip of pages slides inside its holder; the titles row slides with it, the page buttons and the back
            // button stay where they are.
            GameObject holder = Build.Obj("Guide", null, guideX, 0);
            GameObject guideObject = Build.Obj("SlidingMultiplayerGuide", holder.transform);
            GameObject titles = Build.Obj("GuideTitles", holder.transform);
            RectTransform titlesRect = titles.AddComponent<RectTransform>();
            string[] pageNames = { "HowToPlayPage", "PortalsPage", "PowerUpsPage" };
            SlidingMultiplayerGuide guide = guideObject.AddComponent<SlidingMultiplayerGuide>();
            SlidingMultiplayerGuidePage first = null;
            for (int i = 0; i < pageNames.Length; i++)
            {
                GameObject page = Build.Obj(pageNames[i], guideObject.transform, i * 20, 0);
                SlidingMultiplayerGuidePage guidePage = page.AddComponent<SlidingMultiplayerGuidePage>();
                guidePage.selectionButton = Button(pageNames[i] + "Button", holder.transform, guideX - 4 + i * 4, 3.5f, guide, "SetPage", guidePage);
                Label(pageNames[i] + "Text", page.transform, guideX + i * 20, 0, pageNames[i]);
                if (first == null)
                    first = guidePage;
            }
            GameObject fireFly = Build.Obj("FireFly", holder.transform);
            Build.Sprite(fireFly, "Sprites/GUI/FireFly");
            ButtonEvent back = Button("GuideBackButton", holder.transform, guideX + 6, -4, guide, "SetGuide", false);
            Build.Set(guide, "currentGuidePage", first, "titlesRect", titlesRect, "fireFly", fireFly,
                "backButtonText", Label("GuideBackText", back.transform, guideX + 6, -4.6f, ""), "firstTimeMessage", Bubble("GuideFirstTimeBubble", false));
        }

        static BubbleMessage Bubble(string name, bool main)
        {
            GameObject go = Build.Obj(name);
            Text text = Label("Text", go.transform, 0, 0, "");
            return Build.Add<BubbleMessage>(go, "mainInstance", main, "text", text, "animCurve", AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        // An in-world button on the GUI layer; its onClick calls target.handler (with a stored argument, if any), or
        // the button's own handler when target is null.
        public static ButtonEvent Button(string name, Transform parent, float x, float y, Object target, string handler, object argument = null)
        {
            GameObject go = Build.Obj(name, null, x, y);
            go.transform.SetParent(parent, true);
            go.layer = LayerMasks.layerIndexOfGUI;
            Build.Sprite(go, "Sprites/GUI/Multiplayer/" + name);
            Build.Box(go, 2.5f, 1f);
            ButtonEvent button = Build.Add<ButtonEvent>(go, "alwaysOnText", true, "offset", Vector3.zero);
            Build.On(button.onClick, target ? target : button, handler, argument);
            return button;
        }

        public static Text Label(string name, Transform parent, float x, float y, string text)
        {
            GameObject go = Build.Obj(name, null, x, y);
            go.transform.SetParent(parent, true);
            go.AddComponent<RectTransform>();
            Text label = go.AddComponent<Text>();
            label.text = text;
            return label;
        }

        static InputField Field(string name, Transform parent, float x, float y)
        {
            GameObject go = Build.Obj(name, null, x, y);
            go.transform.SetParent(parent, true);
            go.AddComponent<RectTransform>();
            go.AddComponent<Image>();
            Text text = Label("Text", go.transform, x, y, "");
            return Build.Add<InputField>(go, "m_TextComponent", text);
        }

        static LoopedPartAnimation Looped(string name, Transform parent, float x, float y)
        {
            GameObject go = Build.Obj(name, null, x, y);
            go.transform.SetParent(parent, true);
            go.AddComponent<SpriteRenderer>();
            return go.AddComponent<LoopedPartAnimation>();
        }

        static void NameLabel(GameObject label, SetTextToPlayerName.PortraitOwner owner)
        {
            Build.Add<SetTextToPlayerName>(label, "portraitOwner", owner);
        }

        static void Portrait(string name, Transform parent, float x, float y, SetSpriteToMultiplayerPortrait.PortraitOwner owner)
        {
            GameObject go = Build.Obj(name, null, x, y);
            go.transform.SetParent(parent, true);
            go.AddComponent<SpriteRenderer>();
            Build.Add<SetSpriteToMultiplayerPortrait>(go, "portraitOwner", owner);
        }
    }

    // Keeps the game's clock in step with the wall clock (Unity's frames run in real time): after each frame it
    // waits until as much real time has passed as the frame advanced. Lives across scenes once created.
    public class RealTimePace : MonoBehaviour
    {
        static RealTimePace instance;
        readonly Stopwatch wall = Stopwatch.StartNew();
        float startTime;

        public static void Ensure()
        {
            if (instance)
                return;
            GameObject go = new GameObject("RealTimePace");
            instance = go.AddComponent<RealTimePace>();
            instance.startTime = Time.unscaledTime;
            DontDestroyOnLoad(go);
        }

        void LateUpdate()
        {
            double ahead = (Time.unscaledTime - startTime) - wall.Elapsed.TotalSeconds;
            if (ahead > 0.001)
                Thread.Sleep((int)(ahead * 1000));
        }
    }
}
