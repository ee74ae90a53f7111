/*
 * Drives a character that paces inside a range and can be switched to a panic routine. Start
 * converts the parent-local range to world space, then calls StartWalking. FixedUpdate invokes
 * whatever handler updateFunction holds, so StartWalking or StartPanicking must assign it first.
 * Each switch also swaps the frames shown by the looped animation.
 */
using Game.Animation;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class IceCreamShopOwner : MonoBehaviour
{
    public List<SpriteFrame> walkingAnimation;
    public List<SpriteFrame> panicAnimation;
    public Bound1D personalLocalArea;

    [HideInInspector]
    public Bound1D worldPersonalArea;
    [HideInInspector]
    public UnityAction updateFunction;
    [HideInInspector]
    public LoopedAnimation loopedAnim;

    float targetWalkingPoint;

    void Start()
    {
        loopedAnim = GetComponent<LoopedAnimation>();
        worldPersonalArea = personalLocalArea.FromLocalSpace(transform.parent);
        StartWalking();
    }

    public void FixedUpdate()
    {
        updateFunction();
    }

    public void StartPanicking()
    {
        updateFunction = PanicUpdate;
        loopedAnim.SetAnimationParts(panicAnimation);
    }

    public void PanicUpdate()
    {

    }

    public void StartWalking()
    {
        updateFunction = WalkUpdate;
        loopedAnim.SetAnimationParts(walkingAnimation);
        RandomWalkingTarget();
    }

    public void WalkUpdate()
    {
        float pos = transform.position.x;

        // The distance is taken before the step, so a new target is chosen on the tick that begins
        // within 0.1 of the current one.
        float delta = targetWalkingPoint - pos;

        // Movement runs at 0.5 units per second toward the target.
        pos = Mathf.MoveTowards(pos, targetWalkingPoint, 0.5f * Time.deltaTime);

        transform.SetX(pos);

        if (Mathf.Abs(delta) < 0.1f)
        {
            RandomWalkingTarget();
        }
    }

    public void RandomWalkingTarget()
    {
        Bound1D temp = worldPersonalArea;
        // Drawing from the half opposite the current position makes each new target cross the
        // centre. For example, with a range of 0 to 4 and x at 1, the next target comes from 2 to
        // 4.
        if (transform.position.x < temp.center)
        {
            temp.min = temp.center;
        }
        else
        {
            temp.max = temp.center;
        }

        targetWalkingPoint = temp.RandomPoint();

        loopedAnim.spriteRend.flipX = targetWalkingPoint < transform.position.x;
    }
}
