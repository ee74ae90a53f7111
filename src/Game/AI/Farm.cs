/*
 * Keeps a static list of live farms and, on Awake, gathers the WheatInstance under each child.
 * Start then either eats every wheat so the farm begins ungrown, or moves each wheat's birthTime
 * back by startTime. In the editor, ticking updateFarm rebuilds the row as width wheat prefabs
 * spaced distanceBetweenWheats apart. The centre and extent properties are worked out from the
 * first and last wheat positions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.AI
{
	[ExecuteInEditMode]
	public class Farm : MonoBehaviour
	{
		// Instances variable
		public static List<Farm>	instances;
		public static int			difficulityIndex;

		// Public variables
		public int					width;

		public float				distanceBetweenWheats;
		public List<WheatInstance>	wheats;

		public bool					startUngrown;
		[Range(0f, 5f)]
		public float				startTime;

		public bool					updateFarm;
		public bool					customWheatSetup;

		/*-----MAIN METHODS-----*/
		// Use this for initialization
		void Awake()
		{
			// Add to instances
			if (instances == null)
				instances = new List<Farm>();
			instances.Add(this);

			// Create list
			wheats = new List<WheatInstance>();
			// Only direct children are scanned, and each adds at most the first WheatInstance
			// found in its own hierarchy.
			foreach (Transform child in transform)
			{
				WheatInstance	childWheat = child.GetComponentInChildren<WheatInstance>();
				if (childWheat)
					wheats.Add(childWheat);
			}
		}

		void Start()
		{
			// Starting conditions
			if (startUngrown)
			{
				for (int i = 0; i < wheats.Count; ++i)
					wheats[i].Eat(5000);
			}
			else
			{
				// Moves birthTime back by startTime, which the Range attribute limits to 0 to 5.
				for (int i = 0; i < wheats.Count; ++i)
					wheats[i].birthTime -= startTime;
			}

			// Set parent's tag
			if (transform.parent != null)
				transform.parent.tag = "IL";
		}

		// Remove
		void OnDestroy()
		{
			if (instances != null)
				instances.Remove(this);
		}

		// Update is called once per frame
		void Update()
		{
			// Update method for editor
			if (!customWheatSetup && !Application.isPlaying && updateFarm)
			{
				// The flag is cleared first so each tick rebuilds only once.
				updateFarm = false;

				// Get wheat prefab
				GameObject	wheatPrefab = Resources.Load<GameObject>("Prefabs/Earth_side");

				// Clear children
				wheats.Clear();
				// Goes backwards because DestroyImmediate removes each child at once, which shifts
				// the indices after it.
				for (int i = transform.childCount - 1; i >= 0; --i)
					DestroyImmediate(transform.GetChild(i).gameObject);

				// Instantiate farm
				for (int i = 0; i < width; ++i)
				{
					// Wheat i goes i * distanceBetweenWheats to the right, so a spacing of 1.5
					// puts i = 2 at +3.
					GameObject	instantiatedWheat = Instantiate(wheatPrefab, transform.position + new Vector3(i * distanceBetweenWheats, 0), Quaternion.identity);
					instantiatedWheat.transform.SetParent(transform);
					wheats.Add(instantiatedWheat.GetComponentInChildren<WheatInstance>());
				}
			}
		}

		/*-----OTHER METHODS-----*/
		public void	KillFarm()
		{
			// Searches the parent's whole hierarchy, so wheats under sibling objects lose their
			// colliders too.
			WheatInstance[]	wheatsInstance = farmParent.GetComponentsInChildren<WheatInstance>();
			for (int i = 0; i < wheatsInstance.Length; ++i)
			{
				Destroy(wheatsInstance[i].coll);
				Destroy(wheatsInstance[i]);
			}

			FarmerHigher	higher = farmParent.GetComponentInChildren<FarmerHigher>();
			if (higher)
				Destroy(higher.gameObject);

			Destroy(this);
		}

		public WheatInstance	GrownWheat()
		{
			// Scans from the end, so the last Full wheat in list order is returned, or null if
			// none is Full.
			for (int i = wheats.Count - 1; i >= 0; --i)
			{
				if (wheats[i].state == WheatInstance.WheatState.Full)
					return (wheats[i]);
			}
			return (null);
		}

		/*-----GETERS AND SETTERS-----*/
		public float	farmExtents{get{return (centerXPosition - (transform.position.x - distanceBetweenWheats));}}
		/// <summary>
		/// Both farmParent and KillFarm need the farm to have a parent transform.
		/// </summary>
		public GameObject farmParent{get{return (transform.parent.gameObject);}}
		public float	centerXPosition
		{
			get
			{
				// The centre is the midpoint of the first and last wheat, so x 2 and x 10 give 6;
				// the list must not be empty.
				float		distanceBetweenEnds = wheats[wheats.Count - 1].transform.position.x - wheats[0].transform.position.x;
				return (wheats[0].transform.position.x + distanceBetweenEnds / 2);
			}
			// Keeps the offset from pivot to centre, so a centre of 6, a pivot of 2 and a value of
			// 20 put the pivot at 16.
			set
			{
				// get center position
				float		center = centerXPosition;
				Vector3		position = transform.position;

				// move farm
				position.x = value - (center - transform.position.x);
				transform.position = position;
			}
		}
	}
}
