/*
 * Watches typed characters in a window the length of cheatCode. When that window spells the code,
 * it loads the map and marks every level in LevelManager as won in the save data.
 */
using System.Text;
using UnityEngine;

public class MapCheats : MonoBehaviour
{
    [HideInInspector] public StringBuilder currentlyTyped;
    public string cheatCode = "cheatcheat";

    void Awake()
    {
        currentlyTyped = new StringBuilder(cheatCode.Length);
    }

    void Update()
    {
        string inputString = Input.inputString;
        for (int i = 0; i < inputString.Length; i++)
        {
            // Sliding window: the oldest character is dropped and the new one appended, keeping
            // the most recent characters.
            currentlyTyped.Remove(0, 1);
            currentlyTyped.Append(inputString[i]);
        }
        // Pads with null characters or trims to the code length every frame, so the window is full
        // for the next frame's removals.
        currentlyTyped.Length = cheatCode.Length;
        if (currentlyTyped.ToString() == cheatCode)
        {
            // Emptied so the code must be typed again in full before it can trigger again.
            currentlyTyped.Length = 0;
            LevelLoader.LoadLevel(LevelLoader.LevelName.Map);
            foreach (var level in LevelManager.levels)
            {
                GameSave.MarkLevelAsWon(level.levelName, GameSave.LevelState.LevelWon);
            }
        }
    }
}
