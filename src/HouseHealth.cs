/*
 * Edible building holding a pool that Eat draws down. health is the maximum and currentResource
 * what remains; Start or SetHP resets the pool to the maximum.
 */
using UnityEngine;
using UnityEngine.Events;

public class HouseHealth : EatableObject
{
    /// <summary>
    /// Max health this object can have.
    /// </summary>
    public float health = 100;
    float currentResource;

    [HideInInspector]
    public BoxCollider2D boxColl;
    // Use this for initialization
    public virtual void Start()
    {
        currentResource = health;
        boxColl = GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// Sets this HouseHealth to this parameter.
    /// </summary>
    public void SetHP(float hp)
    {
        this.health = currentResource = hp;
    }

    public override Color color()
    {
        return Color.yellow;
    }

    public override float DamagedSineStart()
    {
        return health - currentResource;
    }
    
    public override float NormalisedHealth()
    {
        return currentResource / health;
    }

    public override bool Eatable()
    {
        return currentResource > 0;
    }

    /// <summary>
    /// Returns what was actually taken. With 30 left, Eat(50) returns 30, disables the collider and
    /// destroys the object; Eat(10) returns 10 and leaves 20.
    /// </summary>
    public override float Eat(float amount)
    {
        if (currentResource <= amount)
        {
            float consumedResource = currentResource;
            currentResource = 0;
            boxColl.enabled = false;

            Destroy(this.gameObject);

            return consumedResource;
        }
        else
        {
            currentResource -= amount;
            return amount;
        }
    }
}
