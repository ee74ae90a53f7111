/*
 * Exposes a unit's health as a single normalised float.
 */
using UnityEngine;
public interface HealthUnit
{
    float NormalisedHealth();
}
