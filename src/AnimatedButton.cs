/*
 * Animates a GUI button by swapping which list of sprite frames the sibling LoopedAnimation plays
 * for each mouse state. Releasing the button fires onRelease and plays a UI click sound. Awake
 * must run before any input call, because it fetches the collider and the animation component and
 * starts playback on the unselected frames.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using Game.Audio;
using Game.Animation;

public class AnimatedButton : MonoBehaviour, GUIButton
{
	public List<SpriteFrame> unselected;
	public List<SpriteFrame> mouseOver;
	public List<SpriteFrame> mouseDown;

	[HideInInspector]
	public LoopedAnimation loopedAnimation;

    [HideInInspector]
    public BoxCollider2D boxColl;

    public UnityEvent onRelease;

    void Awake()
	{
		boxColl = GetComponent<BoxCollider2D>();
		loopedAnimation = GetComponent<LoopedAnimation>();
		loopedAnimation.animationParts = unselected;
	}

	public void Clicked()
	{
		loopedAnimation.animationParts = mouseDown;
	}

	public void Released()
	{
		loopedAnimation.animationParts = unselected;
		onRelease.Invoke();
		OtherSFX.PlayUIButton();
	}

	public void MouseOver(bool mousingOver)
	{
		if (mousingOver)
			loopedAnimation.animationParts = mouseOver;
		else
			loopedAnimation.animationParts = unselected;
	}

	public void UnSelected()
	{
		
		// Unlike the other state changes, which assign animationParts directly, this one goes
		// through SetAnimationParts.
		loopedAnimation.SetAnimationParts(unselected);
	}
	public Collider2D collider()
	{
		return boxColl;
	}
	public virtual bool CustomZControl()
	{
		return false;
	}

}
