/*
 * Places two totem sprites and a laser beam stretched between their laser points, flipping each
 * totem to face the other. This runs in Awake and on every editor gizmo draw. A static instances
 * list tracks live managers. For multiplayer it is always copied, and KillTotem strips the copy of
 * the laser, its particles, the looped animation and a collider, leaving visuals only.
 */
using System.Collections.Generic;
using UnityEngine;
public partial class TotemManager : MultiplayerCopyable {

	public static List<TotemManager> instances;
	public SpriteRenderer totem1;
	public SpriteRenderer totem2;
	public SpriteRenderer laserBeam;
	public Vector3 laserPointOffset;

	#region MANAGEMENT
	private void Awake()
	{
		if (instances == null)
		{
			instances = new List <TotemManager> ();
		}
		instances.Add (this);

		UpdateTotem (false);

	}
	public override void OnDestroy()
	{
		base.OnDestroy ();
		if (instances!=null)
		{
			instances.Remove (this);
		}
	}
	#endregion
	#region OTHER
	public void KillTotem()
	{

		BunnyKillerLaser laser = GetComponentInChildren <BunnyKillerLaser> ();
		// Particle objects are destroyed through the laser's array before the laser component
		// itself goes.
		for (int i = 0; i < laser.particals.Length; i ++)
		{
			Destroy (laser.particals[i].gameObject);
		}
		Destroy (laser);
		Destroy (GetComponentInChildren <LoopedAnimation> ());
		Destroy (GetComponentInChildren <Collider2D> ());

	}
	// uselful for developing
	public void UpdateTotem (bool gizmos)
	{
		// The totem with the greater x gets the flip flag; the other gets the opposite.
		bool totem1LeftOfTotem2 = totem1.transform.position.x > totem2.transform.position.x;
		totem1.transform.SetXFlip (totem1LeftOfTotem2);
		totem2.transform.SetXFlip (!totem1LeftOfTotem2);

		// The same offset in each totem's local space gives both beam ends in world space.
		Vector2 totemLaserPos = totem1.transform.TransformPoint (laserPointOffset);

		Vector2 totem2Laser = totem2.transform.TransformPoint (laserPointOffset);

		if (gizmos)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere (totemLaserPos, 0.5f);
			Gizmos.DrawWireSphere (totem2Laser, 0.5f);
		}
		Vector2 transformed1 = transform.InverseTransformPoint (totemLaserPos);
		Vector2 transformed2 = transform.InverseTransformPoint (totem2Laser);
		// Beam spans the two points' x in this object's local space; its height follows totem1's
		// laser point.
		laserBeam.SetLocalBound1D (new Bound1D (transformed1.x, transformed2.x));


		laserBeam.transform.SetY (totemLaserPos.y);
	}

	private void OnDrawGizmos ()
	{
		if (!totem1 || !totem2)
		{
			return;
		}
		UpdateTotem (true);

	}
	#endregion

	#region MULTIPLAYER By ADDING
    public override bool ShouldBeCopied()
    {
        return true;
    }
	public override GameObject GetVisualCopy ()
	{
		// Copying
		GameObject obj = Instantiate (gameObject);
		TotemManager ret = obj.GetComponent <TotemManager> ();

		// Setting Pos:	
		ret.transform.position = transform.position;
		// Cutting off head of totem
		ret.KillTotem ();
		return obj;
	}
	#endregion
}
