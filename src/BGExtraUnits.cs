/*
 * Registers spawned extra units with the local networking player. Each unit takes an index from a
 * shared pool, stores its sprite renderer in the player's tracking array and reports its visual
 * type. When the unit is destroyed, its index goes back to the pool. The static helpers fetch the
 * unit prefab or its visualizer sprite.
 */
using UnityEngine;

public class BGExtraUnits : MonoBehaviour {

    public enum ExtraUnitType : byte
    {
        QueenBunny
    }

    public static Sprite GetSpriteVisualizerFor(ExtraUnitType extraUnitType)
    {
        GameObject prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetQueenBunnyBGVisualizerPrefab();
        Sprite sprite = prefab.GetComponent<SpriteRenderer>().sprite;
        // Only the sprite reference is kept; the fetched object is destroyed.
        Destroy(prefab.gameObject);
        return sprite;
    }

    public static GameObject GetCopyOfUnit(ExtraUnitType extraUnitType)
    {
        GameObject prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetQueenBunny();
        return prefab;
    }

    //when spawned in, attached to any outgoing extra unit
    //to let the multiplayer manager the refrences
    //and then to keep track of it.
    //once its destroyed it gets removed from the list.

    public static ReusableGroup<int> extraBunniesIndexes;

    public ExtraUnitType visualType;

    public ReusableGroupContainer<int> thisIndexContainer;

    int Intializer(int index)
    {
        // Pool values are offset by 1200, and Start subtracts the same 1200 to get the array slot,
        // so slot 0 carries the value 1200.
        return index + 1200;
    }

	void Start ()
    {
        // With no local player there is nothing to register with, so the component removes itself.
        if(NetworkingPlayer.localPlayer == null)
        {
            Destroy(this);
            return;
        }

        if(extraBunniesIndexes == null)
            extraBunniesIndexes = new ReusableGroup<int>(100, Intializer);

        // When the pool yields no container, the unit is left untracked.
        if (extraBunniesIndexes.Get(out thisIndexContainer))
        {
            NetworkingPlayer.localPlayer.extraBunniesToTrack[thisIndexContainer.obj - 1200] = GetComponent<SpriteRenderer>();
            NetworkingPlayer.localPlayer.SetExtraBunnyType(thisIndexContainer.obj, visualType);
        }
    }

    private void OnDestroy()
    {
        if (extraBunniesIndexes != null)
            extraBunniesIndexes.Kill(thisIndexContainer);
    }
}
