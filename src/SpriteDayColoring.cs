using UnityEngine;

/// <summary>
/// Multiplies this sprite's own colour by the day/night tint while a DayNightControl exists.
/// </summary>
public class SpriteDayColoring : MonoBehaviour
{
    [HideInInspector]
    public SpriteRenderer spriteRend;
    [HideInInspector]
    public Color baseColor;

    void Awake()
    {
        spriteRend = GetComponent<SpriteRenderer>();
        if (spriteRend)
        {
            baseColor = spriteRend.color;
        }
    }

    void LateUpdate()
    {
        if (spriteRend && DayNightControl.instance)
        {
            spriteRend.color = baseColor * DayNightControl.currentTint;
        }
    }
}
