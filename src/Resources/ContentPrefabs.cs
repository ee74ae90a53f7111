// Prefabs of level content (devices, objectives, bosses, artillery) that the game loads with Resources.Load,
// built with just the components, children and values its code looks up. Art and sound stay blank placeholders.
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
                root.AddComponent<ElectricWireVisual>();
            });

            // The air streaks above a fan: a quad whose texture offset scrolls (Fan.Start).
            Engine.RegisterPrefab("Structures/Fan/FanParticles", root =>
            {
                root.AddComponent<MeshRenderer>();
                root.AddComponent<MeshOffsetOverTime>();
            });
        }
    }
}
