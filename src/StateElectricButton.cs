/*
 * Toggle button that swaps between sets of on and off sprites and pushes its state into the parent
 * ElectricButtonControl's currentState. Each release flips the state and plays the UI button
 * sound. A cog, if one is assigned, rotates only while the state is on.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Audio;
public class StateElectricButton : Button
{
    public Sprite off;
    public Sprite offRollover;
    public Sprite on;
    public Sprite onRollover;

    public RotateOverTime cog;
    [HideInInspector]
    public ElectricButtonControl electricButton;

    bool _state;
    public bool state
    {
        get { return _state; }
        set
        {
            _state = value;
            if (_state)
            {
                // In both states, the rollover sprite also serves as the selected sprite.
                unselected = on;
                mouseOver = onRollover;
                selected = onRollover;
            }
            else
            {
                unselected = off;
                mouseOver = offRollover;
                selected = offRollover;
            }

            if (electricButton)
            {
                electricButton.currentState = _state;
            }
            else
            {
                // Without a linked control, the state still changes visually but no output is
                // driven.
                Debug.Log("NO ELECTRIC BUTTON");
            }

            if (cog)
            {
                cog.enabled = state;
            }

        }
    }
    public override void Awake()
    {
        // Finds the parent control, including inactive objects, before the base Awake runs.
        // ElectricButtonControl.Start assigns the link again.
        electricButton = GetComponentInParent<ElectricButtonControl>(true);
        base.Awake();
    }
    public override void OnRelease()
    {
        AlternateState();
        OtherSFX.PlayGameUIButton();
    }

    public override string Description()
    {
        return _state ? "on" : "off";
    }


    public void AlternateState()
    {
        state = !state;
    }
}
