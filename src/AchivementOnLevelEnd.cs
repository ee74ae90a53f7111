/*
 * Unlocks one Steam achievement when a level ends. Awake registers CheckAchivement as a level-end
 * callback, and the most recently woken instance decides whether a win is required.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AchivementOnLevelEnd : MonoBehaviour {

    public static AchivementOnLevelEnd instance;

    public SteamManager.AchivementType achivementType;

    public bool mustWin;

    /// <summary>
    /// Does nothing when no instance exists. With mustWin set, a lost level unlocks nothing.
    /// </summary>
    public static void CheckAchivement(){
        if (instance){
            if (instance.mustWin){
                if (PlayerScript.EndGameInformation.won){
                    SteamManager.AchivementUnlcoked(instance.achivementType);
                }
            }else{
                SteamManager.AchivementUnlcoked(instance.achivementType);
            }
        }
    }

    void Awake(){
        instance = this;
        PlayerScript.AddOnLevelEnd(CheckAchivement);
    }

    void Update () {
        
    }
}
