using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Health of a player unit. Damage lowers it; at zero onDeath fires once and the unit is
/// destroyed.
/// </summary>
public class UnitHealth : MonoBehaviour, Game.AI.Attackable
{
    public float health = 10;
    public UnityEvent onDeath = new UnityEvent();

    [HideInInspector]
    public bool dead;

    public void Damage(float amount, Vector2 attackVector)
    {
        if (dead)
        {
            return;
        }

        health -= amount;
        if (health <= 0)
        {
            dead = true;
            onDeath.Invoke();
            Destroy(gameObject);
        }
    }
}
