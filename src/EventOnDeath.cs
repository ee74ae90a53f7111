/*
 * Invokes eventToBeCalled when this object is destroyed, which in Unity includes its scene being
 * unloaded.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventOnDeath : MonoBehaviour
{
    public UnityEvent eventToBeCalled;
    

    public void Awake()
    {
        // Keeps the listeners set in the Inspector.
        if (eventToBeCalled == null)
            eventToBeCalled = new UnityEvent();
    }
    public void OnDestroy()
    {
        eventToBeCalled.Invoke();
    }
    

}
