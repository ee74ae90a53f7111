/*
 * Builds a fixed wire route from offsets set in the editor and shows that route as a yellow gizmo
 * when the object is selected. GetWirePoint ignores the output it is given and returns one chain
 * of WirePoints that starts at this object's position plus startingOffset. RequirestPathGuidness
 * returns false, so ElectricWireVisual draws the chain exactly as given instead of routing it.
 */
using UnityEngine;

public partial class CustomWiringTarget : ElectricCustomWiring
{
    [Header("Starts traveling horizontally")]
    public bool startHorizontally = false;
    [Header("alternating-Up-Side-Up-Side-etc...")]

    public float[] wireOffsets;
    public Vector2 startingOffset;
    [Header("The target output for this viusal")]
    public ElectricOutput targetOutput;

    void Awake()
    {

    }

    public override WirePoint GetWirePoint(Transform electricOutput)
    {
        // The root has one empty slot, which the loop fills with the first offset point.
        WirePoint basePoint = new WirePoint((Vector2)transform.position + startingOffset, new WirePoint[1]);

        bool dir = startHorizontally;

        WirePoint prevPoint = basePoint;
        for (int i = 0; i < wireOffsets.Length; i++)
        {
            // Each offset moves along one axis, and the axis alternates between x and y. The last
            // point gets no slot. Example: with startHorizontally false and offsets {2, 3}, the
            // points are (0,2) and then (3,2), relative to the start.
            WirePoint nextPoint = new WirePoint(prevPoint.pos + wireOffsets[i] * (dir ? Vector2.right : Vector2.up), new WirePoint[(i == wireOffsets.Length - 1) ? 0 : 1]);
            prevPoint.nextPoints[0] = nextPoint;
            dir = !dir;
            prevPoint = nextPoint;
        }

        return basePoint;
    }

    public override bool RequirestPathGuidness()
    {
        return false;
    }

    public void OnDrawGizmosSelected()
    {
        WirePoint wirePoint = GetWirePoint(null);
        Gizmos.color = Color.yellow;
        // Follows the first link of each point for at most 99 segments.
        for (int i = 1; i < 100; i++)
        {
            if (wirePoint.nextPoints.Length != 0)
            {
                WirePoint oldPoint = wirePoint.nextPoints[0];
                Gizmos.DrawLine(wirePoint.pos, oldPoint.pos);
                wirePoint = oldPoint;
            }
            else
            {
                break;
            }
        }
    }

}
