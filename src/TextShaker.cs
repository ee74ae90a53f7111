/*
 * Jitters the object around its starting local position, easing toward a random point within 2
 * units each frame.
 */
using System;
using UnityEngine;

public class TextShaker : MonoBehaviour
{
    public const float shakeRadius = 2;

    private Vector3 pivotLocalPos;

    void Start()
    {
        pivotLocalPos = this.transform.localPosition;
    }


	void Update ()
    {
        var target = pivotLocalPos + (Vector3)(UnityEngine.Random.insideUnitCircle * shakeRadius);
        // A factor of deltaTime times 25 covers about 40% of the gap per frame at 60 fps.
        transform.localPosition = Vector3.Lerp(transform.localPosition, target, Time.deltaTime * 25);
	}
}
