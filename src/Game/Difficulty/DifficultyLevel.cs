/*
 * Lists five difficulty levels; Story sits last at 4, after Unfair.
 */
namespace Game.Difficulty
{
    public enum DifficultyLevel
    {
        Easy,
        Medium,
        Hard,
        Unfair,
        Story
    }
}
