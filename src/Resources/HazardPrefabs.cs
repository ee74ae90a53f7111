// Prefabs of the level hazards (traps, splitters) that the game loads with Resources.Load, built with just the
// components, children and values their code looks up. Art stays blank placeholders.
using UnityEngine;

namespace Builders
{
    public static class HazardPrefabs
    {
        [RuntimeInitializeOnLoadMethod]
        static void Register()
        {
            // The burst a bunny splitter plays where it copies a bunny (BunnySplitter keeps 9 and plays them in turn,
            // turned against the bunny's velocity); it stays after playing, to be played again.
            Engine.RegisterPrefab("Structures/LaserStuff/SplitterParticle", root =>
            {
                Build.Sprite(root);
                Build.Add<OneTimeAnimation>(root, "animationParts", Build.Frames("Structures/LaserStuff/SplitterParticle_", 4, 0.1f),
                    "playOnStart", false, "destroyOnEnd", false);
            });
        }
    }
}
