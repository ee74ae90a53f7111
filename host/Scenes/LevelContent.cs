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

        // An in-world button of type T (GUI layer, clicked through UnitControl).
        static T WorldButton<T>(string name, Transform parent, float x, float y, params object[] fields) where T : Button
        {
            GameObject go = Build.Obj(name, parent, x, y, 0);
            go.layer = LayerMask.NameToLayer("UI");
            Build.Sprite(go);
            Build.Box(go, 2, 2);
            return Build.Add<T>(go, fields);
        }

        static Dictionary<string, object> placed = new Dictionary<string, object>();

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
            WorldButton<BridgeButton>("BridgeButton", bridgeRoot.transform, 0, 3, "cog", cog.transform);
            GameObject bridge = Build.Obj("Bridge", bridgeRoot.transform, -2, 0, 0);
            Rigidbody2D bridgeBody = bridge.AddComponent<Rigidbody2D>();
            bridgeBody.bodyType = RigidbodyType2D.Kinematic;
            Build.Add<Bridge>(bridge, "closedRotation", 0f, "openRotation", -90f);
            Build.Box(Build.Obj("Plank", bridge.transform, 0, 2, 0), 0.5f, 4);

            // An electric button powering a receiver that opens the level's expansion.
            GameObject electricButton = Build.Obj("ElectricButton", world, -10, groundY + 1, 0);
            Build.Add<ElectricButtonControl>(electricButton, "cost", 0, "buttonStartsEnabled", false);
            WorldButton<StateElectricButton>("StateElectricButton", electricButton.transform, 0, 2);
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
            GameObject plate = Build.Obj("PressureButton", world, 14, groundY, 0);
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

            // Bunny hazards along the ground: a spike, a killer laser, a trampoline and a pair of portals.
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
            GameObject portalA = Build.Obj("PortalA", world, -35, groundY, 0);
            GameObject portalB = Build.Obj("PortalB", world, 35, groundY + 5, 0);
            Build.Box(portalA, 2, 1, true);
            Build.Box(portalB, 2, 1, true);
            LocalPortal a = Build.Add<LocalPortal>(portalA);
            LocalPortal b = Build.Add<LocalPortal>(portalB);
            Build.Set(a, "otherEnd", b);
            Build.Set(b, "otherEnd", a);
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
