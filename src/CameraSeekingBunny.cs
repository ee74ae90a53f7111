/*
 * Steers an orbiting bunny toward a point one unit in front of the main camera, damping its speed,
 * growing it and turning it to face the camera.
 */
using UnityEngine;

public class CameraSeekingBunny : MonoBehaviour {
    public const  float toCamAcl = 7.5f;
    public TrailerOrbitingBunnies orbitingBunny;

    // Use this for initialization
    void Awake () {
        orbitingBunny = GetComponent<TrailerOrbitingBunnies>();
    }

    // Update is called once per frame
    void LateUpdate () {
        // The target is converted into the parent's space because the bunny's position and vel are
        // local.
        Vector3 posInParent = transform.parent.InverseTransformPoint(Camera.main.transform.position + Camera.main.transform.forward);
        Vector3 deltaFromCamera = posInParent - transform.localPosition;
        orbitingBunny.vel *= 1 - Time.deltaTime * 0.5f;
        // Full pull within 10 units; at 20 units Clamp01 gives half.
        orbitingBunny.vel += deltaFromCamera.normalized * toCamAcl * Time.deltaTime * Mathf.Clamp01(10/deltaFromCamera.magnitude);
        transform.localScale *= 1 + Time.deltaTime * 0.5f;
        transform.LookAt(transform.position - Camera.main.transform.forward, Vector3.up);
    }
}
