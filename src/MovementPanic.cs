/*
 * Makes a unit flee from nearby bunnies. A coroutine polls every 0.2 to 0.5 seconds for a bunny
 * within distanceToPanic. On a hit, it sets the movement target 5 units away from the bunny. It
 * also tries the "panic" animation if one exists and the previous detection was over 5 seconds
 * ago. FixedUpdate steps the unit toward its target except while the panic animation is playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Animation;

public class MovementPanic : MonoBehaviour
{
    public float distanceToPanic=8;

    AnimationPart animPart;
    Game.AI.UnitMovement unitMovement;
    float tPos;
    float timeOfLastPanic;
    SpriteAnimation spriteAnim;
    public bool debug;
    // Start is called before the first frame update
    void Start()
    {
    	// The far negative start makes the first detection count as more than 5 seconds after the
    	// last panic.
    	timeOfLastPanic=-5000;
        unitMovement=GetComponent<Game.AI.UnitMovement>();
        tPos=transform.position.x;
        // The target starts at the current X, so the unit stays put until its first panic.
        unitMovement.targetXPosition=tPos;
        StartCoroutine(ResetTarget());
        spriteAnim=GetComponent<SpriteAnimation>();
        animPart=spriteAnim.GetID("panic");
    }

    // Update is called once per frame
    void FixedUpdate()
    {
    	if(animPart==null || spriteAnim.currentlyPlaying!=animPart)
        	unitMovement.MoveTowardsTarget();
    }

    IEnumerator ResetTarget()
    {
        while(true)
        {
            float curXposition=transform.position.x;
            RaycastHit2D bunnyhit=AiHelper.FindBunnyNearX(new Vector2(curXposition, transform.position.y), distanceToPanic, true);
            if(bunnyhit)
            {
                if(animPart!=null && Time.fixedTime-timeOfLastPanic>5)
                    spriteAnim.TryPlayAnimationPart(animPart);

                // A bunny hit to the left sends the target 5 units right; for example, a unit at x
                // 10 with a hit at 7 gets a target of 15.
                if(bunnyhit.point.x<curXposition)
                {
                	unitMovement.targetXPosition=curXposition+5;
               	}else
               	{
               		unitMovement.targetXPosition=curXposition-5;
               	}
               	timeOfLastPanic=Time.fixedTime;
            }
            
            yield return new WaitForSeconds(Random.Range(0.2f,0.5f));
        }
    }

}
