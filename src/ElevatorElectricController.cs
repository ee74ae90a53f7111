/*
 * Moves an ElevatorPlatform on the same GameObject from an electric state. On sends it to stopping
 * point 1, its starting height, and off sends it to stopping point 0, the ground or target
 * platform; reverse swaps the two.
 */
using UnityEngine;

public class ElevatorElectricController : ElectricReceiver 
{
    public override void Awake()
    {
        base.Awake();
        if(!elevatorEnableButtonWireVisual && listenerOutputs.Count == 1 && listenerOutputs[0].listenerOutput is ElectricButtonControl)
        {
            disableWireVisual = true;
        }
    }

    private ElevatorPlatform elevator;
    [Header("Reverses input (on becomes off, off becomes on)")]
    public bool reverse;

    [Header("Only for when used with 1 button")]
    public bool elevatorEnableButtonWireVisual;

    public override void UpdateState(bool newState)
    {
        base.UpdateState(newState);
        // Only the elevator sees the reversed value; base.UpdateState above already received the
        // raw state.
        if (reverse)
        {
            newState = !newState;
        }
        if (!elevator)
        {
            elevator = GetComponent<ElevatorPlatform>();
        }
        if (elevator)
        {
            if (newState)
            {
                elevator.SetStoppingPointByIndex(1);
            }
            else
            {
                elevator.SetStoppingPointByIndex(0);
            }
        }
    }
}
