// Prefabs loaded by the world map and the quest book: the hopping bunnies each unwon village gets
// (MapVillage.Awake through RESOURCE_PREFAB_CONSTANT_PATHS.GetBunnyMapSwarmer). Art stays a blank placeholder.
using UnityEngine;

namespace Builders
{
    public static class MapPrefabs
    {
        [RuntimeInitializeOnLoadMethod]
        static void Register()
        {
            // SwarmerBunny looks up the SpriteRenderer below it for its hop frames.
            Engine.RegisterPrefab("Prefabs/MapPrefabs/BunnySwarmer", root =>
            {
                Build.Sprite(Build.Obj("Sprite", root.transform));
                root.AddComponent<SwarmerBunny>();
            });
        }
    }
}
