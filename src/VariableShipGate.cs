/*
 * Manages a gated area between two box colliders holding up to maxUnits units. TryEnter admits a
 * unit by parenting it to the gate and giving it a block mask without the most transparent layer;
 * FixedUpdate releases any admitted unit whose box no longer overlaps the area and restores that
 * layer to its mask. OpenSide and CloseSides set the side colliders' layers, so an opened side
 * sits on the layer admitted units' masks leave out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game.AI;

public class VariableShipGate : MonoBehaviour
{
    private const int BuildingLayer = 26;
    private const int MostTransparentLayer = 31;

    public int maxUnits = 3;
    [HideInInspector] public List<UnitMovement> allowedUnits;

    public Bound1D enclosdArea
    {
        get
        {
            return new Bound1D(leftSide.GetBound1D().min, rightSide.GetBound1D().max);
        }
    }
    [HideInInspector] public Bound1D localExclusiveArea;
    
    public BoxCollider2D leftSide;
    public BoxCollider2D rightSide;
    
    // Start is called before the first frame update
    void Start()
    {
        allowedUnits = new List<UnitMovement>();
        localExclusiveArea = new Bound1D(leftSide.GetBound1D(), rightSide.GetBound1D());
        localExclusiveArea.width -= 0.1f;
        // Stored in the gate's local space so the area follows the gate; FixedUpdate converts it
        // back each step.
        localExclusiveArea = localExclusiveArea.FromWorldSpace(transform);
    }

    void FixedUpdate()
    {
        //Kick out units out of things are changed
        var worldArea = localExclusiveArea.FromLocalSpace(transform);
        // Walks backwards so RemoveAt doesn't skip the next unit.
        for (int i = allowedUnits.Count - 1; i >= 0; i--)
        {
            if (!worldArea.Intersects(allowedUnits[i].box.GetBound1D()))
            {
                allowedUnits[i].blockMask = LayerMasks.allObsticleMask | (1 << BuildingLayer) | (1 << MostTransparentLayer);
                // Released units go to the scene root, not to any earlier parent.
                allowedUnits[i].transform.SetParent(null);
                allowedUnits.RemoveAt(i);
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Bound1D enclosedTemp = new Bound1D(leftSide.GetBound1D(), rightSide.GetBound1D());
        enclosedTemp.width -= 0.1f;
        enclosedTemp.GizmosDraw(0);
    }

    /// <summary>
    /// Looks for a spot to put anyone into and then puts them in there
    /// </summary>
    /// <param name="unit"></param>
    /// <returns></returns>
    public bool TryEnter(UnitMovement unit)
    {
        // A unit already inside counts as entered, so repeat calls neither fail nor add a
        // duplicate.
        if (allowedUnits.Contains(unit))
        {
            //We are allready in this gate region
            return true;
        }
        
        // Example: maxUnits 3 with 3 units inside rejects a fourth.
        if (allowedUnits.Count >= maxUnits)
        {
            return false;
        }
        
        allowedUnits.Add(unit);
        unit.transform.SetParent(transform);
        unit.blockMask = LayerMasks.allObsticleMask | (1 << BuildingLayer);
        
        return true;
    }

    public void OpenSide(bool left)
    {
        if (left)
        {
            leftSide.gameObject.layer = MostTransparentLayer;
            rightSide.gameObject.layer = BuildingLayer;
        }
        else
        {
            leftSide.gameObject.layer = BuildingLayer;
            rightSide.gameObject.layer = MostTransparentLayer;
        }
    }

    public void CloseSides()
    {
        rightSide.gameObject.layer = BuildingLayer;
        leftSide.gameObject.layer = BuildingLayer;
    }
}
