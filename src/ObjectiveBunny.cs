/*
 * Each instance adds itself to a shared static list in Awake and removes itself on destroy, so
 * other code can count or scan them.
 */
using Game.AI;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveBunny : MonoBehaviour
{
    public static List<ObjectiveBunny> instances;

    void Awake()
    {
        if (instances == null)
        {
            instances = new List<ObjectiveBunny>();
        }

        instances.Add(this);
    }

    void OnDestroy()
    {
        instances.Remove(this);
    }
}
