using UnityEngine;

/// <summary>
/// Sits on a LevelSelectionPage and finds which of its levels the player should start from: the
/// first unlocked level not yet won, else the page's first level.
/// </summary>
public class LevelSelectionHelper : MonoBehaviour
{
    [HideInInspector]
    public string firstLevel;

    public void UpdateFirstLevel()
    {
        var page = GetComponent<LevelSelectionPage>();
        firstLevel = page.levels.Count > 0 ? page.levels[0] : string.Empty;
        for (int i = 0; i < page.levels.Count; i++)
        {
            var level = LevelManager.GetLevel(page.levels[i]);
            if (level.Unlocked() && !level.alreadyWon)
            {
                firstLevel = page.levels[i];
                return;
            }
        }
    }
}
