/*
 * When enabled with no current EventSystem, instantiates the Resources EventSystem prefab and
 * keeps it across scene loads.
 */
using UnityEngine;

public class EventSystemManager : MonoBehaviour {
    public static void AddEventSystem()
    {
        DontDestroyOnLoad(Instantiate(Resources.Load<GameObject>("Prefabs/GUI/EventSystem")));
    }
    void OnEnable()
    {
		if (UnityEngine.EventSystems.EventSystem.current == null)
			AddEventSystem ();
    }
}
