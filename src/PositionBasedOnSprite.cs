/*
 * Each frame, places this object at the local position paired with the sprite that the watched
 * renderer currently shows.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
public class PositionBasedOnSprite : MonoBehaviour
{
	public List<SpritePos> spritePositions;
	public SpriteRenderer basedOnRenderer;

	[Serializable]
	public class SpritePos
	{
		public Vector3 localPos;
		public Sprite basedOnSprite;
	}
	 void Update()
	{
		foreach (SpritePos pos in spritePositions)
		{
			// Only the first matching entry applies. If nothing matches, the last position stays.
			if (pos.basedOnSprite == basedOnRenderer.sprite)
			{
				transform.localPosition = pos.localPos;
				break;
			}
		}
	}
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		for (int i = 0; i < spritePositions.Count; i++)
		{
			// localPos is relative to the parent, so the gizmo converts it through the parent,
			// which must exist.
			Gizmos.DrawWireSphere(transform.parent.TransformPoint(spritePositions[i].localPos), 0.4f);
		}
	}
}
