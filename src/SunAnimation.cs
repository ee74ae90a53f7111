/*
 * Moves BackgroundManager.sun from its start position along xCurve and yCurve, scaled by movement
 * over the given time.
 */
using UnityEngine;

public partial class SunAnimation : MonoBehaviour {
    public float time;
    public AnimationCurve xCurve;
    public AnimationCurve yCurve;
    float startTime;
    public Vector2 movement;
    Vector2 startPos;
    /// <summary>
    /// These are construction defaults; serialized inspector values replace them.
    /// </summary>
    public SunAnimation() {
        movement = new Vector2(0, 0);
        time = 10;
    }

    void Start() {
        startTime = Time.time;
        // Start reads BackgroundManager.sun without a check, so the sun must exist by then.
        startPos = new Vector2(BackgroundManager.sun.paralaxCenter, BackgroundManager.sun.transform.position.y);
    }

	// Update is called once per frame
	void Update () {
        // t is not clamped, so after the duration the curves' own wrap settings decide the result.
        float t = (Time.time - startTime) / time;
        if (BackgroundManager.sun) {
            Vector2 newPos = new Vector2(xCurve.Evaluate(t) * movement.x, yCurve.Evaluate(t) * movement.y);
            // With a paralaxMulti of 0.966 this multiplies x by about 29.4.
            newPos.x *= 1 / (1f - BackgroundManager.sun.paralaxMulti);
            newPos = newPos + startPos;
            BackgroundManager.sun.paralaxCenter = newPos.x;
            BackgroundManager.sun.transform.SetY(newPos.y);
        }
    }


}
