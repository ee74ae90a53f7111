/*
 * A priority-3 controller that lunges at a collider found by a linecast across the bunny,
 * rescanning every half second. While the target is within 9 units horizontally, it leaps along
 * the attack vector, mirrored towards the target, every 1.5 seconds. Each leap turns the sprite
 * red and enables the component for one second. When the target is lost or too far away, it
 * rescans and asks the movement manager for another controller. Useable is true only while a
 * target is held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Animal;

namespace Game.AI{

public class AttackScript : AnimalMovement, AnimalAbility
{
    [HideInInspector]
    public ParticleSystem particleSystem;

    [HideInInspector]
    public Collider2D target;

    public Sprite abilitySignSprite()
    {
        return SPRITE_HOLDER.GetSprite(SPRITE_HOLDER.SpriteImages.BunnyAttackSign);
    }

    public float signOffset()
    {
        return 0.3f;
    }

    public void ResetJumpTime()
    {
        timeOfNextJump = 1.5f + Time.fixedTime;
    }

    public override void OnEnter()
    {
        
    }

    public override int Priority()
    {
        return 3;
    }

   public override void MovementFixedUpdate()
    {
        // A target more than 9 units away on x counts as lost.
        if(target == null || Mathf.Abs(target.transform.position.x - transform.position.x) > 9.0f)
        {
            CheckForTargets();
            movementManager.FindNewSuitableController();


        } else
        {
            if(timeOfNextJump < Time.fixedTime)
            {
                Vector2 vec = STATICS.UNIT_CONSTANT_VARIABLES.attackVector;
                bool left = target.transform.position.x < transform.position.x;
                if(left)
                {
                    vec.x = -vec.x;
                }
                
                StartCoroutine(AttackPhase());
                
                spriteRend.flipX = !left;
            
                rigid.AddForce(vec,ForceMode2D.Impulse);  
                ResetJumpTime();
            } else if(timeOfNextJump < Time.deltaTime + Time.fixedTime)
            {
                Vector2 vec = STATICS.UNIT_CONSTANT_VARIABLES.attackVector;
                if(target.transform.position.x < transform.position.x)
                {
                    vec.x = -vec.x;
                }

                rigid.MovePosition(rigid.transform.position - (Vector3)(vec.normalized * 0.1f));
            }
        }
    }

    IEnumerator TargetSearchLoop()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.5f);
            CheckForTargets();
        }
    }

    IEnumerator AttackPhase()
    {
        // The component's enabled flag is on only during this one-second phase.
        enabled = true;
        spriteRend.color = Color.red;
        yield return new WaitForSeconds(1f);
        spriteRend.color = Color.white;
        enabled = false;
    }

    public override bool Useable()
    {
        return target != null;
    }

    void Start()
    {
        // Creates the particle system once, from a prefab, and places it at the bunny's origin.
        if(particleSystem == null)
        {
            particleSystem = STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSoldierAttackParticalSystem().GetComponent<ParticleSystem>();
            particleSystem.transform.SetParent(transform);
            particleSystem.transform.localPosition = Vector3.zero;

        }
        // TargetSearchLoop keeps running after this because disabling a behaviour does not stop
        // its coroutines.
        enabled = false;

        StartCoroutine(TargetSearchLoop());
    }

    void CheckForTargets()
    {
        Vector2 basePos = transform.position;
        // Casts from position plus scanOffset to position minus scanOffset against the attackable
        // layers. The first hit becomes the target, and no hit clears it.
        RaycastHit2D hit = Physics2D.Linecast(basePos + STATICS.UNIT_CONSTANT_VARIABLES.scanOffset, basePos -  STATICS.UNIT_CONSTANT_VARIABLES.scanOffset, STATICS.UNIT_CONSTANT_VARIABLES.attackableLayers);
        

        if(hit)
        {
            target = hit.collider;
        } else
        {
            target = null;
        }
    }

    void ReleaseSearch()
    {
        CheckForTargets();
        enabled = false;
        spriteRend.color = Color.white;
        movementManager.FindNewSuitableController();
    }

}


}
