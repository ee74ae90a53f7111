/*
 * Serializable, so Unity shows it in the Inspector; pairs a spawn object with a maximum count.
 */
namespace Game.Spawning
{
    [System.Serializable]
    public struct SpawnObject
    {
        public BaseObject baseObjectToSpawn;
        public int maxToSpawn;
    }
}
