// Prefabs of the two-player matches: the player object every connection gets (handed to the MultiplayerManager of
// the LoginScreen scene), the portal that sends bunnies to the other field and its hue, and the line the
// power-up buttons draw towards the other player's field. Art and sound stay blank placeholders.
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
                root.transform.position = new Vector3(0, -4.422376f + 3f, 0);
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

            // NetworkingPowerUpButton: the line from the mouse to the spot on the other field.
            Engine.RegisterPrefab("Prefabs/Multiplayer/LineRend", root =>
            {
                root.AddComponent<LineRenderer>();
                root.AddComponent<LineViewer>();
            });
        }
    }
}
