/*
 * Pairs a Fire action with a CanFire check that callers can test first.
 */
namespace Game.AI.Upgrades
{
    public interface Fireable
    {
        void Fire();
        bool CanFire();
    }
}
