/*
 * Button that, after base release handling, loads whichever level LevelWindow currently holds.
 * LoadLevel is also public for direct calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadWindowLevel : Button
{
    public override void OnRelease()
    {
        base.OnRelease();
        LoadLevel();
    }

    public void LoadLevel()
    {
        LevelWindow.LoadLevel();
    }
}
