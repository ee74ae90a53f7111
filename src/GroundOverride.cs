/*
 * Logs an error each time an instance wakes, marking where the component is used.
 */
using UnityEngine;

public class GroundOverride : MonoBehaviour
{
    private SpriteRenderer rend;

    private void Awake()
    {
        Debug.LogError("TOVI-HELPER: TELL TOVI GROUND OVERRIDE IS BEING USED HERE, AND THAT HIS HAIR IS AWESOME.");
    }
}
