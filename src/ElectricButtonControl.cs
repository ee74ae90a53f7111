/*
 * Drives an electric output from a toggle button in its children, with an optional purchase step.
 * Awake sets the depth and gives the cost to a child purchase component. Start links the child
 * StateElectricButton to this output and sets its starting state, which writes currentState
 * through the button's setter.
 */
using UnityEngine;

public class ElectricButtonControl : ElectricOutput
{
    public const float zPos = -2.03f;
    [Header("If cost is <= 0 there will be no purchase button")]
    public int cost = 0;
    public bool buttonStartsEnabled = false;
    PurchaseGameobjectActivation purchaseGameObjectActivation;
    StateElectricButton stateElectricButton;

    public void Awake()
    {
        Game.Audio.AudioManager.Intialize();
        transform.SetZ(zPos);
        purchaseGameObjectActivation = GetComponentInChildren<PurchaseGameobjectActivation>();
        if (purchaseGameObjectActivation)
        {
            purchaseGameObjectActivation.cost = cost;
            // A cost of zero or less turns off the purchase activation.
            if (cost <= 0)
                purchaseGameObjectActivation.DoActivation(false);
        }
    }
    public override void Start()
    {
        base.Start();
        stateElectricButton = GetComponentInChildren<StateElectricButton>();
        // The link must be set before the state, because the state setter writes currentState only
        // when electricButton is assigned.
        stateElectricButton.electricButton = this;
        stateElectricButton.state = buttonStartsEnabled;
    }

    public void OnDrawGizmosSelected()
    {
        transform.SetZ(zPos);
    }
}
