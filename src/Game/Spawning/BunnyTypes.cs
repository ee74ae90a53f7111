/*
 * The values 1, 2 and 4 are separate bits, so types can be OR-combined.
 */
namespace Game.Spawning
{
    public enum BunnyTypes
    {
        WheatJean = 1,
        EvilJean = 2,
        BouncyJean = 4
    }
}
