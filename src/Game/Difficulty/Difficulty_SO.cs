using UnityEngine;

namespace Game.Difficulty
{
    [System.Serializable]
    public enum DifficultyLevel
    {
        Story,
        Easy,
        Normal,
        Hard
    }

    public class GameDifficulty : MonoBehaviour
    {
        /// <summary>
        /// Static, so it holds across scene loads until SetDifficulty changes it.
        /// </summary>
        public static DifficultyLevel gameDifficulty = DifficultyLevel.Story;

        public static void SetDifficulty(DifficultyLevel difficulty)
        {
            gameDifficulty = difficulty;
        }
    }
}
