/*
 * Fires its event on Start; it can also detach from its parent while keeping its world position.
 */
using UnityEngine;

public class EventOnStart : MonoBehaviour {

    public UnityEngine.Events.UnityEvent onStart;

    void Start() {
        onStart.Invoke();
    }
    public void DetatchFromParent() {
        transform.SetParent(null, true);
    }
}
