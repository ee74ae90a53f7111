/*
 * Pulses this object's scale along an animation curve. The pulse rate is set from a distance, and
 * nearer values beat faster.
 */
using UnityEngine;
public class NetworkingHeartBeat : MonoBehaviour
{
    public AnimationCurve animCurve;
    float speed;
    float time;
    public float distanceForFasterBeat = 20;
    public float minBeatSpeed = .1f;
    public float maxBeatSpeed = 10;

    void Start()
    {
        speed = minBeatSpeed;
    }

    void Update()
    {
        // Time keeps growing, so the curve's wrap mode decides whether the pulse repeats.
        time += Time.deltaTime * speed;
        float height = animCurve.Evaluate(time);
        transform.localScale = Vector3.one * height;
    }

    public void SetDistance(float dist)
    {
        // For example, dist 5 with distanceForFasterBeat 20 gives t = 0.75, near maxBeatSpeed.
        // Lerp clamps t, so distances beyond 20 stay at minBeatSpeed.
        speed = Mathf.Lerp(minBeatSpeed, maxBeatSpeed, 1 - dist/ distanceForFasterBeat);
    }
}
