/*
 * Runs in edit mode and sends backgroundBound to BackgroundManager on Awake, on each Update and on
 * each gizmo draw. In play mode the component removes itself on its first Update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OverideBackgroundSize : MonoBehaviour {
    public Bound1D backgroundBound;


    void Awake() {
        BackgroundManager.OverideBackground(backgroundBound);
    }

    void Update() {
        if (Application.isPlaying) {
            // Destroy takes effect at the end of the frame, so the call below still runs this one
            // time.
            Destroy(this);
        }
        BackgroundManager.OverideBackground(backgroundBound);
    }


    void OnDrawGizmos() {
        BackgroundManager.OverideBackground(backgroundBound);
    }

	void OnDrawGizmosSelected() {
        //display bounds
        Gizmos.color = Color.red;
        Vector3 pos = transform.position;
        // The spheres mark the bound's min and max x at the object's own y and z.
        pos.x = backgroundBound.min;
        Gizmos.DrawWireSphere(pos, 0.5f);
        pos.x = backgroundBound.max;
        Gizmos.DrawWireSphere(pos, 0.5f);
    }
}
