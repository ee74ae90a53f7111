/*
 * Lets a unit be ordered to a point, selected, and mapped to its object.
 */
using UnityEngine;

public interface SelectableUnit
{
    void OrderTo(Vector3 point);
    void Selected(bool ifSelected);
    GameObject AssociatedObject();
}
