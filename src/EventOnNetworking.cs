/*
 * Fires one of two Unity events on Start, depending on whether a multiplayer session is active.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventOnNetworking : MonoBehaviour
{
    public UnityEvent onSingleplayerStart;
    public UnityEvent onNetworkingStart;

    void Start()
    {
        if (MultiplayerManager.isActive)
        {
            onNetworkingStart.Invoke();
        }
        else
        {
            onSingleplayerStart.Invoke();
        }
    }
}
