/*
 * Hops the unit towards the castle gate's x position about every three seconds, as long as a gate
 * instance exists. Between hops it asks the movement manager to choose a controller again.
 */
using Game.Animal;
using UnityEngine;

public class BunnyCastleHopping : AnimalMovement
{
    public override void OnEnter()
    {
        ResetTimeOfNextJump();
    }

    public override int Priority()
    {
        return 2;
    }

    public override void MovementFixedUpdate()
    {
        if(timeOfNextJump < Time.fixedTime)
        {
            Vector2 vec = Game.STATICS.UNIT_CONSTANT_VARIABLES.hopVector;

            float diff = Game.Castle.Gate.GatePosition.x - transform.position.x;

            // A negative difference means the gate lies to the left, so the x of the hop is
            // mirrored and the sprite turns left.
            if(diff < 0.0f)
            {
                vec.x = -vec.x;
                LookTowards(true);
            } else
            {
                LookTowards(false);
            }              

            rigid.AddForce(vec.normalized* 6f,ForceMode2D.Impulse);  
            ResetTimeOfNextJump();
        } else
        {
            movementManager.FindNewSuitableController();
        }
    }


    public override bool Useable()
    {
        return Game.Castle.Gate.instance != null;
    }


    public void ResetTimeOfNextJump()
    {
        // The next hop falls 2.5 to 3.5 seconds after the current physics time.
        timeOfNextJump = Time.fixedTime + 3f + Random.Range(-0.5f,0.5f);
    }

    public override void Awake()
    {
        base.Awake();
        ResetTimeOfNextJump();
    }

    public void LookTowards(bool left)
    {
       // flipX is set when facing right, so the unflipped sprite faces left.
       spriteRend.flipX = !left;        
    }


}
