/*
 * Eases a Bridge toward a target normalised angle at a constant rate, writing the bridge's
 * transform each frame until the target is reached.
 */
using UnityEngine;

public class BridgeAnimateMovement : MonoBehaviour {

    public float closeTime = 2f;

    private Bridge bridge;

    /// <summary>
    /// Starts at 0, so the bridge heads toward closed until SetNormTarget is called.
    /// </summary>
    private float currentNormTarget;
    private float currentNorm;

    // Use this for initialization
    void Start() {
        bridge = GetComponent<Bridge>();
        currentNorm = bridge.currentNormRotation;
    }

    // Update is called once per frame
    void Update() {
        if (currentNorm != currentNormTarget) 
        {
            // A step of deltaTime/closeTime means a full 0-to-1 swing takes closeTime seconds, 2
            // by default.
            currentNorm = Mathf.MoveTowards(currentNorm, currentNormTarget, Time.deltaTime / closeTime);
            bridge.ForcedSetNormalizedAngle(currentNorm);
        }
    }

    public void SetNormTarget(float normTarget) {
        currentNormTarget = normTarget;
    }
}
