/*
 * Applies a slow-motion curve after the end screen opens. It disables the camera script, waits
 * timePreSlowMo unscaled seconds, then each frame sets Time.timeScale from slowMoCurve and scales
 * fixedDeltaTime to match. Both values are restored on destroy.
 */
using UnityEngine;

public class EndScreenSlowMow : MonoBehaviour
{
    public AnimationCurve slowMoCurve; 
    [HideInInspector]
    float startTime;

    [HideInInspector]
    public float currentTimeScale;
    [HideInInspector]
    public float intialFixedDeltaTime;
    [HideInInspector]
    public bool started;
    private void Start()
    {
        startTime = Time.unscaledTime;
        CameraScript.instance.enabled = false;
    }
    private void Update()
    {
        if (!started)
        {
            if (startTime + BadgePerson.timePreSlowMo < Time.unscaledTime)
            {
                started = true;
                // startTime is pushed timePreVictory seconds ahead, so the curve is sampled at
                // negative times during that wait.
                startTime = Time.unscaledTime + BadgePerson.timePreVictory;
                intialFixedDeltaTime = Time.fixedDeltaTime;
                currentTimeScale = 1;
                started = true;
            }
            else
            {
                return;
            }
        }

        // If something else changed timeScale since the last frame, the component destroys itself
        // and OnDestroy resets time.
        if (Time.timeScale == currentTimeScale)
        {
            currentTimeScale = slowMoCurve.Evaluate(Time.unscaledTime - startTime);
            Time.timeScale = currentTimeScale;
            Time.fixedDeltaTime = Mathf.Max(0.02f * currentTimeScale, 0.001f);
        }
        else
        {
            Destroy(this);
        }

    }
    private void OnDestroy()
    {
        Time.fixedDeltaTime = 0.02f;
        Time.timeScale = 1;
    }


}
