/*
 * Button that loads the scene named levelToLoad on release, skipping the base release handling,
 * and describes itself as "Play!".
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameStart : Button
{
    public string levelToLoad;

    public override void OnRelease()
    {
        Debug.Log("released");
        SceneManager.LoadScene(levelToLoad);
    }

    public override string Description()
    {
        return "Play!";
    }
}
