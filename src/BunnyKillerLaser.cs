/*
 * Kills each Rabbit-tagged object entering the trigger that has a Health, first playing one of a
 * pool of one-shot particles at its x. Start lines every particle up with the sprite's top edge,
 * and hits use the pool round-robin.
 */
using UnityEngine;
using Game.AI;

public class BunnyKillerLaser : MonoBehaviour {

	public OneTimeAnimation [] particals;
	private int particleIndex = 0;
	// Use this for initialization
	void Start () {
		float spriteTop = GetComponent <SpriteRenderer> ().bounds.max.y;
		for (int i = 0; i < particals.Length; i ++)
		{
			particals[i].transform.localScale = Vector3.one;
			particals[i].transform.SetY (spriteTop);
		}
	}

	private void OnTriggerEnter2D (Collider2D coll)
	{
		if (coll.gameObject.tag == "Rabbit")
		{
			Health health = coll.GetComponent <Health> ();
			if (health)
			{
				if (particals.Length != 0)
				{
					particals [particleIndex].transform.SetX (health.transform.position.x);
					particals [particleIndex].Play ();
					particleIndex ++;
					// Wraps the pool index: with 3 particles, successive hits use 0, 1, 2, 0.
					if (particleIndex >= particals.Length)
					{
						particleIndex = 0;
					}
				}
				health.QuiteKill ();
			}
		}
		
	}


}
