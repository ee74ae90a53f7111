/*
 * Builds the wire visuals from one electric output to each of its receivers, hosted on an empty
 * GameObject created by GetWireVisualGroup. LateStart claims the shared lane counters, connects
 * one wire per receiver, then advances the counters so the next group gets different lanes.
 * OnLevelReset, registered for level end, zeroes both counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
	
public class WireVisualGroup : MonoBehaviour {
    /// <summary>
    /// Shared by all groups: the first group gets lanes 0 and 0, the second gets -1 underground and
    /// 1 overground.
    /// </summary>
    public static int underGroundWireNextLane = 0;
    public static int overGroundWireNextLane = 0;
    /// <summary>
    /// Stays -1 until LateStart assigns it.
    /// </summary>
    [HideInInspector]
    public int underGroundLane = -1;
    [HideInInspector]
    public int overGroundLane = -1;
    ElectricOutput electricOutput;

    public static WireVisualGroup GetWireVisualGroup(ElectricOutput electricOutput)
    {
        GameObject g = new GameObject(string.Empty);
        WireVisualGroup w = g.AddComponent<WireVisualGroup>();
        w.electricOutput = electricOutput;
        return w;
    }

    public static void OnLevelReset()
    {
        overGroundWireNextLane = 0;
        underGroundWireNextLane = 0;
    }

    void Awake()
    {
        PlayerScript.AddOnLevelEnd(OnLevelReset);
    }

    void Start()
    {
        StartCoroutine(LateStart());
    }

    IEnumerator LateStart()
    {
        // Receivers are read only after two end-of-frame waits.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        overGroundLane = overGroundWireNextLane;
        underGroundLane = underGroundWireNextLane;
        for (int i = 0; i < electricOutput.receivers.Count; i++)
        {
            // Skipped receivers get no wire, but the lanes still advance for this group.
            if (electricOutput.receivers[i].electricReciver.disableWireVisual)
            {
                continue;
            }
            ElectricCustomWiring custom = electricOutput.receivers[i].electricReciver.GetComponent<ElectricCustomWiring>();
            CustomWiringTarget[] ws = electricOutput.receivers[i].electricReciver.GetComponents<CustomWiringTarget>();
            // A CustomWiringTarget aimed at this output replaces the ElectricCustomWiring; if
            // several match, the last one wins.
            for (int wi = 0; wi < ws.Length; wi++)
            {
                if (ws[wi].targetOutput == electricOutput)
                {
                    custom = ws[wi];
                }
            }
            ElectricWireVisual wire = ElectricWireVisual.Connect(electricOutput.transform, electricOutput.receivers[i].electricReciver.transform, electricOutput.currentState, custom);
            electricOutput.receivers[i].electricWireVisual.Add(wire);
        }
        // The counters move once per group, not once per wire.
        underGroundWireNextLane--;
        overGroundWireNextLane++;
    }

    void SetState(bool state)
    {
        for (int i = 0; i < electricOutput.receivers.Count; i++)
        {
            foreach(ElectricWireVisual w in electricOutput.receivers[i].electricWireVisual)
            {
                w.SetState(state);
            }
        }
    }
}
