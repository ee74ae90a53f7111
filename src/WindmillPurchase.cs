/*
 * Button that gives a spot its windmill. It charges cost, takes the SkirmishHomeBase from the
 * object returned by the windmill prefab helper, and moves that base to the button's x.
 */
using UnityEngine;
/// <summary>
/// Purchases a windmill.
/// </summary>
public class WindmillPurchase :Button {
    [HideInInspector]
    public SkirmishHomeBase homeBase;
    public bool startWithWindmill = false;
    public float cost = 70;
	// Use this for initialization
	public override void Start ()
    {
        base.Start();
        // A starting windmill is taken before cost is read and is not charged for.
        if (startWithWindmill)
            GetWindmill();
        if (SkirmishModeBalance.instance)
            cost = SkirmishModeBalance.instance.balanceData.buildingBalance.windmillVariables.cost;
    }

    void Update()
    {
        // Clickable only while no base is attached. Once WindmillKilled destroys the base
        // component, homeBase compares equal to null and the button opens again.
        SetIntractable( homeBase==null);
    }

    public override void OnRelease()
    {
        if (PlayerScript.currentGold >= cost)
        {
            PlayerScript.currentGold -= cost;
            GetWindmill();
        }
        else
        {
            Game.Audio.OtherSFX.PlayNoMoney(transform.position.x);
            PopupText.AddMovingText("Not enough gold", transform.position + Vector3.up, Vector3.up / 2, 5, Color.grey);
        }
    }

    public void GetWindmill()
    {
        homeBase = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishWindmillBase().GetComponentInChildren<SkirmishHomeBase>();
        homeBase.transform.SetX(transform.position.x);
    }

    public override string Description()
    {
        return "Windmill: " + cost + "G";
    }
}
