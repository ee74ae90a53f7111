namespace Game.STATICS
{
    /// <summary>
    /// Resource folders grouped by what they hold; imported with using static where they are used.
    /// </summary>
    public static class RESOURCE_PATHS
    {
        public static class BUNNIES
        {
        }

        public static class CARROTS
        {
        }

        public static class OTHER
        {
        }
    }
}
