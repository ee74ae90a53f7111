/*
 * Kills anything entering this trigger whose own GameObject has Health, by dealing infinite
 * damage.
 */
using Game.AI;
using UnityEngine;

public class KillOnContact : MonoBehaviour
{
    void OnTriggerEnter2D( Collider2D coll )
    {
        Health hp = coll.gameObject.GetComponent<Health>();
        if (hp)
        {
            hp.Damage(Mathf.Infinity, Vector2.zero);
        }
    }
}
