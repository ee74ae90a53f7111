/*
 * Registers itself as a shield on each Rabbit-tagged collider that enters its trigger, keeping
 * those Health components in a list and unregistering them on trigger exit or when this object is
 * destroyed. Start sends the parent rabbit's own collider through the same enter path.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.AI;

public class BunnyShield : MonoBehaviour
{
	public List<Health> shieldedBunnies;
	[Range(0f, 1f)]
	[Header("0=NoDamage, 1=DefaultDamage")]
	public float shieldMulti = 0.3f;

	private void Start()
	{
		Health parentBunny = GetComponentInParent<Health>();
		// The parent is added only if its collider carries the Rabbit tag, like any other entrant.
		OnTriggerEnter2D(parentBunny.boxColl);
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.CompareTag("Rabbit"))
		{
			Health bunny = coll.GetComponent<Health>();
			bunny.AddShield(this);
			shieldedBunnies.Add(bunny);
		}
	}

	private void OnTriggerExit2D(Collider2D coll)
	{
		if (coll.CompareTag("Rabbit"))
		{
			Health bunny = coll.GetComponent<Health>();
			bunny.RemoveShield(this);
			shieldedBunnies.Remove(bunny);
		}
	}

	private void OnDestroy()
	{
		// Undoes each AddShield still recorded in the list.
		for (int i = 0; i < shieldedBunnies.Count; i++)
		{
			shieldedBunnies[i].RemoveShield(this);
		}
	}
}
