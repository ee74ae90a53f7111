/*
 * Launches any rigidbody entering its trigger at a fixed velocity set by pushAngle and pushSpeed,
 * and draws that arc in the editor.
 */
using UnityEngine;
using Game.STATICS;

public class Spring : MonoBehaviour
{
    public float pushAngle;
    public float pushSpeed;

    public float angleRadians
    {
        get
        {
            return pushAngle * Mathf.Deg2Rad;
        }
    }

    void Update ()
    {

    }
    void OnDrawGizmosSelected()
    {
        Vector2 currentPos = transform.position;
        Vector2 currentVel = pushVector();
        Vector2 gravity = Physics2D.gravity;
        // Traces 160 fixed steps, updating velocity before position; pushAngle 90 with pushSpeed
        // 10 starts at (0, 10).
        for (int i = 0; i < 160; i++)
        {
            Gizmos.DrawLine(currentPos, currentPos + currentVel * Time.fixedDeltaTime);
            currentVel += gravity * Time.fixedDeltaTime;
            currentPos += currentVel * Time.fixedDeltaTime;
        }
    }
    Vector2 pushVector()
    {                           
        // The angle is in degrees, counterclockwise from the +x axis.
        float angleRad = angleRadians;
        Vector2 directionVector = new Vector2(Mathf.Cos(angleRad), Mathf.Sin(angleRad));
        return directionVector * pushSpeed;
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        Rigidbody2D body = coll.attachedRigidbody;
        if (body != null)
        {
            // Velocity is set directly regardless of mass, so every body leaves at the same
            // speed and follows the gizmo arc.
            body.velocity = pushVector();
        }
    }
}
