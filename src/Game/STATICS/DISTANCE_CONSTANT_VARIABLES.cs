namespace Game.STATICS
{
    public static class DISTANCE_CONSTANT_VARIABLES
    {
        /// <summary>
        /// Units stand with their centre half a unit above the ground line (-3.922 over -4.422), so
        /// an average unit is one unit tall.
        /// </summary>
        public const float AverageUntiHeight = 1f;
    }
}
