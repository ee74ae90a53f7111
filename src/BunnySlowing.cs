using UnityEngine;

/// <summary>
/// This class is so bubbles can slow down the bunnies
/// </summary>
public class BunnySlowing : MonoBehaviour, SlowableObject
{
    /// <summary>
    /// Not read in this class.
    /// </summary>
    public const float slowFactor = 0.4f; // rabbits slow by this much

    /// <summary>
    /// Called each physics step while inside a shield bubble; does nothing here.
    /// </summary>
    public void InBubbleStay()
    {
    }
}
