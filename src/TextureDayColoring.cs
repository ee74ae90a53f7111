using UnityEngine;

/// <summary>
/// Tints the materials of every renderer under this object (e.g. the ground meshes) by the
/// day/night tint while a DayNightControl exists.
/// </summary>
public class TextureDayColoring : MonoBehaviour
{
    void LateUpdate()
    {
        if (!DayNightControl.instance)
        {
            return;
        }

        // The ground builds its pieces after Awake, so they are looked up each time.
        var renderers = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.color = DayNightControl.currentTint;
        }
    }
}
