using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Invokes afterTime once, time seconds after it starts (scaled game time unless unscaledTime),
/// then removes itself.
/// </summary>
public class CallAfterTime : MonoBehaviour
{
    public float time;
    public bool unscaledTime;
    public UnityEvent afterTime = new UnityEvent();

    float timePassed;

    void Update()
    {
        timePassed += unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (timePassed >= time)
        {
            afterTime.Invoke();
            Destroy(this);
        }
    }
}
