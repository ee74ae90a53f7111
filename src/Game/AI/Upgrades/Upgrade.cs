using System;

namespace Game.AI.Upgrades
{
    /// <summary>
    /// One step of a unit's upgrade list; the subclasses add what the step improves.
    /// </summary>
    [Serializable]
    public class Upgrade
    {
        public int cost;
    }
}
