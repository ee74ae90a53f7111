using UnityEngine;

public class BunnyRepeler : MonoBehaviour 
{
    /// <summary>
    /// This takes a position and a duration but does nothing.
    /// </summary>
    public static void CreateBunnyRepeler(float xPos, float howLongToLast = 10f)
    {
    }
}
