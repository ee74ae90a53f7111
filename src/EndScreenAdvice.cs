/*
 * Shows one advice line in a child Text when the end screen starts. GetDisplayString returns a
 * random entry from the first level-specific advice group that has entries and whose lose cause
 * matches the recorded end reason. If no group qualifies, it returns a random entry from
 * GenericAdvice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndScreenAdvice : MonoBehaviour
{
    Text text;

    public static string[] GenericAdvice = new string[]
        {
            "Use the preview wisely and create the perfect strategy. Don't be dumb.",
            "A stable economy is the first step to victory.",
            "Hotkeys will help you a lot. You can use Q and E in order to navigate between units." ,
            "There is a select box you can use to select multiple units. We stole this from other games.",
            "Double-click on a flag and you will choose all units of that type. We stole this from Blizzard :D",
            "The level description text can help you sometimes, but the majority of times you will be helpless.",
            "Upgrades are the key to happiness. It's not real love or friends. UPGRADES." ,
            "Stop being poor" ,
            "Two eggs, a bit of ginger, one jar of milk and two cups of waters, tastes horrible when mixed together.",
            "Carrots have low health, but they can go through a couple of bunnies before dying"
        }; 

    public string GetDisplayString()
    {
        List<PlayerScript.LevelStuff.Advice> advice = PlayerScript.instance.levelStuff.advice;
        if (advice.Count != 0)
        {
            for (int i = 0; i < advice.Count; i++)
            {
                // Empty groups are skipped, so Random.Range is never given an empty range, and a
                // later matching group can still be picked.
                if(advice[i].possibleAdvice.Count != 0 && advice[i].causeOfLose == PlayerScript.EndGameInformation.endReason)
                {
                    // The int overload of Random.Range excludes its maximum, so a list of 3 yields
                    // index 0, 1 or 2.
                    return advice[i].possibleAdvice[Random.Range(0, advice[i].possibleAdvice.Count)];
                }
            }       
        }
        return GenericAdvice[Random.Range(0, GenericAdvice.Length)];
    }
    private void Start()
    {
        text = GetComponentInChildren<Text>();
        text.text = GetDisplayString();
    }
}
