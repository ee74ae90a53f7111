/*
 * Keeps static registries of bunny attractors and jump inducers and sums their effects at a given
 * x. The first registration lazily creates one persistent manager, whose Awake builds the lists;
 * any later manager destroys itself. The template base classes register on enable and unregister
 * on disable. The summing methods drop entries whose objects were destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.AI
{
	public class BunnyAttractionManager : MonoBehaviour
	{
		public const float minJumpMod = -1.4f;
		public const float unclampedJumpMod = -2.6f;
		public static List<BunnyAttractorTemplate> attractors;
		public static List<BunnyJumpInducerTemplate> jumpInducers;
		public static BunnyAttractionManager instance;

		public static void Intialise()
		{
			if (instance == null)
			{
				// AddComponent runs Awake at once, which sets instance and creates the lists, so
				// callers can use them as soon as this returns.
				new GameObject(string.Empty).AddComponent<BunnyAttractionManager>();
			}
		}

		public static void AddAttractor(BunnyAttractorTemplate bunnyAttractor)
		{
			Intialise();
			if (!attractors.Contains(bunnyAttractor))
			{
				attractors.Add(bunnyAttractor);
			}
		}

		public static void AddJumpInducer(BunnyJumpInducerTemplate bunnyJumpInducer)
		{
			Intialise();
			// The Contains check keeps each inducer listed once, even though inducers register
			// from both Awake and OnEnable.
			if (!jumpInducers.Contains(bunnyJumpInducer))
			{
				jumpInducers.Add(bunnyJumpInducer);
			}
		}

		public static void RemoveAttractor(BunnyAttractorTemplate bunnyAttractor)
		{
			Intialise();
			attractors.Remove(bunnyAttractor);
		}

		public static void RemoveJumpInducer(BunnyJumpInducerTemplate bunnyJumpInducer)
		{
			Intialise();
			jumpInducers.Remove(bunnyJumpInducer);
		}

		public static float GetAttractionToRight(float xPos)
		{
			float attraction = 0.5f;
			// Iterating backwards lets RemoveAt drop destroyed entries without skipping any. These
			// methods do not call Intialise, so the lists must already exist.
			for (int i = attractors.Count - 1; i >= 0; i--)
			{
				if (attractors[i] == null)
				{
					attractors.RemoveAt(i);
				}
				else
				{
					attraction += attractors[i].AttractingModifier(xPos);
				}
			}
			// The neutral value is 0.5; one attractor giving 0.248 makes it 0.748.
			return attraction;
		}

		public static float GetJumpModifier(float xPos)
		{
			float jumpModifier = 0f;
			float floor = minJumpMod;
			for (int i = jumpInducers.Count - 1; i >= 0; i--)
			{
				if (jumpInducers[i] == null)
				{
					jumpInducers.RemoveAt(i);
				}
				else
				{
					if (!jumpInducers[i].clamped)
					{
						floor = unclampedJumpMod;
					}
					jumpModifier += jumpInducers[i].JumpModifier(xPos);
				}
			}
			// The floor is −1.4 unless any inducer is unclamped, in which case −2.6 applies to the
			// whole sum. For example, two clamped inducers at −1 each sum to −2 and return −1.4.
			// Only a lower bound is applied.
			if (jumpModifier < floor)
			{
				jumpModifier = floor;
			}
			return jumpModifier;
		}

		private void Awake()
		{
			if (instance != null)
			{
				Object.Destroy(base.gameObject);
				return;
			}
			instance = this;
			Object.DontDestroyOnLoad(base.gameObject);
			if (attractors == null)
			{
				attractors = new List<BunnyAttractorTemplate>();
			}
			if (jumpInducers == null)
			{
				jumpInducers = new List<BunnyJumpInducerTemplate>();
			}
		}
	}
	public abstract class BunnyAttractorTemplate : MonoBehaviour
	{
		public abstract float AttractingModifier(float xPos);

		public void Awake()
		{
		}

		public void OnDisable()
		{
			BunnyAttractionManager.RemoveAttractor(this);
		}

		public void OnEnable()
		{
			BunnyAttractionManager.AddAttractor(this);
		}
	}
	public abstract class BunnyJumpInducerTemplate : MonoBehaviour
	{
		[Header("Makes sure it doesn't go bannanas")]
		public bool clamped = true;

		public abstract float JumpModifier(float xPos);

		public void Awake()
		{
			BunnyAttractionManager.AddJumpInducer(this);
		}

		public void OnDisable()
		{
			BunnyAttractionManager.RemoveJumpInducer(this);
		}

		public void OnEnable()
		{
			BunnyAttractionManager.AddJumpInducer(this);
		}
	}
}
