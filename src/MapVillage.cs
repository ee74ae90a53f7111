/*
 * A clickable map node, derived from BasicButton, linked to up to four neighbours. Each awake
 * instance registers in the static instances list so it can be looked up by level name. Awake
 * reads the level's unlock and won state, shows unlockRoads when unlocked, and parents ten bunny
 * swarmers under unwon villages. NextVillageToReach runs a depth-first search over the links to
 * give MapPerson its first hop, and releasing a node makes it MapPerson's target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapVillage : BasicButton
{
	public static List<MapVillage> instances;
	public MapVillage up;
	public MapVillage down;
	public MapVillage right;
	public MapVillage left;

	public LevelManager.Level level;
	[HideInInspector]
	public bool _animating;

	[HideInInspector]
	public bool unlocked;
	[HideInInspector]
	public bool won;
	public string levelName = "BaseLevel";
	public GameObject unlockRoads;

	public static MapVillage MapVillageOfLevel(string levelName)
	{
		if (instances == null)
		{
			return null;
		}

		for (var i = 0; i < instances.Count; i++)
		{
			// Skips entries whose objects have been destroyed.
			if (instances[i])
			{
				if (instances[i].levelName == levelName)
				{
					return instances[i];
				}
			}
		}
		return null;
	}

	public List<MapVillage> visitableVillages
	{
		get
		{
			// The order up, down, left, right decides which branch the search tries first.
			List<MapVillage> output = new List<MapVillage>();
			if (up)
			{
				output.Add(up);
			}
			if (down)
			{
				output.Add(down);
			}
			if (left)
			{
				output.Add(left);
			}
			if (right)
			{
				output.Add(right);
			}
			return output;
		}
	}

	/// <summary>
	/// Returns the neighbour that starts a route to targetVillage, this node itself when it is the
	/// target, or null when the target is unreachable. On a chain A-B-C: C returns itself, B gets a
	/// non-null result from C and returns C, and A returns B.
	/// </summary>
	public MapVillage NextVillageToReach(MapVillage targetVillage, List<MapVillage> alreadyVisited)
	{
		if (targetVillage == this)
		{
			return this;
		}
		alreadyVisited.Add(this);
		List<MapVillage> possibleVillages = visitableVillages;

		// alreadyVisited is shared across branches, so each node is entered once and the route
		// found is the first in search order, not always the shortest.
		possibleVillages = possibleVillages.Except(alreadyVisited).ToList();

		for (int i = 0; i < possibleVillages.Count; i++)
		{
			MapVillage other = possibleVillages[i].NextVillageToReach(targetVillage, alreadyVisited);
			if (other != null)
			{
				return possibleVillages[i];
			}
		}

		return null;
	}

	public override void OnRelease()
	{
		base.OnRelease();
		MapPerson.SetTargetVillage(this);
	}

	public bool animate
	{
		set
		{
			// loopedAnimations is filled in Awake, so this needs Awake to have run.
			foreach(LoopedAnimation anim in loopedAnimations)
            {
				anim.enabled = value;
            }
			_animating = value;
		}
	}

	public override void Awake()
	{
		base.Awake();
		
		if (instances == null)
		{
			instances = new List<MapVillage>();
		}
		instances.Add(this);

		level = LevelManager.GetLevel(levelName);
		loopedAnimations = GetComponentsInChildren<LoopedAnimation>();
		unlocked = level.Unlocked();

		if (unlockRoads)
		{
			unlockRoads.SetActive(unlocked);
		}

		won = level.alreadyWon;

		if (!won)
		{
			for (int i = 0; i < 10; i++)
			{
				var bunny = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBunnyMapSwarmer();
				bunny.transform.SetParent(transform);
			}
		}
	}
	LoopedAnimation[] loopedAnimations;

	void Start()
	{
		animate = false;
	}

	void OnDestroy()
	{
		instances.Remove(this);
	}

	void OnDrawGizmos()
	{
		// Each direction is offset 0.2 sideways, so a two-way link such as up and down draws as
		// two parallel lines.
		if (up)
		{
			Gizmos.DrawLine(transform.position + new Vector3(-0.2f, 0), up.transform.position + new Vector3(-0.2f, 0));
		}
		if (down)
		{
			Gizmos.DrawLine(transform.position + new Vector3(0.2f, 0), down.transform.position + new Vector3(0.2f, 0));
		}
		if (right)
		{
			Gizmos.DrawLine(transform.position + new Vector3(0, -0.2f), right.transform.position + new Vector3(0, -0.2f));
		}
		if (left)
		{
			Gizmos.DrawLine(transform.position + new Vector3(0, 0.2f), left.transform.position + new Vector3(0, 0.2f));
		}
	}

	public void Select()
	{
		LevelWindow.SetLevel(level);
	}
}
