/*
 * Health variant for a queen bunny that keeps a static list of live queens and signals a
 * population change when one is destroyed. Damage tints the sprite red, blends velocity toward the
 * attack vector and subtracts health. At zero health the queen is killed, unless cinematic mode is
 * on, which holds health at 1 after Start raised its maximum to 10000. Kill destroys it with a pop
 * sound, screen shake and a launched bunny effect; QuiteKill destroys it without those.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Audio;

namespace Game.AI
{
	public class QueenHealth : Health, HealthUnit
	{
		public bool cinematicMode;
		public const float zPos = 0.54f;
		public static List<QueenHealth> instances;
		private KingShake kingShake;
		public Color originalColor = Color.white;

		protected override void Awake()
		{
			base.Awake();
			if (instances == null)
			{
				instances = new List<QueenHealth>();
			}
			instances.Add(this);
			BunnyManager.Intialise();
			kingShake = GetComponentInChildren<KingShake>();
		}

		public virtual void OnDestroy()
		{
			if (instances != null)
			{
				instances.Remove(this);
				BunnyManager.OnBunnyPopulationChange.Invoke();
			}
			if (BunnyManager.intialised)
			{
				BunnyManager.OnBunnyPopulationChange.Invoke();
			}
		}

		protected override void Start()
		{
			if (cinematicMode)
			{
				health = 1f;
				currentMaxHealth = 10000f;
				maxHealth = 10000f;
			}
			else
			{
				health = (currentMaxHealth = maxHealth);
			}
		}

		public override void PostModifierDamage(float amount, Vector2 attackVector)
		{
			SpriteTinter.AddSprite(rend, new Color(1f, 0f, 0f), originalColor);
			// Lerp at 0.5 averages the two, so (0,0) and (4,2) give (2,1).
			rigidBod.velocity = Vector3.Lerp(rigidBod.velocity, attackVector, 0.5f);
			health -= amount;
			if (health <= 0f)
			{
				if (cinematicMode)
				{
					health = 1f;
					BunnyAudio.PlayBunnyHit(base.transform.position.x);
				}
				else
				{
					Kill();
				}
			}
			else
			{
				BunnyAudio.PlayBunnyHit(base.transform.position.x);
				if (kingShake != null)
				{
					kingShake.Eaten();
				}
			}
		}

		public float NormalisedHealth()
		{
			// For example, 50 of 200 gives 0.25; in cinematic mode it starts at 1/10000.
			return health / currentMaxHealth;
		}

		public override void QuiteKill()
		{
			health = -1f;
			onDeath.Invoke();
			onDeath.RemoveAllListeners();
			Object.Destroy(base.gameObject);
			// Destroy takes effect at frame end, so deactivating hides the queen for the rest of
			// this frame.
			base.gameObject.SetActive(false);
			BunniesPopOnDestroy popOnDestroy = GetComponent<BunniesPopOnDestroy>();
			if ((bool)popOnDestroy)
			{
				popOnDestroy.disablePop = true;
			}
		}

		public override void Kill()
		{
			health = -1f;
			onDeath.Invoke();
			onDeath.RemoveAllListeners();
			Object.Destroy(base.gameObject);
			BunnyAudio.PlayBunnyPop(base.transform.position.x);
			// Reading velocity after Destroy works because destruction is deferred.
			Vector2 shotVelocity = rigidBod.velocity * 3f;
			Vector2 position = base.transform.position;
			Bound1D cameraBound = CameraScript.cameraBound;
			float cameraDelta = cameraBound.Delta(position.x);
			// Shake strength fades as cameraBound.Delta grows: 0.15 at 0, 0.075 at 2, and none
			// from 4 on, since Lerp clamps.
			ScreenShake.ShakeFor(Mathf.Lerp(0.15f, 0f, cameraDelta / 4f), 0.5f);
			BashMesh.BunnyShoot(base.transform.position + new Vector3(0f, 1.5f), shotVelocity + new Vector2(0f, 5f));
		}

		public override Health MakeCopy()
		{
			Vector2 velocity = rigidBod.velocity;
			Health copy = Object.Instantiate(base.gameObject, base.transform.position, base.transform.rotation).GetComponent<Health>();
			copy.rigidBod.velocity = velocity;
			return copy;
		}

		public override void RetrunToDefaultZ()
		{
			base.transform.SetZ(0.54f);
		}

		public override float ValueMulti()
		{
			return 5f;
		}
	}
}
