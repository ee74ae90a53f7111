/*
 * Drives a boolean signal to a list of receivers. Setting currentState pushes the value to each
 * registered ElectricReceiver and to the wire visuals attached to its plug-in. Receivers register
 * through AddReciever, which wraps them in an ElectricPlugIn and sends the current state at once.
 * Start forces one initial push, and LateStart repeats it three frames later.
 */
using System.Collections;
using UnityEngine;

public class ElectricOutput : MonoBehaviour
{
    [HideInInspector]
    public System.Collections.Generic.List<ElectricPlugIn> receivers;
    [HideInInspector]
    public bool _currentState = false;
    [HideInInspector]
    public bool intialised = false;

    [HideInInspector]
    public WireVisualGroup wireVisualGroup;

    public bool currentState
    {
        get
        {
            return _currentState;
        }
        set
        {
            // The first assignment always propagates because intialised is false until then; after
            // that, writing the same value again does nothing.
            if (_currentState == value && intialised) return;

            intialised = true;

            _currentState = value;
            UpdateReciverStates();
        }
    }

    private void UpdateReciverStates()
    {
        // Walks backwards so that RemoveAt on null plug-ins does not skip the next entry.
        for (int i = receivers.Count - 1; i >= 0; i--)
        {
            if (receivers[i] == null)
            {
                receivers.RemoveAt(i);
                continue;
            }
            ElectricReceiver recevier = receivers[i].electricReciver;
            recevier.UpdateInput(this, _currentState);

            foreach(ElectricWireVisual wireVisual in receivers[i].electricWireVisual)
            {
                wireVisual.SetState(currentState);
            }
        }
    }

    public virtual void Start()
    {
        if(receivers == null) receivers = new System.Collections.Generic.List<ElectricPlugIn>();

        wireVisualGroup = WireVisualGroup.GetWireVisualGroup(this);
        // This self-assignment triggers the setter, which on its first call pushes the stored
        // state to every receiver.
        currentState = currentState;

        StartCoroutine(LateStart());
    }

    public IEnumerator LateStart()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        UpdateReciverStates();
    }

    public virtual ElectricPlugIn AddReciever(ElectricReceiver receiver)
    {
        if (receivers == null) receivers = new System.Collections.Generic.List<ElectricPlugIn>();
        ElectricPlugIn plugIn = new ElectricPlugIn();
        plugIn.electricWireVisual = new System.Collections.Generic.List<ElectricWireVisual>();
        plugIn.electricReciver = receiver;
        receivers.Add(plugIn);
        // The new receiver gets the current state at once instead of waiting for the next change.
        receiver.UpdateInput(this, currentState);
        return plugIn;
    }
}
