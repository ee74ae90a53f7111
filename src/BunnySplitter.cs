/*
 * Splits rabbits entering the trigger into several copies. Entry queues the rabbit and stamps a
 * cooldown in bunnyBook. Update drains at most two queued rabbits per frame, and each split plays
 * a pooled particle and a sound, then spawns bunnynumber copies around the original. The copies
 * get the same cooldown, so they are not split at once. A static instances list feeds
 * NumberOfSplitters, and level end disables the collider so no further rabbits are taken.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Game.AI;

public class BunnySplitter : MonoBehaviour {
	public static List<BunnySplitter> instances;

	public 	int bunnynumber = 5;
	public float spawnRadius = 0.5f;
	/// <summary>
	/// Maps a rabbit to the fixedTime before which it is not queued again; trigger exit removes its
	/// entry.
	/// </summary>
	private Dictionary <Health, float> bunnyBook;
	public const int numberOfParticlesPerSplitter = 9;
	private int nextParticleIndex = 0;
	[HideInInspector]
	public OneTimeAnimation[] splitterParticles;
	[HideInInspector]
	public List <Health> bunniesToSplit;
	private const int maxSplitsPerFrame = 2;
	private const float minTimeBetweenSplits = 3f;
	// Use this for initialization
	private void Start () {
		bunnyBook = new Dictionary<Health, float> ();
		PlayerScript.AddOnLevelEnd (OnLevelEnd);
		if (instances == null)
		{
			instances = new List <BunnySplitter>();
		}
		instances.Add (this);

		splitterParticles = new OneTimeAnimation[numberOfParticlesPerSplitter];
		for (int i = 0; i < splitterParticles.Length; i ++)
		{
			splitterParticles [i] = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSplitterParticles ().GetComponent <OneTimeAnimation>();
		}

	}
	// Update is called once per frame
	private void Update () 
	{
		if (bunniesToSplit.Count != 0)
		{
			// Caps work per frame: 5 queued rabbits are handled as 2, 2, then 1 over three frames.
			int numOfRendersToDo = Mathf.Min (maxSplitsPerFrame, bunniesToSplit.Count);
			for (int i = 0; i < numOfRendersToDo; i ++)
			{
				// Takes from the front so rabbits split in entry order; a rabbit destroyed while
				// queued compares equal to null and is skipped.
				Health head = bunniesToSplit[0];
				bunniesToSplit.RemoveAt (0);
				if (head != null)
				{
					SplitBunny(head);
				}
			}
		}
	}

	void SplitBunny (Health duplicatedBunny)
	{
		OneTimeAnimation newSplitter = splitterParticles[nextParticleIndex];
		newSplitter.transform.SetXY (duplicatedBunny.transform.position);
		newSplitter.Play ();
		// Aims the particle's up axis opposite the rabbit's velocity.
		newSplitter.transform.up = (Vector2) duplicatedBunny.rigidBod.velocity*-1f;
		nextParticleIndex ++;
		if (nextParticleIndex >= splitterParticles.Length)
		{
			nextParticleIndex = 0;
		}
		Game.Audio.BunnyAudio.PlayBunnySplit (duplicatedBunny.transform.position.x);
		for (int i = 0; i < bunnynumber; i ++)
		{
			Health newCopy = duplicatedBunny.MakeCopy ();
			// A null copy ends spawning for this split, so fewer than bunnynumber copies may
			// appear.
			if (newCopy == null)
			{
				break;
			}
			newCopy.transform.position += (Vector3) UnityEngine.Random.insideUnitCircle * spawnRadius;

			// Removing first keeps Add from throwing if the copy already has an entry.
			bunnyBook.Remove (newCopy);
			bunnyBook.Add (newCopy, Time.fixedTime + minTimeBetweenSplits);
		}
	}
	public static int NumberOfSplitters
	{
		get
		{
			if (instances == null)
			{
				return 0;
			}
			// Walks backwards so RemoveAt does not shift unvisited entries; destroyed splitters
			// are pruned before counting.
			for (int i = instances.Count - 1; i >= 0; i--)
			{
				if (instances[i] == null)
				{
					instances.RemoveAt (i);
				}
			}
			return instances.Count;
		}
	}

	private void OnDestroy ()
	{
		if (instances!=null)
		{
			instances.Remove (this);
		}
	}
	private void OnLevelEnd ()
	{
		GetComponent <Collider2D> ().enabled = false;
	}
	void OnTriggerEnter2D (Collider2D coll)
	{
		if (coll.gameObject.tag == "Rabbit")
		{
			Health bunny = coll.GetComponent <Health> ();
			// A rabbit still in cooldown is ignored; an expired entry is dropped so the Add below
			// finds no duplicate key.
			if (bunnyBook.TryGetValue (bunny, out float timeOfNextRead))
			{
				if (Time.fixedTime > timeOfNextRead)
				{
					bunnyBook.Remove (bunny);
				}
				else
				{
					return;
				}
			}
			bunniesToSplit.Add (bunny);
			float splitTime = Time.fixedTime + minTimeBetweenSplits;
			bunnyBook.Add (bunny, splitTime);
		}
	}
	void OnTriggerExit2D (Collider2D coll)
	{
		if (coll.gameObject.tag == "Rabbit")
		{
			Health bunny = coll.GetComponent <Health> ();
			// Leaving clears the cooldown, so a rabbit that exits and comes back is queued again.
			bunnyBook.Remove (bunny);
		}
	}
}
