// Prefabs loaded by the tutorials: the arrows a tutorial step puts over the button it waits for (AddArrowIndicators,
// AddArrowIndicatorsToBridgeButton, AddArrowIndicatorsToUpgradeButton, through
// RESOURCE_PREFAB_CONSTANT_PATHS.GetArrowButtonIndicator). Art stays a blank placeholder.
using UnityEngine;

namespace Builders
{
    public static class TutorialPrefabs
    {
        [RuntimeInitializeOnLoadMethod]
        static void Register()
        {
            Engine.RegisterPrefab("Structures/TutorialStuff/Indicators/Arrows", root => Build.Sprite(root, "Structures/TutorialStuff/Indicators/Arrows"));
        }
    }
}
