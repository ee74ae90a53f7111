/*
 * Draws the food pit's hunger as a vertical bar that grows from a fixed bottom edge. Each frame it
 * reads the pit's deadline; once it passes, it empties the bar, starts the hunger ending and
 * disables itself. Start detaches the bar from its parent and pins its depth.
 */
using UnityEngine;

public class NomNomHealthBar : MonoBehaviour
{
    ResizableMesh nomNomHealthBar;

    Vector3 originalScale;
    public const float zPos = -25f;
    float originalBottomLocalY;

    SpriteRenderer spriteRend;

    public Sprite goalReachedSprite;
    [HideInInspector]
    public FoodPit foodPit;

    void Start()
    {
        nomNomHealthBar = GetComponentInChildren<ResizableMesh>();
        spriteRend = GetComponent<SpriteRenderer>();
        originalScale = nomNomHealthBar.transform.localScale;

        // The bottom edge is the center minus half the height, which assumes a centered pivot.
        originalBottomLocalY = nomNomHealthBar.transform.localPosition.y - originalScale.y / 2f;

        transform.SetXScale(1.0f / transform.lossyScale.x);

        // Unparenting stops the bar following the pit's transform, including the sinking during
        // the hunger ending.
        transform.SetParent(null);
        transform.SetZ(zPos);
    }

    public void Update()
    {
        if (foodPit.timeToStarve < Time.time)
        {
            UpdateHealthBarSize(0.0f);
            foodPit.PlayEndHungerAnimation();
            PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.NomNomTooHungry);
            enabled = false;
        }
        else
            UpdateHealthBarSize(foodPit.GetNormalizedBunnies());
    }

    public void UpdateHealthBarSize(float normSize)
    {
        normSize = Mathf.Clamp01(normSize);

        // The goal sprite appears once the bar is effectively full and is not switched back.
        if (normSize > 0.99999f)
        {
            spriteRend.sprite = goalReachedSprite;
        }

        float value = originalScale.y * normSize;
        nomNomHealthBar.transform.SetYScale(value);

        // Re-centers the bar so its bottom stays fixed; for example, a height scale of 1 puts the
        // center at bottom plus 0.5.
        nomNomHealthBar.transform.SetLocalY(originalBottomLocalY + value / 2f);
    }
}
