/*
 * Keeps the chosen difficulty in a static field, starting at Story, which SetDifficulty overwrites
 * and any code can read.
 */
using UnityEngine;

namespace Game.Difficulty
{
    public class GameDifficulty : MonoBehaviour
    {
        public static DifficultyLevel gameDifficulty = DifficultyLevel.Story;

        public static void SetDifficulty(DifficultyLevel difficulty)
        {
            gameDifficulty = difficulty;
        }
    }
}
