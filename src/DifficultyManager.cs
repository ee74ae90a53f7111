using Game.Difficulty;

/// <summary>
/// The difficulty the player chose in the settings.
/// </summary>
public static class DifficultyManager
{
    public static DifficultyLevel GetDifficulty()
    {
        return GameDifficulty.gameDifficulty;
    }
}
