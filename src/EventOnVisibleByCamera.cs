using UnityEngine.Events;
using UnityEngine;

public class EventOnVisibleByCamera : MonoBehaviour {

    public Bound1D bound;

    public UnityEvent onEnter;

    //use a relative bound, if false bound is in world coords
    public bool relative = false;
    //If true the camera has to encapsulate, else it just has to intersect 
    public bool encapsualte = false;

    private void Awake() {
        if (onEnter == null) {
            onEnter = new UnityEvent();
        }
    }

    private void FixedUpdate() {
        // Bound1D is copied here, so the relative offset never alters the serialized bound.
        Bound1D checkBound = bound;
        if (relative) {
            checkBound.center += transform.position.x;
        }

        if (encapsualte) {
            if (!CameraScript.cameraBound.Encapsulates(checkBound)) return;
        } else {
            if (!CameraScript.cameraBound.Intersects(checkBound)) return;
        }

        // Fires at most once: Entered removes listeners and destroys this component.
        Entered();

    }

    public void Entered() {
        onEnter.Invoke();
        // Clearing listeners keeps a second call to Entered from firing them again.
        onEnter.RemoveAllListeners();
        Destroy(this);
    }

    private void OnDrawGizmosSelected() {
        Bound1D bounds = bound;
        bounds.center += transform.position.x;
        bounds.GizmosDraw();
    }
}
