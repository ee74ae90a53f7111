/*
 * Adds one-off scripted animations to a hideable panicking unit: when picking its next calm action
 * it may walk to a set spot, play a sprite sequence through OneTimeAnimation, then snap to an end
 * position and choose again. Positions in each UnitAnimation are local x values in the
 * walking-area parent's space, converted to world x when used.
 */
using System.Collections.Generic;
using Game.Animation;
using UnityEngine;
using UnityEngine.Events;

public class PanicableUnitWithAnimations : PanicHideableUnit
{
    [System.Serializable]
    public class UnitAnimation
    {
        /// <summary>
        /// Local x where the unit stands to start the animation.
        /// </summary>
        public float animationPos;
        /// <summary>
        /// Local x the unit is moved to once the animation finishes.
        /// </summary>
        public float postAnimationPos;
        public List<SpriteFrame> spriteFrames;

        public float GetWorldAnimationPos(Transform parent)
        {
            return parent.TransformPoint(new Vector3(animationPos,0)).x;
        }
        
        public float GetWorldPostAnimationPos(Transform parent)
        {
            return parent.TransformPoint(new Vector3(postAnimationPos,0)).x;
        }

        public Bound1D GetWorldBound(Transform parent)
        {
            return new Bound1D(animationPos, postAnimationPos).FromLocalSpace(parent);
        }
    }

    public List<UnitAnimation> unitAnimations;

    [HideInInspector] public OneTimeAnimation oneTimeAnim;
    
    UnitAnimation currentAnimation;
    public override void Awake()
    {
        base.Awake();
        //Slight offset so that 2 things will not glitch while turning around at the same time
        transform.localPosition += Vector3.forward*Random.Range(-0.0001f,0.0001f);
        oneTimeAnim = GetComponent<OneTimeAnimation>();
    }
    public override void DoNextAction()
    {
        // With at least one animation: 50% animation, and the base choice splits the rest into 40%
        // walking and 10% standing.
        if (Random.value > 0.5f || unitAnimations.Count == 0)
        {
            base.DoNextAction();
            return;
        }
        StartRandomAnimation();
    }

    public override void Interrupt()
    {
        base.Interrupt();
        
        // Stops the one-shot animation whenever the unit switches activity.
        oneTimeAnim.enabled = false;
    }

    public void StartRandomAnimation()
    {
        int chosenAnim = Random.Range(0,unitAnimations.Count);
        currentAnimation = unitAnimations[chosenAnim];
        walkingTarget = currentAnimation.GetWorldAnimationPos(walkingAreaParent);
        actionOnReach = StartAnimation;
        StartWalking();
    }

    public void StartAnimation()
    {
        Interrupt();
        
        // Plays unflipped whatever direction the unit walked in.
        oneTimeAnim.spriteRend.flipX = false;
        oneTimeAnim.enabled = true;
        oneTimeAnim.SetAnimation(currentAnimation.spriteFrames);
        oneTimeAnim.Play();
        updateFunction = AnimationUpdate;
    }

    public void AnimationUpdate()
    {
        if (!oneTimeAnim.isPlaying)
        {
            oneTimeAnim.enabled = false;
            
            //set the offset at the end
            transform.SetX(currentAnimation.GetWorldPostAnimationPos(walkingAreaParent));
            // Resets the shown sprite to the first standing frame before the next action is
            // chosen.
            oneTimeAnim.spriteRend.sprite = spriteAnim.standing.frames[0].sprite;
            DoNextAction();
        }
    }

    public override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();
        
        Gizmos.color = Color.cyan;
        for (int i = 0; i < unitAnimations.Count; i++)
        {
            // Drawn relative to transform.parent, while runtime positions use walkingAreaParent.
            unitAnimations[i].GetWorldBound(transform.parent)
                 .GizmosDraw(-2);
        }
    }
}
