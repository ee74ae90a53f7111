/*
 * Invokes onEditor once in Awake, only when running inside the Unity editor.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventOnEditor : MonoBehaviour
{
    public UnityEvent onEditor; 
    private void Awake()
    {
        if (Application.isEditor)
        {
            onEditor.Invoke();
        }
    }
}
