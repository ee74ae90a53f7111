/*
 * Moves the map character between linked MapVillage nodes, either from arrow or WASD keys or along
 * a route to a clicked village held in botTarget. currentVillage is the node being walked to. Its
 * setter allows a switch only within 1 unit of that node, or a reversal to the previous node
 * mid-walk. Near a node, the node is pushed to LevelWindow. The last reached level name is saved
 * on destroy and restored in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapPerson : MonoBehaviour
{
	public static bool mapVisited;
    public static MapPerson instance;

	[HideInInspector]
	public MapVillage _previousVillage;
	public MapVillage _currentVillage;
	public float movementSpeed = 8f;
	[HideInInspector]
	public SpriteRenderer spriteRend;
	[HideInInspector]
	public MapVillage botTarget;

	public static void SetTargetVillage(MapVillage village)
	{
		if (instance && village.unlocked)
		{
			instance.botTarget = village;
			// A route is applied at once only if its first hop turns back to the previous village,
			// since the setter rejects any other change mid-walk; otherwise Update follows the
			// route on arrival.
			MapVillage nextDesiredtarget = instance.currentVillage.NextVillageToReach(instance.botTarget, new List<MapVillage>());

			if (nextDesiredtarget == instance._previousVillage)
			{
				instance.currentVillage = nextDesiredtarget;
			}
		}
	}

	public MapVillage currentVillage
	{
		get
		{
			return _currentVillage;
		}
		set
		{
			// Within 1 unit any new village is accepted and takes over the animation.
			if (distanceToTarget < 1)
			{
				currentVillage.animate = false;
				value.animate = true;
				_previousVillage = _currentVillage;
				_currentVillage = value;
				RememberVillage();
			}
			else
			{
				// Farther away, only turning back toward the previous village is accepted.
				if (value == _previousVillage)
				{
					currentVillage.animate = false;
					_previousVillage = _currentVillage;
					_currentVillage = value;
					RememberVillage();
				}
			}
		}
	}

	public float distanceToTarget
	{
		get
		{
			if (currentVillage)
			{
				return Vector2.Distance(transform.position, currentVillage.transform.position);
			}
			return 0f;
		}
	}

	/// <summary>
	/// When this matches the restored village's level at Start, the person sets off toward the next
	/// level's village. It is cleared after Start, so it works once.
	/// </summary>
	public static string moveAwayFromLevelAtStart;

	public string lastRememberedVillage;

	void Awake()
	{
		instance = this;
		spriteRend = GetComponent<SpriteRenderer>();
		mapVisited = true;
	}

	void Start()
	{
		string lastLevelPlayed = GameSave.GetLastPlayedLevel();
		if (lastLevelPlayed != string.Empty)
		{
			MapVillage beginningVillage = MapVillage.MapVillageOfLevel(lastLevelPlayed);
			if (beginningVillage != null)
			{
				currentVillage = beginningVillage;

                // Teleports both the person and the camera so that neither visibly travels from
                // its scene position.
                transform.SetXY(currentVillage.transform.position);
				MapFollowCamera.instance.pos = transform.position;
			}
		}
		if (currentVillage != null)
		{
			if (moveAwayFromLevelAtStart == currentVillage.levelName)
			{
				MapVillage nextVillage = MapVillage.MapVillageOfLevel(currentVillage.level.nextLevel);
				if (nextVillage != null)
				{
					currentVillage = nextVillage;
				}
			}
			moveAwayFromLevelAtStart = string.Empty;

			currentVillage.Select();
		}
	}

	void Update()
	{
		if (!currentVillage)
		{
			return;
		}

		if (TransitionsManager.transitioning)
		{
			return;
		}

		// Measured before moving, so the sprite flip below follows this frame's direction.
		Vector2 deltaToTarget = transform.position - currentVillage.transform.position;

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			CircleTransitionScript.LoadLevel(delegate
			{
				LevelLoader.LoadLevel(LevelLoader.LevelName.StartScreen);
			}, false);
		}

		// The else-if chain accepts at most one direction per frame, and locked neighbours are
		// skipped.
		if (currentVillage.up && (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)) && currentVillage.up.unlocked)
		{
			currentVillage = currentVillage.up;
			botTarget = null;
		}
		else if (currentVillage.down && (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)) && currentVillage.down.unlocked)
		{
			currentVillage = currentVillage.down;
			botTarget = null;
		}
		else if (currentVillage.right && (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)) && currentVillage.right.unlocked)
		{
			currentVillage = currentVillage.right;
			botTarget = null;
		}
		else if (currentVillage.left && (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)) && currentVillage.left.unlocked)
		{
			currentVillage = currentVillage.left;
			botTarget = null;
		}

		if (distanceToTarget < 1f)
		{
			// A route advances only within 0.2 of the node. Otherwise, including a route that is
			// still 0.2 to 1 away, the else branch selects the current village into LevelWindow
			// every frame.
			if (botTarget != null && distanceToTarget < 0.2f)
			{
				if (botTarget == currentVillage)
				{
					botTarget = null;
					RememberVillage();
				} else
				{
					// Takes the next hop; the setter accepts it because the distance is under 1.
					currentVillage = currentVillage.NextVillageToReach(botTarget, new List<MapVillage>());
				}
			} else
			{
				currentVillage.Select();
			}
		}

		Vector2 pos = Vector2.MoveTowards(transform.position, currentVillage.transform.position, movementSpeed * Time.deltaTime);
		transform.SetXY(pos);

        if (deltaToTarget.x != 0)
		{
			spriteRend.flipX = deltaToTarget.x > 0;
		}
	}

	void RememberVillage()
	{
		if (lastRememberedVillage != currentVillage.levelName)
		{
			lastRememberedVillage = currentVillage.levelName;
		}
	}

	void OnDestroy()
	{
		// Persists the last reached level, which Start reads back through GetLastPlayedLevel.
		if (lastRememberedVillage != string.Empty)
		{
			GameSave.MarkLastPlayedLevel(lastRememberedVillage);
		}
	}
}
