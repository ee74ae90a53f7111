/*
 * A placed portal lives lifeSpan seconds and plays a placement sound. Each active bunny tagged
 * Rabbit that leaves its trigger is recreated for the other player and quietly killed here, with a
 * particle burst at its x.
 */
using UnityEngine;



using Game;
using Game.AI;
using Game.Audio;



public class Portal : MonoBehaviour
{
	public OneTimeAnimation[] particals;



    int particleIndex;



    public float lifeSpan = 3;



	void Start ()
    {
        Destroy(gameObject, lifeSpan);



        OtherSFX.PlayPortalPlacement(transform.position.x);
    }



    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Rabbit")
        {
            Health health = coll.GetComponent<Health>();



            if (health && health.gameObject.activeSelf)
            {
                // Respawned one unit ahead along its velocity, keeping that velocity; extra units
                // also keep their visual type.
                if (health.bgExtraUnit)
                    NetworkingPlayer.SpawnExtraBunnyForOtherPlayer(health.rigidBod.position + health.rigidBod.velocity.normalized, health.rigidBod.velocity, health.bgExtraUnit.visualType);
                else
                    NetworkingPlayer.SpawnBunnyForOtherPlayer(health.rigidBod.position + health.rigidBod.velocity.normalized, health.rigidBod.velocity);



                particals[particleIndex].transform.SetX(health.transform.position.x);
                particals[particleIndex].Play();



                // Round-robin over the particle pool: with 3 entries the index runs 0, 1, 2, 0.
                particleIndex++;

                if (particleIndex >= particals.Length)
                    particleIndex = 0;

                health.QuiteKill();
            }
        }
    }
}
