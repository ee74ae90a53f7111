/*
 * Each frame pins the object's x just outside the target camera's left or right edge, with offset
 * pushing it further outward.
 */
using UnityEngine;

public class SetXToSide : MonoBehaviour
{
    public Camera targetCamera;
    public bool right;
    public float offset;

    void Update()
    {
        Rect camRect = targetCamera.WorldRect();
        if (right)
        {
            transform.SetX(camRect.xMax + offset);
        }
        else
        {
            transform.SetX(camRect.xMin - offset);
        }
    }
}
