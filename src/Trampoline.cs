/*
 * Bounces objects tagged Rabbit that touch its trigger, giving them at least minVel speed, and
 * starts a wave on an attached WaveControl.
 */
using UnityEngine;
using Game.STATICS;
public class Trampoline : MonoBehaviour
{
    [HideInInspector]
    public WaveControl waveControl;
    public const float minVel = 5f;

    private void Awake()
    {
        waveControl = GetComponent<WaveControl>();
    }

    public void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.CompareTag("Rabbit"))
        {
            var collPos = (Vector2)coll.transform.position;
            var vel = coll.attachedRigidbody.velocity;            
            var dot = Vector2.Dot(transform.up, vel);     
            // Only objects moving into the surface, or away slower than 2, are bounced. With up
            // (0,1), velocity (3,-1) is raised to speed 5 as (4.74,-1.58) and reflected to
            // (4.74,1.58).
            if(dot < 2)
            {
                if(dot > 0)
                {
                    vel = transform.up;
                }
                if (vel.magnitude < minVel)
                {
                    vel = vel.normalized * minVel;
                }

                vel = Vector2.Reflect(vel, transform.up);

                coll.attachedRigidbody.velocity = vel;

                if (waveControl)
                {
                    waveControl.CauseWave(collPos + (Vector2)transform.up * -2, 1);
                }
            }
        }
    }
}
