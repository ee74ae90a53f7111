/*
 * Base for eatable objects: while a collider stays inside this trigger, any WheatEating component
 * on it is handed this object to consume.
 */
using UnityEngine;

public abstract class EatableObject : MonoBehaviour, HealthUnit
{
    public void OnTriggerStay2D(Collider2D coll)
    {
        var wheatEater = coll.GetComponent<Game.Animal.WheatEating>();
        if (wheatEater)
            wheatEater.Consume(this);
  
    }

    public abstract float Eat(float amount);
    public abstract bool Eatable();

    public abstract float NormalisedHealth();
    public abstract Color color();
    public abstract float DamagedSineStart();
}
