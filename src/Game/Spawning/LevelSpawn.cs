/*
 * Describes which bunny squads spawn on each level. A LevelSpawn is one wave made of SquadSpawn
 * entries, each holding a count, a growth stage and a dna bitmask built by OR-ing bunny type
 * flags. HERO_LEVELS keeps a static table indexed by level, where each level lists alternative
 * waves, and GetLevelSquads picks one of them at random.
 */
using UnityEngine;
using Game.AI;

namespace Game.Spawning
{
    public class LevelSpawn
    {
        /// <summary>
        /// Each entry is one squad, kept in the order given to the constructor.
        /// </summary>
        public SquadSpawn[] squads;

        /// <summary>
        /// Copies the params array element by element, so later changes to the caller's array do
        /// not change this wave; the SquadSpawn objects themselves are shared, not copied.
        /// </summary>
        public LevelSpawn(params SquadSpawn[] squads)
        {
            this.squads = new SquadSpawn[squads.Length];
            for (int i = 0; i < squads.Length; i++)
                this.squads[i] = squads[i];
        }
    }

    public class SquadSpawn
    {
        public int numberOfBunnies;
        /// <summary>
        /// Bitmask of BunnyTypes values: passing WheatJean and EvilJean sets both bits, passing no
        /// types leaves it at 0, and a duplicate type adds nothing.
        /// </summary>
        public int dna;
        public BunnyStage bunnyStage;
        /// <summary>
        /// Without an explicit stage, the squad spawns as Baby.
        /// </summary>
        public SquadSpawn(int numberOfBunnies, params BunnyTypes[] dna)
        {
            this.numberOfBunnies = numberOfBunnies;
            this.bunnyStage = BunnyStage.Baby;
            for (int i = 0; i < dna.Length; i++)
                this.dna |= (int)dna[i];
        }
        public SquadSpawn(int numberOfBunnies, BunnyStage bunnyStage, params BunnyTypes[] dna)
        {
            this.numberOfBunnies = numberOfBunnies;
            this.bunnyStage = bunnyStage;
            for (int i = 0; i < dna.Length; i++)
                this.dna |= (int)dna[i];
        }
    }

    public class HERO_LEVELS : MonoBehaviour
    {
        /// <summary>
        /// Outer index is the level (three levels here), inner array the alternative waves for it.
        /// Level 0 has two identical waves of five squads of three grown WheatJean, 15 bunnies
        /// each; levels 1 and 2 add EvilJean and BouncyJean squads.
        /// </summary>
        public static readonly LevelSpawn[][] squads = new LevelSpawn[][] {
            new LevelSpawn[]{
                new LevelSpawn(
                    new SquadSpawn(3, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(3, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(3, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(3, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(3, BunnyStage.Grown, BunnyTypes.WheatJean)),
                new LevelSpawn(
                    new SquadSpawn(3, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(3, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(3, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(3, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(3, BunnyStage.Grown, BunnyTypes.WheatJean)
                    )
            },



             new LevelSpawn[]{
                new LevelSpawn(
                    new SquadSpawn(1, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(2, BunnyStage.Grown, BunnyTypes.BouncyJean)),
                new LevelSpawn(
                    new SquadSpawn(2, BunnyStage.Grown, BunnyTypes.WheatJean, BunnyTypes.EvilJean),
                    new SquadSpawn(2, BunnyStage.Grown, BunnyTypes.EvilJean),
                    new SquadSpawn(1, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(2, BunnyStage.Grown, BunnyTypes.BouncyJean)
                )
            },


             new LevelSpawn[]{
                new LevelSpawn(
                    new SquadSpawn(2, BunnyStage.Grown, BunnyTypes.WheatJean, BunnyTypes.EvilJean),
                    new SquadSpawn(2, BunnyStage.Grown, BunnyTypes.EvilJean),
                    new SquadSpawn(1, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(2, BunnyStage.Grown, BunnyTypes.BouncyJean)),
                new LevelSpawn(
                    new SquadSpawn(2, BunnyStage.Grown, BunnyTypes.WheatJean, BunnyTypes.EvilJean),
                    new SquadSpawn(2, BunnyStage.Grown, BunnyTypes.EvilJean),
                    new SquadSpawn(1, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(5, BunnyStage.Grown, BunnyTypes.WheatJean),
                    new SquadSpawn(2, BunnyStage.Grown, BunnyTypes.BouncyJean)
                )
            }
        };


        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so with two waves it returns
        /// index 0 or 1. A level outside 0..2 throws IndexOutOfRangeException. The returned
        /// LevelSpawn is the table's own instance, so editing it changes later picks too.
        /// </summary>
        public static LevelSpawn GetLevelSquads(int level)
        {
            LevelSpawn[] A = squads[level];
            return A[UnityEngine.Random.Range(0, A.Length)];
        }
    }
}
