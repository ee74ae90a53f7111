/*
 * Button that buys one widening of a base's building area. It charges the current price, moves its
 * parent transform outward by a fixed step and has the home base recompute its bound. Prices come
 * from the balance data's expansionPrices, indexed by how many expansions this button has sold.
 */
using UnityEngine;

/// <summary>
/// Expands windmill area
/// </summary>
public class WindmillAreaExpand : Button
{
    public SkirmishHomeBase homeBase;
    public bool rightSide = false;
    public int expansionsSoFar = 0;

    float cost = 25;
    float spacePerExpand = 4;
    public override void Start()
    {
        base.Start();
        homeBase = GetComponentInParent<SkirmishHomeBase>();
        UpdateExpansionPrice();
    }

    public override void OnRelease()
    {
        if (PlayerScript.currentGold >= cost)
        {
            PlayerScript.currentGold -= cost;
            expansionsSoFar += 1;
            UpdateExpansionPrice();
            // The parent's x is set from this button's own x plus or minus the step, and only
            // after that is the base's cached bound refreshed.
            if (rightSide)
                transform.parent.SetX(transform.position.x + spacePerExpand);
            else
                transform.parent.SetX(transform.position.x - spacePerExpand);

            homeBase.RecalculateBound();
        }
        else
        {
            Game.Audio.OtherSFX.PlayNoMoney(transform.position.x);

            PopupText.AddMovingText("Not enough gold", transform.position + Vector3.up, Vector3.up / 2, 5, Color.grey);
        }
    }

    /// <summary>
    /// With the default prices, the first expansion costs 75 and the second 150. After 4 purchases
    /// the index equals the array length, so the button is disabled and cost keeps its last value.
    /// Without balance data, cost stays 25 and the step stays 4.
    /// </summary>
    public void UpdateExpansionPrice()
    {
        if (SkirmishModeBalance.instance)
        {
            spacePerExpand = SkirmishModeBalance.instance.balanceData.buildingBalance.windmillVariables.extraSpacePerExpansion;
            if (expansionsSoFar < SkirmishModeBalance.instance.balanceData.buildingBalance.windmillVariables.expansionPrices.Length)
            {
                cost = SkirmishModeBalance.instance.balanceData.buildingBalance.windmillVariables.expansionPrices[expansionsSoFar];
            }
            else
            {
                SetIntractable(false);
            }

        }
    }
    public override string Description()
    {
        return "Expand: " + cost + "G";
    }
}
