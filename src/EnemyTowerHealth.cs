/*
 * Queen health that resets an enemy tower to a fixed depth of -0.25.
 */
using Game.AI;
using UnityEngine;

public class EnemyTowerHealth : QueenHealth {
	public const float zPos = -0.25f;

	public override void OnDestroy() {
		base.OnDestroy();
		}

	public override void RetrunToDefaultZ() {
		transform.SetZ(zPos);
		}

	}
