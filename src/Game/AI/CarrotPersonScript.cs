/*
 * Keeps a static registry of live carrot-person components and moves each toward its flag every
 * physics step. numberOfCarrotPeople prunes destroyed entries before counting and returns 0 before
 * any instance has woken.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.AI
{
    [RequireComponent(typeof(UnitMovement))]
    public class CarrotPersonScript : MonoBehaviour
    {
        public static List<CarrotPersonScript> instances;
        [HideInInspector]
        public UnitMovement unitMovement;

        public static int numberOfCarrotPeople
        {
            get
            {
                if (instances == null)
                {
                    return 0;
                }

                // The loop runs backwards so RemoveAt does not skip entries. Unity's overloaded ==
                // reports destroyed objects as null.
                for (int i = instances.Count - 1; i >= 0; i--)
                {
                    if (instances[i] == null)
                    {
                        instances.RemoveAt(i);
                    }
                }
                return instances.Count;
            }
        }

        void Awake()
        {
            unitMovement = GetComponent<UnitMovement>();
            if (instances == null)
            {
                instances = new List<CarrotPersonScript>();
            }
            instances.Add(this);
        }

        void OnDestroy()
        {
            instances.Remove(this);
        }
        public void FixedUpdate()
        {
            unitMovement.MoveTowardsFlag();
        }
    }
}
