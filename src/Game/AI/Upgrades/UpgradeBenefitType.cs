/*
 * Enumerates upgrade benefit kinds; non is 0, so a default field holds it.
 */
namespace Game.AI.Upgrades
{
    public enum UpgradeBenefitType
    {
        non,
        speed,
        damage,
        moreArrows,
        attraction,
        life,
        movementSpeed,
        arrowBoost, attractionBoost, healthBoost, speedBoost, swordBoost
    }
}
