// Prefabs of the two-player matches: the player object every connection gets (handed to the MultiplayerManager of
// the LoginScreen scene), the portal that sends bunnies to the other field and its hue, the line the power-up
// buttons draw towards the other player's field, the throw line of the levels' spring and the ship as the other
// player's field shows it. Art and sound stay blank placeholders.
using UnityEngine;
using UnityEngine.Networking;

namespace Builders
{
    public static class MultiplayerPrefabs
    {
        public const string playerPrefab = "Prefabs/Multiplayer/NetworkingPlayer";

        [RuntimeInitializeOnLoadMethod]
        static void Register()
        {
            // One per connection, moved by its owner: the lobby side, the level side and the player's own data.
            Engine.RegisterPrefab(playerPrefab, root =>
            {
                Build.Add<NetworkIdentity>(root, "m_LocalPlayerAuthority", true);
                root.AddComponent<NetworkingPlayer>();
                root.AddComponent<NetworkingUI>();
                root.AddComponent<NetworkingBGControl>();
            });

            // RESOURCE_PREFAB_CONSTANT_PATHS.GetPortal: a trigger across the field; bunnies leaving it go to the other
            // player. Its particle effects are played where a bunny passed.
            Engine.RegisterPrefab("Structures/NetworkingStructures/Portal", root =>
            {
                // Standing on the ground (whose top is at y -4.42); the portal power-up places it at the chosen x.
                root.transform.position = new Vector3(0, GroundSpriteCreator.groundYPosition + 3f, 0);
                Build.Sprite(root, "Sprites/SolvovelSprites/Game/Portal/portal_middle");
                Build.Box(root, 3.6f, 6f, true);
                OneTimeAnimation[] particles = new OneTimeAnimation[3];
                for (int i = 0; i < particles.Length; i++)
                {
                    GameObject particle = Build.Obj("PortalParticle" + i, root.transform);
                    particle.AddComponent<SpriteRenderer>();
                    particles[i] = Build.Add<OneTimeAnimation>(particle, "playOnStart", false, "destroyOnEnd", false);
                }
                Build.Add<Portal>(root, "particals", particles, "lifeSpan", 3f);
            });

            // PortalHueManager: the glow where a bunny from the other player drops in.
            Engine.RegisterPrefab("Structures/NetworkingStructures/PortalHue", root =>
            {
                Build.Sprite(root, "Sprites/SolvovelSprites/Game/Portal/portal_hue");
            });

            // RESOURCE_PREFAB_CONSTANT_PATHS.VisualizeSpring (a ManualSpring's Start; the two-player levels hold one):
            // the line of the spring's throw, shown until the pre-game screen lets go.
            Engine.RegisterPrefab("Structures/Spring/SpringPreGameVisual", root =>
            {
                root.AddComponent<LineRenderer>();
                root.AddComponent<SpringVisualiser>();
            });

            // RESOURCE_PREFAB_CONSTANT_PATHS.GetShipPitNetworking (ShipController.GetVisualCopy): a ship as the other
            // player's field shows it, sailed by the direction the other player's ship is given. The water is
            // stretched to the lake, the boat (its middle piece and crabs) sized to the ship's.
            Engine.RegisterPrefab("Units/Ship/NetworkingShipPit", root =>
            {
                GameObject water = Build.Obj("Water", root.transform, 0, GroundSpriteCreator.groundYPosition + 7.816967f - 1, 0);
                Build.Sprite(water);
                water.AddComponent<WaterControl>();
                GameObject boat = Build.Obj("Boat", root.transform);
                ShipModule.CrabSettings[] crabs = Build.Crabs(boat.transform);
                Build.Add<ShipModule>(boat, "leftCrab", crabs[0], "rightCrab", crabs[1], "boatMiddle", Build.Sprite(Build.Obj("Middle", boat.transform)));
                root.AddComponent<NetworkingShip>();
            });

            // NetworkingPowerUpButton: the line from the mouse to the spot on the other field.
            Engine.RegisterPrefab("Prefabs/Multiplayer/LineRend", root =>
            {
                root.AddComponent<LineRenderer>();
                root.AddComponent<LineViewer>();
            });
        }
    }
}
