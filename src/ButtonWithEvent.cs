/*
 * Extends Button with a serialized UnityEvent that is raised after the base release sound. Awake
 * creates an empty event if none was assigned, so OnRelease always has an event to invoke.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonWithEvent : Button
{
    public UnityEvent onButtonPressed;

    public override void Awake()
    {
        base.Awake();
        if (onButtonPressed == null)
            onButtonPressed = new UnityEvent();

    }

    public override void OnRelease()
    {
        base.OnRelease();
        onButtonPressed.Invoke();
    }
}
