using UnityEngine;
using UnityEngine.Events;

public class EventOnDeath : MonoBehaviour
{
    public UnityEvent eventToBeCalled;
    

    public void Awake()
    {
        // Replaces any listeners set in the Inspector; only listeners added in code after Awake
        // will run.
        eventToBeCalled = new UnityEvent();
    }
    public void OnDestroy()
    {
        // Also fires on scene unload or quit, not only on death.
        eventToBeCalled.Invoke();
    }
    

}
