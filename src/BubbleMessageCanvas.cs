/*
 * Slides a single persistent message banner between a point 2000 units above its origin and the
 * origin itself, following an animation curve over a progress value from 0 to 1. SendBubbleMessage
 * or Show activates the banner and restarts the slide in from the top. Hide only reverses the
 * direction; LateUpdate then runs the progress back down and deactivates the banner once it
 * reaches the top again.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleMessageCanvas : MonoBehaviour {

    public static BubbleMessageCanvas instance;

    public AnimationCurve animCurve;

    Vector2 bottomPosition {
        get {
            return new Vector2(0, 0);
        }
    }
    Vector2 topPos {
        get {
            return new Vector2(0, 2000.0f);
        }
    }

    public const float extraHeightAboveScreen = 7;

    public float length = 0.7f; //In seconds

    /// <summary>
    /// Does nothing until an instance has run Awake; resetting normPos restarts the slide from the
    /// top even if the banner is already showing.
    /// </summary>
    public static void SendBubbleMessage(string message) {
        if (instance) {
            instance.comingIn = true;
            instance.gameObject.SetActive(true);
            instance.text.text = message;
            instance.normPos = 0;
        }
    }

    public Text text;

    float normPos;
    bool comingIn;

    //Unity
    void Awake() {
        // Survives scene loads and starts inactive, so the static instance stays valid but the
        // banner is hidden until a message arrives.
        DontDestroyOnLoad(gameObject);
        instance = this;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void LateUpdate() {
        // Progress moves 1/length per second in either direction, so with length 0.7 a full slide
        // in or out takes 0.7 s of scaled time.
        normPos += (comingIn ? Time.deltaTime : -Time.deltaTime) / length;
        normPos = Mathf.Clamp01(normPos);
        float val = animCurve.Evaluate(normPos);
        // Unclamped, so curve values below 0 or above 1 overshoot past the top or bottom point.
        Vector2 pos = Vector2.LerpUnclamped(topPos, bottomPosition, val);
        transform.SetLocalXY(pos);

        if (!comingIn && normPos <= 0.001f) {
            gameObject.SetActive(false);
        }
    }

    public void Hide() {
        comingIn = false;
    }

    public void Show() {
        comingIn = true;
        normPos = 0;
        gameObject.SetActive(true);
    }
}
