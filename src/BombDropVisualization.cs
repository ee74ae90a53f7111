/*
 * Drops the bomb each physics step by integrating velocity under acceleration acl, then plays an
 * explosion at its x and destroys it below ground.
 */
using UnityEngine;



using Game;

using Game.Audio;



public class BombDropVisualization : MonoBehaviour
{
	public float vel;

	public float acl = -9.8f;



	void FixedUpdate ()
    {
		vel += acl * Time.deltaTime;



		transform.position += new Vector3 (0, vel * Time.deltaTime, 0);



		if (transform.position.y < GroundSpriteCreator.groundYPosition)
        {
            OtherSFX.PlayBombExplosion(transform.position.x);



            Destroy(gameObject);
        }
	}
}
