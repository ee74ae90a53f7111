/*
 * Slides the camera horizontally to a requested x over slideLength seconds, eased by animCurve.
 * SlideToPos sets the static start, target and progress that Update reads.
 */
using UnityEngine;

public class LoginScreenSlideManager : MonoBehaviour {

    public static float targetPos;
    public static float startPos;
    public static float timeAlong;
    public AnimationCurve animCurve;
    public float slideLength = 0.7f;

    public static void SlideToPos(float xPos) {
        startPos = CameraScript.instance.transform.position.x;
        targetPos = xPos;
        timeAlong = 0f;
    }
    /// <summary>
    /// Before any SlideToPos both ends are 0, so the camera x is held at 0.
    /// </summary>
    private void Update() {
        timeAlong += Time.deltaTime / this.slideLength;
        timeAlong = Mathf.Clamp01(timeAlong);
        float lerpParam = this.animCurve.Evaluate(timeAlong);

        float cameraTargetPos = Mathf.Lerp(startPos, targetPos, lerpParam);
        CameraScript.instance.transform.SetX(cameraTargetPos);
    }
}
