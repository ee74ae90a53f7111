/*
 * When destroyed during a running game, spawns bunniesToPopOnDeath queen bunnies fanned around a
 * point above this object, launches them outward and adds an explosion there. The spawn is skipped
 * when disablePop is set or the application is quitting.
 */
using UnityEngine;
using Game.AI;

public partial class QueenBunnyPopOnDestroy : MonoBehaviour
{
	public int bunniesToPopOnDeath;
	public float deathBunniesSpeed;
	public bool disablePop;
	public Vector2 spawnOffset;

	public QueenBunnyPopOnDestroy()
	{
		bunniesToPopOnDeath = 8;
		deathBunniesSpeed = 15;
		spawnOffset = new Vector2(0.0f, 4.23f);
	}

	private void OnDestroy()
	{
		if (disablePop)
		{
			return;
		}
		if (PlayerScript.inGame && Application.isPlaying && !BunnyManager.applicationQuitting)
		{
			Vector3 spawnPoint = base.transform.position + (Vector3)spawnOffset;
			for (int i = 0; i < bunniesToPopOnDeath; i++)
			{
				BunnyManager.SetRandomRace();
				// Angles spread evenly from just past −90° up to +90° with ±5° jitter; with 8
				// bunnies they are −67.5°, −45°, up to 90°.
				Vector2 launchVelocity = GameMath.AClockWiseRotate(Vector2.up, Mathf.Lerp(-90f, 90f, (float)(i + 1) / (float)bunniesToPopOnDeath) + Random.Range(-5f, 5f)) * deathBunniesSpeed;
				if (launchVelocity.y < 0f)
				{
					// A jittered angle past the horizontal is mirrored, so no bunny is launched
					// downward.
					launchVelocity.y *= -1f;
				}
				Health health = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetQueenBunny().GetComponent<Health>();
				health.transform.position = spawnPoint + (Vector3)launchVelocity.normalized * 6f;
				health.rigidBod.velocity = launchVelocity;
			}
			AiHelper.AddExplosion(base.transform.position, 10f, 10f);
		}
	}

	private void OnDrawGizmosSelected()
	{
		Vector3 center = base.transform.position + (Vector3)spawnOffset;
		Gizmos.DrawWireSphere(center, 3f);
	}
}
