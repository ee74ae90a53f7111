/*
 * Fires win or lose UnityEvents based on the recorded game result. Components with
 * onlyCheckAtStart fire once in Start. The others join a static list and fire when the level-end
 * callback runs OnEnd.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventsOnEnd : MonoBehaviour
{
    public static List<EventsOnEnd> instances;
    [SerializeField]
    public UnityEvent win;
    [SerializeField]
    public UnityEvent lose;
    [SerializeField]
    public bool onlyCheckAtStart = true;

    private static UnityAction mp; 

    public static void OnEnd()
    {
        if(instances != null)
        {
            // Iterating backwards lets destroyed entries be removed without skipping the next one.
            for (int i = instances.Count - 1; i >= 0; i--)
            {
                if(instances[i] == null)
                {
                    instances.RemoveAt(i);
                }
                else
                {
                    instances[i].Call();
                }
            }
        }
    }
    private void Start()
    {
        if(instances == null)
        {
            instances = new List<EventsOnEnd>();
        }
        if (!onlyCheckAtStart)
        {
            PlayerScript.AddOnLevelEnd(OnEnd);
            instances.Add(this);
        }
        else
        {
            Call();
        }
    }

    void Call()
    {
        if(PlayerScript.EndGameInformation.won)
        {
            win.Invoke();
        }
        else
        {
            lose.Invoke();
        }
        // This removes only runtime-added listeners; inspector-assigned ones remain.
        win.RemoveAllListeners();
        lose.RemoveAllListeners();

    }
}
