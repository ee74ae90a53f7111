/*
 * Moves a bunny under an inverse-square pull toward orbitingAround, updating vel and then position
 * each frame. It faces the camera with its own spin and gets a random kick on Space.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TrailerOrbitingBunnies : MonoBehaviour
{
    public Transform orbitingAround;
    public float aclAt1Dist = 20;
    public Vector3 vel;
    public float rotVel;
    float rot;
    public Vector3 delta => orbitingAround.transform.localPosition - transform.localPosition; 
    public Vector3 acl
    {
        get
        {
            var deltaHere = delta;
            float dist = deltaHere.magnitude;
            var dir = deltaHere.normalized;
            // Inverse square: at distance 2 with aclAt1Dist 20, the pull is 5.
            var forceScale = aclAt1Dist / (dist * dist);
            var force = dir * forceScale;
            return force;
        }
    }
	void Start () {
        rotVel = 0;
    }

    void Update()
    {
        vel += acl * Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.Space))
        {
            vel += Random.insideUnitSphere * 1.2f;
            // A random nudge of up to 1.2 units per second, then the whole velocity is scaled by
            // 1.8.
            vel *= 1.8f;
            rotVel = Random.Range(-40f, 40f);
        }

        transform.localPosition += vel * Time.deltaTime;
        rot += Time.deltaTime * rotVel;
        transform.LookAt(Camera.main.transform.position, Vector3.up);
        transform.rotation *= Quaternion.AngleAxis(rot, -transform.forward);
        transform.SetLocalZRot(transform.localEulerAngles.z + rotVel);
    }
}
