/*
 * Checks each physics step whether the target is below height y, and when it is, fires onEnter
 * once, drops its listeners and removes this component.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventOnLowerThanY : MonoBehaviour
{
    public Transform targetTrans;
    public UnityEvent onEnter; //Note it is not private because we wanna be able to assign things
    public float y = 5;

    void Awake()
    {
        if (onEnter == null)
            onEnter = new UnityEvent();
    }

    void FixedUpdate()
    {
        // The comparison is strict, so a target exactly at y does not trigger. targetTrans must be
        // assigned.
        if (targetTrans.position.y < y)
        {
            Entered();
        }
    }

    public void Entered()
    {
        onEnter.Invoke();
        onEnter.RemoveAllListeners();
        Destroy(this);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        // Draws the threshold as a line from -5000 to 5000 on x.
        Gizmos.DrawLine(new Vector3(-5000, y), new Vector3(5000, y));
    }

}
