/*
 * Supplies a wire tree rooted at the output's position. The tree has one branch for each side of
 * the bridge pit that has a bridge, and each branch ends at the fixed height connectionY. Path
 * guidance stays on, so ElectricWireVisual routes each branch between the root and these ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElectricCustomWiringBridge : ElectricCustomWiring
{
    public const float connectionY = -4.922376f;
    [HideInInspector]
    public BridgeManager bridgeManager;

    // Use this for initialization
    void Awake()
    {
        bridgeManager = GetComponent<BridgeManager>();
    }

    public override WirePoint GetWirePoint(Transform electricOutput)
    {
        Vector2 outputPos = electricOutput.position;
        Bound1D bridgePits = bridgeManager.pit.pitBound;
        List<WirePoint> children = new List<WirePoint>();
        // The ends sit at the pit's edges. Example: center 10 and width 4 give x 8 and x 12.
        WirePoint endLeft = new WirePoint(new Vector2(bridgePits.center - bridgePits.width / 2, connectionY));
        WirePoint endRight = new WirePoint(new Vector2(bridgePits.center + bridgePits.width / 2, connectionY));
        if (bridgeManager.hasLeftBridge)
        {
            children.Add(endLeft);
        }
        if (bridgeManager.hasRightBridge)
        {
            children.Add(endRight);
        }


        // With neither bridge present, the root has no children and no wire pieces are drawn.
        WirePoint baseWirePoint = new WirePoint(outputPos, children.ToArray());

        return baseWirePoint;
    }

}
