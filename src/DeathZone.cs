/*
 * Kills anything with a Health component that enters a 5000-unit trigger box whose top edge sits
 * at y = -15, dealing float.MaxValue damage.
 */
using UnityEngine;
using Game.AI;

public class DeathZone : MonoBehaviour
{
	public const float deathDistance = -15;

    private BoxCollider2D boxColl;

	private void Awake()
	{
		boxColl = GetComponent<BoxCollider2D>();

		Vector2 hugeSize = new Vector2(5000, 5000);
		// Centring at -15 - 2500 = -2515 puts the box's top edge exactly at deathDistance.
		transform.SetY(deathDistance - hugeSize.y / 2);
		boxColl.offset = Vector2.zero;
		boxColl.size = hugeSize;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
		Health health = coll.gameObject.GetComponent<Health>();
		if(health)
        {
			health.Damage(float.MaxValue, Vector2.zero);
        }
    }
}
