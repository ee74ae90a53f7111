/*
 * Sets a uniform local scale each frame from animationCurve, sampled at elapsed time times
 * speedMulti. The sample is then multiplied by scaleMulti plus scaleOffset: a curve value of 0.5
 * with multi 2 and offset 1 gives scale 2.
 */
using UnityEngine;

public class ScaleOverTime : MonoBehaviour
{

    public AnimationCurve animationCurve;

    public float speedMulti, scaleMulti, scaleOffset;

    [HideInInspector]
    public float timeOfStart;
    public bool unscaledTime;

    public float time { get { return unscaledTime ? Time.unscaledTime : Time.time; } }

    void Start()
    {
        timeOfStart = time;
    }

    // Update is called once per frame
    public void Update()
    {
        var scale = animationCurve.Evaluate((time - timeOfStart) * speedMulti);
        transform.localScale = Vector3.one * (scale * scaleMulti + scaleOffset);
    }

}
