// Prefabs of the economy and the end of a level that the game loads with Resources.Load: the medal shown on the end
// screen, the furnace's hands, the laser farmer's smoke and the animated doubler's coin rain, built with just the
// components the code looks up.
// Art stays blank placeholders.
using UnityEngine;

namespace Builders
{
    public static class EconomyPrefabs
    {
        [RuntimeInitializeOnLoadMethod]
        static void Register()
        {
            // The shining medal every goal shows (StarCondition.Medal sets its sprite).
            Engine.RegisterPrefab("Units/UnitStuff/Medals/GenericShineMedal/GlancingMedal", root => Build.Sprite(root));

            // The farmer a farm's button buys (FarmerHigher.CreateFarmer): walks between the farm house and the grown
            // wheat and harvests it; bunnies can kill it (UnitHealth), which frees the button again.
            Engine.RegisterPrefab("Structures/Farm/Farmer", root =>
            {
                root.layer = 9; // LayerMasks.farmerMask
                Build.Sprite(root, "Units/Farmer/Farmer");
                root.AddComponent<Animator>();
                Build.Box(root, 0.6f, 1.2f, true);
                root.AddComponent<UnitHealth>();
                Build.Add<Game.AI.FarmerAI>(root, "walkingSpeed", 2f, "farmingSpeed", 4f, "amountOfResourcesPerDisplay", 1f);
            });

            // The confetti a killed bunny bursts into (Health.Kill -> BashMesh.BunnyShoot): one mesh of quads moved by
            // its own worker thread, which stops when the object is destroyed.
            Engine.RegisterPrefab("Prefabs/Graphics/ConfettiHandler", root =>
            {
                root.AddComponent<MeshFilter>();
                root.AddComponent<MeshRenderer>();
                root.AddComponent<BashMesh>();
            });

            // A hand waving in the furnace (Furnace.IntializeHands).
            Engine.RegisterPrefab("Structures/Furnace/FurnaceHand", root => Build.Sprite(root, "Structures/Furnace/Hand"));

            // The steam a laser farmer lets off once it works (LaserFarmer.Start).
            Engine.RegisterPrefab("Structures/Farm/ParticleSystem", root => root.AddComponent<ParticleSystem>());

            // The coin rain the animated doubler lets fall across the view (RainCreator.CreateCoinRain): its pool of
            // coins cycles through these sprites.
            Engine.RegisterPrefab("Structures/BunnySpawners/DoublerRainVisualCue", root => Build.Add<RainCreator>(root, "coinSprites",
                new[] { Resources.Load<Sprite>("Sprites/GUI/Coin_0"), Resources.Load<Sprite>("Sprites/GUI/Coin_1"), Resources.Load<Sprite>("Sprites/GUI/Coin_2"), Resources.Load<Sprite>("Sprites/GUI/Coin_3") }));
        }
    }
}
