// Prefabs of the witch's carrot attack that the game loads with Resources.Load (RESOURCE_PREFAB_CONSTANT_PATHS), built
// with just the components its code looks up. Art and sound stay blank placeholders.
using Game.Animation;
using UnityEngine;

namespace Builders
{
    public static class WitchPrefabs
    {
        [RuntimeInitializeOnLoadMethod]
        static void Register()
        {
            // A carrot missile (CarrotMissileController drops two per marked spot of a row): it falls from above the view
            // along its drop angle, speeding up, and on reaching the ground turns the units in its attack rect (half
            // the width of a drop spot, from just below the ground to above a unit's head) into carrots. Its spinning
            // animation is started at a random point by the controller.
            Engine.RegisterPrefab("Units/Enemies/Witch/CarrotMissile", root =>
            {
                Build.Sprite(root, "Units/Enemies/Witch/CarrotMissile");
                Build.Add<LoopedAnimation>(root, "animationParts", Build.Frames("Units/Enemies/Witch/CarrotMissile", 4, 0.1f));
                Build.Add<CarrotMissile>(root, "inAirSpeed", 10f, "gravity", 20f, "attackRect", new Rect(-0.25f, -0.5f, 0.5f, 2.5f), "dropAngle", 0f);
            });

            // What a unit hit by a carrot missile becomes: a carrot standing where the unit stood.
            Engine.RegisterPrefab("Units/Enemies/Witch/SoldierToCarrot", root =>
            {
                Build.Sprite(root, "Units/Enemies/Witch/Carrot");
            });
        }
    }
}
