/*
 * Fires onEnter once, in the first physics step where the target's x lies inside bound, then drops
 * its listeners and removes this component.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventOnBoundEnter : MonoBehaviour
{
    public Bound1D bound;
    public Transform targetTransform;
    public UnityEvent onEnter; //Note it is not private because we wanna be able to assign things
    public bool disableIfLose;

    void Awake()
    {
        if (onEnter == null)
            onEnter = new UnityEvent();
    }

    void FixedUpdate()
    {
        // Does nothing while there is no target, or when disableIfLose is set and the player is
        // not in game.
        if (!targetTransform || (disableIfLose && !PlayerScript.inGame))
            return; //While loading

        if (bound.Intersects(targetTransform.position.x))
        {
            Entered();
        }
    }

    public void Entered()
    {
        onEnter.Invoke();
        onEnter.RemoveAllListeners();
        // Destroys only this component, not its GameObject, so the event cannot fire twice.
        Destroy(this);
    }

    void OnDrawGizmosSelected()
    {
        bound.GizmosDraw(0f);
    }

}
