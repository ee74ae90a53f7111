/*
 * Records the Rigidbody2D velocity every Update and reapplies it in OnEnable, so the body resumes
 * its last speed when re-enabled. The component removes itself if it has no body.
 */
using UnityEngine;

public partial class VelocityMaintainOnDisable : MonoBehaviour
{
    Rigidbody2D rigidBod;
    Vector2 lastVel;

    void Start()
    {
        rigidBod = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (!rigidBod)
        {
            Destroy(this);
            return;
        }

        lastVel = rigidBod.velocity;
    }

    void OnEnable()
    {
        if (rigidBod)
        {
            rigidBod.velocity = lastVel;
        }
    }
}
