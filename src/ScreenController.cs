/*
 * Broadcasts screen resolution changes. A persistent host object polls Screen.width and
 * Screen.height every frame and invokes onScreenDimensionChange when they differ from the last
 * pair seen. The event stays null until a host exists, so adding a listener creates the host
 * first.
 */
using UnityEngine;
using UnityEngine.Events;

public partial class ScreenController : MonoBehaviour {
    public static UnityEvent onScreenDimensionChange;
    Vector2 previousScreenDimensions;

    public static void Intialize()
    {
        if (onScreenDimensionChange == null)
        {
            GameObject obj = new GameObject(string.Empty);
            // AddComponent runs Awake at once, which creates the event, so listeners can be added
            // right after this returns.
            DontDestroyOnLoad(obj.AddComponent<ScreenController>().gameObject);
        }
    }
    public static void AddOnScreenDimensionChange(UnityAction onScreenChange)
    {
        if (onScreenDimensionChange == null)
            Intialize();
        onScreenDimensionChange.AddListener(onScreenChange);
    }
    public static void RemoveOnScreenDimensionChange(UnityAction onScreenChange)
    {
        if (onScreenDimensionChange != null)
            onScreenDimensionChange.RemoveListener(onScreenChange);
    }

    public void Awake()
    {
        onScreenDimensionChange = new UnityEvent();
        previousScreenDimensions = new Vector2(Screen.width, Screen.height);
    }

    public void Update()
    {
        Vector2 currentScreenDim = new Vector2(Screen.width, Screen.height);
        if (currentScreenDim != previousScreenDimensions)
        {
            onScreenDimensionChange.Invoke();
            previousScreenDimensions = currentScreenDim;
        }
    }
}
