/*
 * Base class for selectable units. Subclasses supply their clips, their response to move orders
 * and their response to selection. PlaySound walks through the clips in an order taken from
 * GameMath.RandomArrayIndexes, and builds a new order each time the current one runs out.
 */
using UnityEngine;

public abstract class GameUnit : MonoBehaviour, SelectableUnit
{
    public abstract AudioClip[] clips();

    [HideInInspector]
    int[] clipIndexes;
    [HideInInspector]
    int currentIndex = 9999999;
    AudioClip nextClip
    {
        get
        {
            var unitClips = clips();

            // A null or empty clip list yields no clip.
            if (unitClips == null || unitClips.Length == 0)
                return null;

            // Builds the order on first use, while clipIndexes is still null, and again once
            // currentIndex has passed the end. With 3 clips, calls 1 to 3 use one order, and call
            // 4 builds a new one and restarts at 0.
            if (clipIndexes == null || currentIndex >= clipIndexes.Length)
            {
                clipIndexes = GameMath.RandomArrayIndexes(unitClips.Length);
                currentIndex = 0;
            }

            return unitClips[clipIndexes[currentIndex++]];
        }
    }

    public void PlaySound()
    {
        SoundEffects.Play(nextClip, false, 1f);
    }

    public abstract void OrderTo(Vector3 point);
    public abstract void Selected(bool ifSelected);
    public GameObject AssociatedObject()
    {
        return gameObject;
    }
}
