using UnityEngine;

/// <summary>
/// Just to kill a gameObject, but only in the bg
/// 
/// Example usage for the server to kill clientSide objects
/// </summary>
public class KillInBG : MonoBehaviour
{
    public void Kill()
    {
        // This destroys the whole GameObject this component sits on. Unity removes it at the end
        // of the current frame.
        Destroy(this.gameObject);
    }
}
