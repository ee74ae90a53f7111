/*
 * Resizes a laser sprite and its box trigger from size on every Update, in the editor too. For
 * multiplayer it is copied only when no LineParentConnector is above it. The copy drops this
 * component and the child BunnySplitter, so it is visual only.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BunnySplitterManager : MultiplayerCopyable {

	public SpriteRenderer laser;
	public const float offsetToLaserStart = 0.8125f;
	public const float laserThickness = 0.2f;
	public const float preLaserColliderCutoff = 1f;
	[Range(2.234f, 100)]
	public float size = 5;

	#region MULTIPLAYER By adding
	public override GameObject GetVisualCopy ()
	{
		GameObject ret =Instantiate (gameObject);
		Destroy (ret.GetComponent <BunnySplitterManager> ());
		ret.transform.position = transform.position;
		ret.transform.rotation = transform.rotation;
		Destroy (ret.GetComponentInChildren <BunnySplitter> ());
		return ret;
	}

	public override bool ShouldBeCopied ()
	{
		return GetComponentInParent <LineParentConnector> () == false;
	}
	#endregion

	void Update ()
	{
		UpdateLaserSize ();
	}

	void UpdateLaserSize ()
	{
		if (!laser)
		{
			Debug.LogError ("TallaTia: Laser not assigned, can't resize laser x<", gameObject);
		}
		else
		{
			laser.size = new Vector2 (2.25f, size);

			BoxCollider2D laserColl = laser.GetComponent <BoxCollider2D> ();

			// With size 5 the trigger is 5 − 0.8125 − 1 = 3.1875 long, and its centre is at 0.8125
			// + 1.59375 = 2.40625. That puts it between 0.8125 and 4 along the laser.
			float triggerSize = size - offsetToLaserStart - preLaserColliderCutoff;

			laserColl.size = new Vector2(laserThickness, triggerSize);
			laserColl.offset = new Vector2 (0, offsetToLaserStart+triggerSize/2);
		}
	}

}
