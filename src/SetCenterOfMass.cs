/*
 * Sets the Rigidbody2D centre of mass to localCenter on Start, dropping z, and draws a unit wire
 * cube at its world position when selected.
 */
using UnityEngine;

public partial class SetCenterOfMass : MonoBehaviour {
    public Vector3 localCenter;

    public Vector2 worldCenter {
        get {
            return transform.TransformPoint(localCenter);
        }
    }

    private void Start() {
        GetComponent<Rigidbody2D>().centerOfMass = localCenter;
    }

    public void OnDrawGizmosSelected() {
        Gizmos.color = Color.green;
        
        Gizmos.DrawWireCube(worldCenter, Vector3.one);
    }
}
