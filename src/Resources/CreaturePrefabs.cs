// Prefabs of the creatures (the pooled bunny) and of the ground piece they stand on, as Resources.Load serves them.
// Built with just the components and values the bunny code looks up; art stays blank.
using Builders;
using Game.AI;
using Game.Animal;
using UnityEngine;

namespace Builders
{
    public static class CreaturePrefabs
    {
        public const int bunnyLayer = 8;
        public const int groundLayer = 13;

        [RuntimeInitializeOnLoadMethod]
        static void Register()
        {
            // The pooled bunny (BunnyManager.Intialise makes 1200 copies): Health, age and breeding, DNA (wheat eating),
            // the movement manager with random hopping, a dynamic body and its box on the bunny layer.
            Engine.RegisterPrefab("Creatures/Bunny", root =>
            {
                root.layer = bunnyLayer;
                root.tag = GameTags.Bunny;
                SpriteRenderer rend = Build.Sprite(root);
                rend.sharedMaterial = Resources.Load<Material>("Materials/BunnyMaterial");
                Rigidbody2D body = root.AddComponent<Rigidbody2D>();
                body.gravityScale = 1f;
                body.constraints = RigidbodyConstraints2D.FreezeRotation;
                Build.Box(root, 0.5f, 0.5f);
                Build.Add<Health>(root, "maxHealth", 10f);
                BunnyAgeHandler age = root.AddComponent<BunnyAgeHandler>();
                BunnyBreedingAI breeding = new BunnyBreedingAI(age);
                breeding.rabbits = 1 << bunnyLayer;
                age.bunnyBreeding = breeding;
                age.stage = BunnyStage.Baby;
                Build.Add<InheritnesManager>(root, "dna", InheritnesManager.WHEAT_EATING_BIT);
                root.AddComponent<MovementManager>();
                root.AddComponent<BunnyMassManager>();
                root.AddComponent<BunnyRandomMovement>();
            });

            // A ground piece: GroundSpriteCreator gives it a mesh and sizes its box; the box is what units, flags
            // and bunnies land on (the ground layer).
            Engine.RegisterPrefab("Sprites/OtherVisual/Quad", root =>
            {
                root.layer = groundLayer;
                root.AddComponent<MeshFilter>();
                root.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/Ground");
                root.AddComponent<BoxCollider2D>();
            });

            Engine.RegisterPrefab("Prefabs/GUI/PregameScreen/PreGameScreenBlockout", root =>
            {
                Build.Sprite(root);
            });
        }
    }
}
