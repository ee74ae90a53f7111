// Prefabs of the pit builder (PitCreator) that the game loads with Resources.Load: the pit, the bridge instances of
// each world, the bridge buttons, the human cliff visuals a pit lays over its gap and the water a pit can hold.
// Built with just the components, children and values their code looks up. Art stays blank placeholders.
using UnityEngine;

namespace Builders
{
    public static class StructurePrefabs
    {
        [RuntimeInitializeOnLoadMethod]
        static void Register()
        {
            // The pit: its x scale is its width (Pit.pitBound); the movement blocker stands in it.
            Engine.RegisterPrefab("Structures/PitStuff/Pit", root =>
            {
                Pit pit = root.AddComponent<Pit>();
                GameObject blocker = Build.Obj("MovementBlocker", root.transform);
                pit.movementBlocker = Build.Box(blocker, 1, 2);
            });

            // A bridge: a start piece, repeated tiles and an end piece laid from its pivot (BridgeInstance.UpdateBridge),
            // the box it fits over them (kept from the editor, as a serialized field), and the swing the bridge manager drives.
            foreach (string world in new[] { "Human", "Cave", "Snow", "Shaman" })
            {
                string name = world;
                Engine.RegisterPrefab("Structures/PitStuff/" + name + "BridgeInstance", root =>
                {
                    BridgeInstance bridge = root.AddComponent<BridgeInstance>();
                    bridge.boxColl = Build.Box(root, 1, 0.5f);
                    bridge.bridgeSprites = new BridgeInstance.BridgeSprites
                    {
                        firstSprite = Piece(name + "BridgeStart"),
                        repeatedSprite = Piece(name + "BridgeTile"),
                        EndSprite = Piece(name + "BridgeEnd")
                    };
                    Rigidbody2D body = root.AddComponent<Rigidbody2D>();
                    body.isKinematic = true;
                    // Closed it stands raised (90 degrees), open it lies across the pit.
                    Build.Add<Bridge>(root, "closedRotation", 90f, "openRotation", 0f);
                });
            }

            // The in-world button that buys the bridge (PurchaseGameobjectActivation, found in the children), 1.5 above
            // the ground like the castle's buttons (the builder keeps the prefab's height).
            Engine.RegisterPrefab("Structures/PitStuff/Bridge_Button", root =>
            {
                GameObject button = Build.Obj("Button", root.transform, 0, GroundSpriteCreator.groundYPosition + 1.5f, 0);
                button.layer = LayerMasks.layerIndexOfGUI;
                Build.Sprite(button, "Structures/PitStuff/BridgeButton");
                Build.Box(button, 0.9f, 0.9f);
                button.AddComponent<PurchaseGameobjectActivation>();
            });
            Engine.RegisterPrefab("Structures/PitStuff/BridgeUnpurchasableButton", root =>
            {
                Build.Sprite(Build.Obj("Sign", root.transform, 0, GroundSpriteCreator.groundYPosition + 1.5f, 0), "Structures/PitStuff/BridgeUnpurchasable");
            });

            // The cliffs either side of a gap (CliffVisuals.GetCliffVisuals): each edge piece is a sprite; the edges start
            // hidden until the gap shows the ones it uses, and the back texture is tiled across the gap.
            Engine.RegisterPrefab("Prefabs/Graphics/HumanCliffVisuals", root =>
            {
                CliffVisuals cliffs = root.AddComponent<CliffVisuals>();
                cliffs.leftCliff = Edge(root, "LeftCliff", false);
                cliffs.rightCliff = Edge(root, "RightCliff", false);
                cliffs.centerCliff = Edge(root, "CenterCliff", true);
                cliffs.leftBridge = Edge(root, "LeftBridge", false);
                cliffs.rightBridge = Edge(root, "RightBridge", false);
                cliffs.leftDock = Edge(root, "LeftDock", false);
                cliffs.rightDock = Edge(root, "RightDock", false);
                cliffs.backTexture = Build.Sprite(Build.Obj("BackTexture", root.transform), "Prefabs/Graphics/CliffBack");
            });

            // Water or lava poured into a pit: a quad whose texture repeats as it is stretched (WaterControl in the children).
            foreach (string liquid in new[] { "Water", "Lava" })
                Engine.RegisterPrefab("Prefabs/Graphics/" + liquid, root =>
                {
                    GameObject quad = Build.Obj(liquid, root.transform);
                    quad.AddComponent<MeshRenderer>();
                    quad.AddComponent<WaterControl>();
                });
            // The glow above a lava pit.
            Engine.RegisterPrefab("Prefabs/Graphics/LavaGlow", root => Build.Sprite(root));
        }

        // A bridge piece one unit long with its pivot at its left end, so each piece starts where the last one ends.
        static Sprite Piece(string name)
        {
            Sprite sprite = Sprite.Create(new Texture2D(100, 50), new Rect(0, 0, 100, 50), new Vector2(0, 0.5f), 100);
            sprite.name = name;
            return sprite;
        }

        static Transform Edge(GameObject root, string name, bool active)
        {
            GameObject edge = Build.Obj(name, root.transform);
            Build.Sprite(edge, "Prefabs/Graphics/" + name);
            edge.SetActive(active);
            return edge.transform;
        }
    }
}
