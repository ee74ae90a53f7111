/*
 * Pins this object to ground height after each frame's updates.
 */
using UnityEngine;

public class FixToGround : MonoBehaviour
{
    void LateUpdate()
    {
        transform.SetY(GroundSpriteCreator.groundYPosition);
    }
}
