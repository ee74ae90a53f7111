/*
 * Lists seven races, with values from Purple at 0 to Oden at 6.
 */
namespace Game.AI
{
    public enum Race
    {
        Purple,
        White,
        Grey,
        Brown,
        LightBrown,
        Black,
        Oden
    }
}
