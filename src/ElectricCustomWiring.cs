/*
 * Base for components that give ElectricWireVisual their own wire layout as a tree of WirePoints.
 */
using UnityEngine;

public abstract class ElectricCustomWiring : MonoBehaviour
{
    public abstract WirePoint GetWirePoint(Transform electricOutput);

    /// <summary>
    /// True makes ElectricWireVisual route each branch through AddTravelPath. False makes it draw
    /// the first-child chain as given.
    /// </summary>
    public virtual bool RequirestPathGuidness()
    {
        return true;
    }
}
