/*
 * Represents a 2D segment between left and right, with helpers to sample a point on it, measure
 * it, walk along it and trim it in x.
 */
using UnityEngine;

public partial struct Line
{
	public Vector2 left, right;

	public Line(Vector2 left, Vector2 right)
	{
		this.left = left;
		this.right = right;
	}

	public Vector2 randomPoint
	{
		get { return Vector2.Lerp(left, right, Random.value); }
	}

	public float length
	{
		get { return Vector2.Distance(left, right); }
	}
	
	public void ClampBetweenX(Bound1D bound)
	{
		Vector2 fromLeftToRight = right - left;

		if (fromLeftToRight.x == 0)	return;

		float gradient = fromLeftToRight.y / fromLeftToRight.x;

		// A segment lying wholly outside the bound collapses onto one endpoint.
		if (right.x < bound.min)
		{
			right = left;	return;
		}

		if (left.x > bound.max)
		{
			left = right;	return;
		}


		// Slides the end along the line to the bound; for example left (0,0), right (4,2) and min
		// 1 give left (1,0.5).
		if (left.x < bound.min)
		{
			float deltaToMove = bound.min - left.x;
			left.y += gradient * deltaToMove;
			left.x = bound.min;
		}

		if (right.x > bound.max)
		{
			float deltaToMove = bound.max - right.x;
			right.y += gradient * deltaToMove;
			right.x = bound.max;
		}
	}

	public Vector2 PointAlong(float along)
	{
		// The argument is a distance from left, not a fraction, and the result stops at right.
		return Vector2.MoveTowards(left, right, along);
	}
}
