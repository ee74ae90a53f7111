/*
 * Animates a material float from 0.5 down to 0 over animLength seconds and then disables itself.
 * SetTimer re-enables it and restarts the timing with a new length.
 */
using UnityEngine;

public class HollowBoxManager : MonoBehaviour {

    Renderer rend;
    Material mat;
    private float startTime;
    private float animLength = 4;

    void Awake() {
        rend = GetComponent<Renderer>();
        // Reading rend.material gives this renderer its own material instance, so each box
        // animates independently.
        mat = rend.material;
    }

    private void OnEnable() {
        startTime = Time.time;
    }

    public void SetTimer(float animLength) {
        enabled = true;
        startTime = Time.time;
        this.animLength = animLength;
    }

    private void LateUpdate() {
        var t = Time.time - startTime;
        mat.SetFloat("_HollowAlong", GameMath.Map(t, 0, animLength, 0.5f, 0));
        if(t > animLength) {
            enabled = false;
        }
    }
}
