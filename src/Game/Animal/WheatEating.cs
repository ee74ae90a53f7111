/*
 * A priority-3 controller that is useable while something has handed it food through Consume. Each
 * physics step it eats 9.5 units per second from that object and tints its particles to the food's
 * colour. It then clears the reference, so Consume must supply food again every step to keep
 * eating.
 */
using UnityEngine;
using Game.AI;

namespace Game.Animal{
public class WheatEating : AnimalMovement, AnimalAbility
{
    [HideInInspector]
    public EatableObject eatingWheat;
    [HideInInspector]
    public ParticleUser particleUser;

    [HideInInspector]
    public AnimalMovement animalMovement;

    public Sprite abilitySignSprite()
    {
        return SPRITE_HOLDER.GetSprite(SPRITE_HOLDER.SpriteImages.BunnyWheatEatingSign);
    }

    public float signOffset()
    {
        return -0.3f;
    }

    public void Start()
    {
        // Gets the first AnimalMovement on the object, which can be this component itself. That
        // component is disabled while eating.
        animalMovement = GetComponent<AnimalMovement>();
        particleUser = new ParticleUser(GetComponent<Health>());
    }

    public void OnBunnyStart()
    {
        eatingWheat = null;
    }
    public override void OnEnter()
    {
        // Pushes the jump time far into the future.
        timeOfNextJump = 9999999f;
    }

    public override int Priority()
    {
        return 3;
    }

    public override void MovementFixedUpdate()
    {
        bool isEating = eatingWheat!=null && eatingWheat.Eatable();
        
        if(isEating)
        {
            // Inside FixedUpdate, deltaTime returns the fixed step.
            eatingWheat.Eat(9.5f * Time.deltaTime);
            particleUser.color = eatingWheat.color();
        }
        else
        {
            movementManager.FindNewSuitableController();
        }

        // Cleared every step, so eating stops as soon as Consume stops being called.
        eatingWheat = null;
        particleUser.EmitFor(0.2f);
        animalMovement.enabled = !isEating;
    }

    public override bool Useable()
    {
        return eatingWheat != null;
    }

    public void OnBornAwake()
    {
        eatingWheat = null;
    }

    public void Consume(EatableObject eatableObject)
    {
        // The first offer in a step is kept, and later offers are ignored.
        if(eatingWheat == null)
        {
            eatingWheat = eatableObject;
            
        }
    }

}
}
