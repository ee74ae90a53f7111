/*
 * Describes a region by a float extent and a world position.
 */
using UnityEngine;

public interface BunnyAvoidanceArea
{
    float Extents();
    Vector3 Position();
}
