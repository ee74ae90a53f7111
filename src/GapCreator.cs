/*
 * At Start, registers a gap as wide as this object's world x scale and centred on its x, with its
 * owning ground or else the default ground instance. The editor gizmo draws that gap 5000 units
 * deep.
 */
using UnityEngine;

public class GapCreator : MonoBehaviour
{
	GroundSpriteCreator thisGroundSpriteCreator;

	public Bound1D pitBound
	{
		get
		{
			return Bound1D.PosWidth(transform.position.x, transform.lossyScale.x);
		}
	}

	private void Start()
	{
		Bound1D bound = pitBound;
		thisGroundSpriteCreator = GroundSpriteCreator.GetBelongingGround(transform);
		if(!thisGroundSpriteCreator)
        {
			thisGroundSpriteCreator = GroundSpriteCreator.GetInstance();
		}
        thisGroundSpriteCreator.AddGap(bound);
	}

	private void OnDrawGizmos()
	{
		float cliffDepth = 5000;
		Gizmos.DrawWireCube(transform.position + Vector3.down * cliffDepth / 2, new Vector3(transform.lossyScale.x, cliffDepth));
	}
}
