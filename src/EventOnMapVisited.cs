/*
 * Invokes onMapVisited at Start when the map was visited, or in the editor.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventOnMapVisited : MonoBehaviour
{
    public UnityEvent onMapVisited;
    void Start()
    {
        if (MapPerson.mapVisited || Application.isEditor)
        {
            onMapVisited.Invoke();
        }
    }
}
