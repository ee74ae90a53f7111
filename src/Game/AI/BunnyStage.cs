/*
 * Orders three growth stages, from Baby at 0 through Teen to Grown at 2.
 */
namespace Game.AI
{
    public enum BunnyStage
    {
        Baby,
        Teen,
        Grown
    }
}
