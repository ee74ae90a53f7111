/*
 * Each frame asks GameVision to reveal x ± extents around this object.
 */
using UnityEngine;

public class VisionEye : MonoBehaviour
{
    public float extents = 10;
    private void Update()
    {
        GameVision.UpdateVision(this);
    }
}
