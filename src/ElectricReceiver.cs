/*
 * Defines the receiving side of the signal network. Each receiver lists the outputs it listens to
 * and registers with them on Awake. Whenever one input changes, it recomputes its own state as the
 * AND of all listened inputs. Subclasses react by overriding UpdateState, and ElectricPlugIn is
 * the link record holding the receiver and its wire visuals.
 */
using UnityEngine;

public class ElectricPlugIn
{
    public ElectricReceiver electricReciver;
    [HideInInspector]
    public System.Collections.Generic.List<ElectricWireVisual> electricWireVisual;
}
public abstract class ElectricReceiver : MonoBehaviour
{
    [System.Serializable]
    public class Listner
    {
        public ElectricOutput listenerOutput;
        [HideInInspector]
        public bool currentState;
        [HideInInspector]
        public ElectricPlugIn electricPlugin;
    }

    public bool disableWireVisual;

    [Header("IF LIST IS EMPTY IT DEFAULTS TO ON")]
    [Header("Electrical outputs that this will recieve signals from")]
    public System.Collections.Generic.List<Listner> listenerOutputs;

    /// <summary>
    /// Assigns plug point i to wire visual i of every listener, so the array needs at least as many
    /// entries as the longest wire-visual list.
    /// </summary>
    public void SetElectricPlugPoints(Transform[] electricPlugPoints)
    {
        for (int j = 0; j < listenerOutputs.Count; j++)
        {
            for (int i = 0; i < listenerOutputs[j].electricPlugin.electricWireVisual.Count; i++)
            {
                listenerOutputs[j].electricPlugin.electricWireVisual[i].output = electricPlugPoints[i];
            }
        }
    }

    public virtual void Awake()
    {
        // Runs backwards so that removing null entries keeps the indexes valid. Each remaining
        // entry stores the plug-in its output creates, and creating it also delivers the output's
        // current state.
        for (int i = listenerOutputs.Count - 1; i >= 0; i--)
        {
            if (listenerOutputs[i] == null) listenerOutputs.RemoveAt(i);
            else
            {
                listenerOutputs[i].electricPlugin = listenerOutputs[i].listenerOutput.AddReciever(this);
            }

        }
    }

    public virtual void Start()
    {
        
    }

    public virtual void UpdateInput(ElectricOutput output, bool state)
    {
        Listner listner = null;
        for (int i = 0; i < listenerOutputs.Count; i++)
        {
            if (listenerOutputs[i].listenerOutput == output)
            {
                listner = listenerOutputs[i];
                break;
            }
        }
        // A signal from an output that is not in the list is ignored.
        if (listner == null) return;

        listner.currentState = state;

        // All inputs must be on. With an empty list the loop never runs and the result stays true.
        // For example, two listeners at on and off give false.
        bool newState = true;
        for (int i = 0; i < listenerOutputs.Count; i++)
        {
            if (!listenerOutputs[i].currentState)
            {
                newState = false;
                break;
            }
        }

        UpdateState(newState);
    }

    public int IndexOfOutput(ElectricOutput output)
    {
        for (int i = 0; i < listenerOutputs.Count; i++)
        {
            if (listenerOutputs[i].listenerOutput == output)
            {
                return i;
            }
        }
        // Returns -1 when no listener uses the given output.
        return -1;
    }

    public virtual void UpdateState(bool newState)
    {

    }

    public virtual void OnDrawGizmos()
    {
        for (int i = 0; i < listenerOutputs.Count; i++)
        {
            if (listenerOutputs[i] == null) continue;
            if (listenerOutputs[i].listenerOutput)
            {
                Gizmos.color = Color.cyan;
                // Draws the line from 0.2 units below this receiver to each assigned output.
                Gizmos.DrawLine(transform.position + new Vector3(0f, -0.2f), listenerOutputs[i].listenerOutput.transform.position);
            }
        }
    }
}
