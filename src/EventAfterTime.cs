using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// If the timing is off check that time.timeScale is no 0
/// </summary>
public class EventAfterTime : MonoBehaviour
{
    [SerializeField]
    public List<EventAfter> eventsToCall;

    [HideInInspector]
    public int index = 0;
    [HideInInspector]
    public float startTime;

    [HideInInspector]
    public EventAfter currentEvent;

    public bool CinematicTime;

    public bool disableOnLose = false;

    [HideInInspector]
    public float LastTimeCount = 0;

    [System.Serializable]
    public class EventAfter
    {
        public float timeToCall;
        public UnityEvent functionToCall;
        
       
    }

    void Start()
    {
        startTime = Time.time;
        if (CinematicTime)
        {
            // Cinematic mode waits in real time, so it ignores Time.timeScale; an empty list
            // throws here.
            StartCoroutine(Cinematic(eventsToCall[index].timeToCall - LastTimeCount));
        }
    }
    private void Update()
    {
        // With disableOnLose, no scaled-time event fires once the level is lost.
        if ((disableOnLose && !PlayerScript.inGame && !PlayerScript.EndGameInformation.won) || CinematicTime)
            return;

        
        if (index >= eventsToCall.Count)
        {
            return;
        }

        // Times count from Start; at most one event fires per frame, so events due together fire
        // on consecutive frames.
        if (Time.time - startTime > (eventsToCall[index].timeToCall))
        {
            eventsToCall[index++].functionToCall.Invoke();
            
        }

        
    }

    IEnumerator Cinematic(float TimeToWait)
    {
        yield return new WaitForSecondsRealtime(TimeToWait);
        // Each wait is the gap to the next event, so times must be ascending; otherwise the wait
        // goes negative and the event fires at once.
        LastTimeCount = eventsToCall[index].timeToCall;
        eventsToCall[index++].functionToCall.Invoke();
        
        if (index < eventsToCall.Count)
        {
            StartCoroutine(Cinematic(eventsToCall[index].timeToCall - LastTimeCount));
            
        }
       
        
    }
}
