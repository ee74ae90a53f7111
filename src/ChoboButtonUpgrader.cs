/*
 * Implements one of a pair of sibling buttons, grab and release, that drive the same unit
 * upgrader. Awake finds the other sibling, so a button without its own unitUpgrader can borrow the
 * sibling's on its first press. OnRelease records which button was pressed in a static before the
 * base class calls TryUpgrade, which reads it.
 */
using Game.AI.Upgrades;
using UnityEngine;

public class ChoboButtonUpgrader : ButtonUpgrader
{
    public static bool lastOrderRelease;

    public bool release;
    ChoboButtonUpgrader otherButton;
    public override void Awake()
    {
        base.Awake();

        oneTimeAnimation = GetComponent<OneTimeAnimation>();
        //find other choboButton so it can get the unit upgrader
        var allchoboButtons = transform.parent.GetComponentsInChildren<ChoboButtonUpgrader>();
        for (int i = 0; i < allchoboButtons.Length; i++)
        {
            if (allchoboButtons[i] != this)
            {
                otherButton = allchoboButtons[i];
                break;
            }
        }
        return;
    }
    public void Intialize()
    {
        if (unitUpgrader)
        {
            return;
        }
        unitUpgrader = otherButton.unitUpgrader;
    }
    public override void OnRelease()
    {
        Intialize();
        // This must be set before base.OnRelease, because that call triggers TryUpgrade, which
        // reads the flag.
        lastOrderRelease = release;
        oneTimeAnimation.Play();
        base.OnRelease();
    }

    public override string Description()
    {
        return release ? "RELEASE" : "GRAB";
    }

    /// <summary>
    /// The sprite is not swapped while the press animation plays, so the animation is not
    /// overwritten.
    /// </summary>
    public override void SetSprite(Sprite sprite)
    {
        if (!oneTimeAnimation.isPlaying)
        {
            base.SetSprite(sprite);
        }
    }
}
