/*
 * Teleports rabbits between two linked portal ends. An entering rabbit keeps its local x but is
 * placed at a fixed local height on otherEnd. Its velocity becomes otherEnd's up times its speed
 * relative to this end (at least 7, capped at 25), plus the exit end's own motion. Both ends share
 * one cooldown dictionary, so an arriving rabbit is not sent straight back. Destroying one end
 * greys the other end's water.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;           
using Game;
using Game.AI;

public partial class LocalPortal : MultiplayerCopyable
{
	public LocalPortal otherEnd;
	public const float minTimeBetweenPortaling = .3f;
	[HideInInspector]
	public Dictionary<Collider2D, float> lastPortaled;
	[HideInInspector]
	public WaveControl waveControl;
	[HideInInspector]
	public ParticleSystem ps;
	public const float maxVel = 25;
	Vector3 currentPos, previousPos;
	Vector2 portalVel;
	private void Awake ()
	{
		waveControl = GetComponent <WaveControl>();
		ps = GetComponentInChildren <ParticleSystem>(); 
		Destroy (GetComponent <Rigidbody2D>());

		
	}
	public override void Start()
	{
		base.Start();
		// The first end to Start creates the dictionary and gives it to otherEnd, whose check then
		// skips creation.
		if (lastPortaled == null)
		{
			lastPortaled = new Dictionary<Collider2D, float> ();
			otherEnd.lastPortaled = lastPortaled;
			Debug.Log ("created thingy");
		}
	}
	private void FixedUpdate()
	{
		previousPos = currentPos;
		currentPos = transform.position;
		// This end's velocity, from how far it moved since the last physics step.
		portalVel = (currentPos - previousPos) / Time.deltaTime;
	}

	public void OnTriggerEnter2D (Collider2D coll)
	{
		bool rabbit = coll.CompareTag ("Rabbit");
		if (rabbit)
		{
			
			
			// Rabbits teleported within 0.3 s at either end are ignored: after a teleport at 10.0,
			// re-entry at 10.2 returns early, but re-entry at 10.4 passes.
			if (!lastPortaled.ContainsKey (coll))
			{
				lastPortaled.Add (coll, Time.fixedTime);
			}
			else
			{
				if (lastPortaled[coll] + minTimeBetweenPortaling > Time.fixedTime)
				{
					return;
				}
			}
			lastPortaled [coll] = Time.fixedTime;
			Vector3 worldPos = coll.transform.position;
			Vector3 localPos = transform.InverseTransformPoint (worldPos);
			// Keeps the entry x offset but fixes the local height at the exit.
			localPos.y = -0.245f;

			if (waveControl)
			{
				waveControl.CauseWave (worldPos + transform.up*-2f, 1);

			}
			if (otherEnd)
			{

				if (ps)
				{
					ps.transform.SetXY (worldPos);
					ps.Emit (3);
				}
				// this.portalVel is the field, shadowed here by the local. A relative speed of 4
				// becomes 7 along otherEnd.up, and 30 is clamped to 25.
				Vector2 portalVel = (Vector2) (otherEnd.transform.up * Mathf.Max ((coll.attachedRigidbody.velocity - this.portalVel).magnitude, 7));
				portalVel = Vector2.ClampMagnitude (portalVel, maxVel);

				Vector3 newWorldPos = otherEnd.transform.TransformPoint (localPos);
				coll.transform.position = newWorldPos;
				coll.attachedRigidbody.velocity = portalVel + otherEnd.portalVel;
				if (otherEnd.waveControl)
				{
					otherEnd.waveControl.CauseWave ((Vector2) newWorldPos, -1);
				}
			}
			else
			{
				return;
			}



		}
	}

	public class GreyOutWaterOverTime : MonoBehaviour
	{
		const float timeToGrey = 0.5f;
		WaveControl waveControl;
		float greyness;
		void Start()
		{
			waveControl = GetComponent<WaveControl>();
			greyness = 0;
		}
		void Update()
		{
			// Rises by deltaTime × 0.5 per frame, so reaching 1 takes about 2 seconds before the
			// component removes itself.
			greyness = Mathf.MoveTowards(greyness, 1, Time.deltaTime*timeToGrey);
			waveControl.mat.SetFloat("_greynessFactor", greyness);
			if (greyness >= 1)
			{
				Destroy(this);
			}
		}
	}




	public void StartDestroySequence()
	{
		// Skipped while the application is quitting.
		if (!BunnyManager.applicationQuitting && gameObject)
		{
			gameObject.AddComponent<GreyOutWaterOverTime>();
		}
	}
	public override void OnDestroy()
	{
		base.OnDestroy();
		if (otherEnd)
		{
			otherEnd.StartDestroySequence();
		}
	}

	#region MULTIPLAYER By ADDING
	public override bool ShouldBeCopied ()
	{
		return GetComponentInParent <LineParentConnector> () == false;
	}

	public override GameObject GetVisualCopy ()
	{
		// Disabled around Instantiate, so the copy starts with this component disabled; it is
		// re-enabled afterwards.
		enabled = false;
		GameObject ret = Instantiate (transform.parent.gameObject);
		LocalPortal localPortal =  ret.GetComponentInChildren <LocalPortal> (true);
		// Clearing otherEnd before destroying the copy's portal keeps its OnDestroy from greying
		// the real partner.
		localPortal.otherEnd = null;
		Destroy (localPortal);
		Destroy (ret.GetComponentInChildren <Rigidbody2D> ());

		ret.transform.position = transform.parent.position;
		ret.transform.rotation = transform.parent.rotation;
		enabled = true;
		return ret;
	}
	public MultiplayerCopyable ParentCopyable ()
	{
		return null;
	}
	#endregion
}
