/*
 * Works as a global lock that lets one transition start and blocks others until its reserved time
 * has passed.
 */
using UnityEngine;

public static class TransitionsManager
{
	public static bool transitioning;
	public static float transitioningTill;


	public static bool AllowedToTransition()
	{
		return Time.unscaledTime > transitioningTill;
	}

	public static bool TransitionFor(float amountOfTimeNeeded)
	{
		if (AllowedToTransition())
		{
			float t = Time.unscaledTime + amountOfTimeNeeded;

			// Because the current time already exceeds transitioningTill, this is true for any
			// non-negative duration. For example, reserving 0.6 s at time 10 blocks other requests
			// until 10.6.
			bool returnbool = transitioningTill < t;
			if (returnbool)
			{
				transitioningTill = t;
			}
			return returnbool;
		}

		return false;
	}

}
