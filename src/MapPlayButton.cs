/*
 * Map play button that implements GUIButton. The caller's Clicked, MouseOver and UnSelected calls
 * swap its LoopedAnimation among three frame lists. A release, by mouse or by pressing Return,
 * goes back to the unselected frames, calls LevelWindow.LoadLevel (which MapVillage.Select feeds
 * through SetLevel) and plays the UI button sound.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Animation;

public class MapPlayButton : MonoBehaviour, GUIButton
{

    public List<SpriteFrame> unselected;
    public List<SpriteFrame> mouseOver;
    public List<SpriteFrame> mouseDown;

    [HideInInspector]
    public LoopedAnimation loopedAnimation;
    [HideInInspector]
    public BoxCollider2D boxColl;

    private void Awake()
    {
        boxColl = GetComponent<BoxCollider2D>();
        loopedAnimation = GetComponent<LoopedAnimation>();
        // Requires a LoopedAnimation on the same object; the unselected frames are the resting
        // state.
        loopedAnimation.SetAnimationParts(unselected);
    }

    public void Clicked()
    {
        loopedAnimation.SetAnimationParts(mouseDown);
    }

    public void Released()
    {
        loopedAnimation.SetAnimationParts(unselected);
        LevelWindow.LoadLevel();

        Game.Audio.OtherSFX.PlayUIButton();
    }

    public void Update()
    {
        // Return fires a release whenever this button is active, with no check of pointer or
        // focus.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            Released();
        }
    }

    public void MouseOver(bool mousingOver)
    {
        if (mousingOver)
        {
            loopedAnimation.SetAnimationParts(mouseOver);
        } else
        {
            loopedAnimation.SetAnimationParts(unselected);
        }
    }

    public void UnSelected()
    {
        loopedAnimation.SetAnimationParts(unselected);
    }

    public Collider2D collider()
    {
        return boxColl;
    }

    /// <summary>
    /// Returning false leaves z handling to the GUIButton caller; subclasses may override this.
    /// </summary>
    public virtual bool CustomZControl()
    {
        return false;
    }
}
