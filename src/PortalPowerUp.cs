using Game.Audio;
using UnityEngine;

/// <summary>
/// The portal power-up of a two-player level: dragged from its button onto the player's own field,
/// it places a portal there (it closes by itself after a while) that sends every bunny passing it
/// to the other player. It costs gold and then has to cool down before it can be bought again.
/// It hands itself to the NetworkingPowerUpButton on the same object.
/// </summary>
public class PortalPowerUp : MonoBehaviour, NetworkingPowerUp
{
    public float cost = 50;
    public float coolDown = 20;

    float timeOfPurchase = float.NegativeInfinity;

    void Start()
    {
        GetComponent<NetworkingPowerUpButton>().SetPowerUp(this);
    }

    /// <summary>
    /// 0 right after a purchase, 1 once it may be bought again; game time, so pausing holds it.
    /// </summary>
    public float NormalizedCD()
    {
        return Mathf.Clamp01((Time.time - timeOfPurchase) / coolDown);
    }

    public bool Purchasable()
    {
        return NormalizedCD() >= 1 && PlayerScript.currentGold >= cost;
    }

    /// <summary>
    /// The portal goes where the power-up was dropped: the mouse's x, at the portal's own height.
    /// </summary>
    public bool TryPurchase()
    {
        if (!Purchasable())
        {
            OtherSFX.PlayNoMoney(transform.position.x);
            return false;
        }
        PlayerScript.currentGold -= cost;
        timeOfPurchase = Time.time;
        GameObject portal = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortal();
        portal.transform.SetX(UnitControl.mousePos.x);
        return true;
    }

    public string Description()
    {
        return cost.ToString() + "G";
    }

    public bool OnEnemySide()
    {
        return false;
    }
}
