using UnityEngine;

/// <summary>
/// Moves the object from where it stood at the last ResetPosData by moveBy, following curve over
/// length seconds (curve value 0 = start, 1 = the full offset), then holds the end point.
/// </summary>
public class MoveCurveAnimation : MonoBehaviour
{
    public AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public Vector3 moveBy = Vector3.up;
    public float length = 1;
    public bool unscaledTime;

    [HideInInspector]
    public float startTime;
    [HideInInspector]
    public Vector3 startLocalPos;

    float clock { get { return unscaledTime ? Time.unscaledTime : Time.time; } }

    void Awake()
    {
        ResetPosData();
        ResetTime();
    }

    void Update()
    {
        float normTime = Mathf.Clamp01((clock - startTime) / length);
        transform.localPosition = startLocalPos + moveBy * curve.Evaluate(normTime);
    }

    /// <summary>
    /// The current local position becomes the start of the move.
    /// </summary>
    public void ResetPosData()
    {
        startLocalPos = transform.localPosition;
    }

    public void ResetTime()
    {
        startTime = clock;
    }
}
