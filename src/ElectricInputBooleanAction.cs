/*
 * Receiver that passes each state change to its base and then fires actionOn or actionOff. Setting
 * reverse swaps which of the two events fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ElectricInputBooleanAction : ElectricReceiver
{
    [Header("Reverses input (on becomes off, off becomes on)")]
    public bool reverse = false;

    [Header("Ignore these for the most part")]
    public UnityEvent actionOn;
    public UnityEvent actionOff;


    /// <summary>
    /// True when no outputs feed this receiver.
    /// </summary>
    public bool ignore { get { return listenerOutputs.Count == 0; } }

    public override void UpdateState(bool newState)
    {
        base.UpdateState(newState);

        // The inversion happens after the base call, so it changes only which event fires, not the
        // state the base received.
        if (reverse)
            newState = !newState;

        if (newState)
        {
            actionOn.Invoke();
        }
        else
        {
            actionOff.Invoke();
        }
    }
}
