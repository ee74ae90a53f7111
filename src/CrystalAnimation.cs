using Game.Animation;
using Game.UI;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Time elapsed based animation for the ball focus main part.
/// </summary>
[RequireComponent(typeof(LoopedAnimation))]
public class CrystalAnimation : MonoBehaviour
{
    public List<SpriteFrame> firstStage;
    public List<SpriteFrame> secondStange;
    public List<SpriteFrame> thirdStage;
    public List<SpriteFrame> victoryStage;

    /// <summary>
    /// The reference to the animation object on itself.
    /// </summary>
    private LoopedAnimation loopedAnim;

    /// <summary>
    /// The percent where the second stage triggers.
    /// </summary>
    [Range(0, 1)]
    public float secondStageStart = 0.35f;

    /// <summary>
    /// The percent where the third stage triggers.
    /// </summary>
    [Range(0, 1)]
    public float thirdStageStart = 0.75f;
    /// <summary>
    /// Get the animation reference
    /// </summary>
    private void Awake()
    {
        loopedAnim = GetComponent<LoopedAnimation>();
    }

    /// <summary>
    /// Update percent.
    /// </summary>
    private void Update()
    {
        float percent = UITimer.timer.NormalizedTime();
        List<SpriteFrame> anim = firstStage;
        // Stages follow the normalized timer; 0.99 and above counts as victory.
        if (percent > secondStageStart)
        {
			if (percent < thirdStageStart)
			{
                anim = secondStange;
            }
            else if (percent < 0.99f)
			{
                anim = thirdStage;
            }
            else
			{
                anim = victoryStage;
            }
        }

        loopedAnim.SetAnimationParts(anim);
    }
}
