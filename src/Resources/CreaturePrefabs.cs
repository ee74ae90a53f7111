// Prefabs of the creatures (the pooled bunny, the queen bunny and its background view) and of the ground piece they stand on, as Resources.Load serves them.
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

            // The queen bunny (spat out by the ultra bunny, skirmish towers, a two-player power-up): QueenHealth on a dynamic
            // body on the bunny layer, the bunny's movement manager and hopping, and the breeding movement: every 10 s at
            // rest it plays its breeding animation, whose event (half way) starts PoopBunnies, with the fart child at
            // the breed point. Its BGExtraUnits shows it in the opponent's background when it goes through a portal.
            Engine.RegisterPrefab("Creatures/SpecialBunnies/QueenBunny", root =>
            {
                root.layer = bunnyLayer;
                root.tag = GameTags.Bunny;
                Build.Sprite(root).sharedMaterial = Resources.Load<Material>("Materials/BunnyMaterial");
                Rigidbody2D body = root.AddComponent<Rigidbody2D>();
                body.gravityScale = 1f;
                body.constraints = RigidbodyConstraints2D.FreezeRotation;
                Build.Box(root, 1.2f, 1.2f);
                Build.Add<QueenHealth>(root, "maxHealth", 50f);
                root.AddComponent<MovementManager>();
                root.AddComponent<BunnyMassManager>();
                root.AddComponent<BunnyRandomMovement>();
                Build.Add<Game.Animation.AngleBasedAnim>(root, "sprites", Frames("Queen", 3));
                GameObject fart = Build.Obj("Fart", root.transform);
                fart.AddComponent<SpriteRenderer>();   // shows nothing until the breeding plays it
                OneTimeAnimation fartAnim = Build.Add<OneTimeAnimation>(fart, "animationParts", Parts("QueenFart", 4, 0.1f), "playOnStart", false, "destroyOnEnd", false);
                Game.Animation.CustomSpriteAnimation breedAnim = new Game.Animation.CustomSpriteAnimation();
                breedAnim.animationParts = Parts("QueenBreed", 4, 0.25f);
                breedAnim.onTimeReach = new Game.Animation.AnimationEvent();
                breedAnim.onTimeReach.onTimeReach = new UnityEngine.Events.UnityEvent();
                breedAnim.onTimeReach.timeToCall = 0.5f;
                QueenBunnyBreeding breeding = Build.Add<QueenBunnyBreeding>(root, "spriteAnim", breedAnim, "fartSprite", fartAnim,
                    "breedPointOffset", new Vector2(0.8f, 0), "allowFartNoises", true);
                Build.On(breedAnim.onTimeReach.onTimeReach, breeding, "StartBunnyPoop");
                Build.Add<BGExtraUnits>(root, "visualType", BGExtraUnits.ExtraUnitType.QueenBunny);
            });

            // The queen as the opponent's background shows it: only its sprite is read.
            Engine.RegisterPrefab("Creatures/Networking/BGVisualizers/QueenBunny", root =>
            {
                Build.Sprite(root, "Creatures/Networking/BGVisualizers/QueenBunnySprite");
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

        static Sprite[] Frames(string name, int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
                sprites[i] = Resources.Load<Sprite>("Creatures/SpecialBunnies/" + name + i);
            return sprites;
        }

        static System.Collections.Generic.List<Game.Animation.SpriteFrame> Parts(string name, int count, float length)
        {
            return Build.Frames("Creatures/SpecialBunnies/" + name, count, length);
        }
    }
}
