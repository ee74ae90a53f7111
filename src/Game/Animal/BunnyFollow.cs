/*
 * A priority-1 controller that is always useable. Every 3 ± 0.5 seconds it hops left or right,
 * with even odds, using an impulse of 6 along the normalized hop vector, and faces the sprite the
 * same way. Between hops it asks the movement manager for another controller.
 */
using UnityEngine;

namespace Game.Animal{
public class BunnyFollow : AnimalMovement
{
    public override void OnEnter()
    {
        ResetTimeOfNextJump();
    }

    public override int Priority()
    {
        return 1;
    }

    public override void MovementFixedUpdate()
    {
        if(timeOfNextJump < Time.fixedTime)
        {
            Vector2 vec = STATICS.UNIT_CONSTANT_VARIABLES.hopVector;

            bool left = Random.value > 0.5f;
            if(left)
            {
                vec.x = -vec.x;
                LookTowards(true);
            } else
            {
                LookTowards(false);
            }              

            // An impulse, so the change in speed depends on the body's current mass.
            rigid.AddForce(vec.normalized* 6f,ForceMode2D.Impulse);  
            ResetTimeOfNextJump();
        } else
        {
            movementManager.FindNewSuitableController();
        }
    }


    public override bool Useable()
    {
        return true;
    }


    public void ResetTimeOfNextJump()
    {
        timeOfNextJump = Time.fixedTime + 3f + Random.Range(-0.5f,0.5f);
    }

    public override void Awake()
    {
        base.Awake();
        ResetTimeOfNextJump();
    }

    public void LookTowards(bool left)
    {
       spriteRend.flipX = !left;        
    }


}
}
