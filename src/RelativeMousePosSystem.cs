using UnityEngine;

/// <summary>
/// Tells whether the mouse is on the game screen.
/// </summary>
public static class RelativeMousePosSystem
{
    public static bool IsGameScreenSelected
    {
        get
        {
            return new Rect(0, 0, Screen.width, Screen.height).Contains(Input.mousePosition);
        }
    }
}
