/*
 * Button that deletes all PlayerPrefs on release and returns to the start screen.
 */
using UnityEngine;

public class StartFreshButton : Button
{

    public override void OnRelease()
    {
        base.OnRelease();
        PlayerPrefs.DeleteAll();
        LevelLoader.LoadLevel(LevelLoader.LevelName.StartScreen);
    }
}
