/*
 * Moves this slider between the min and max x, and stretches trail to fill the gap from min to the
 * slider.
 */
using UnityEngine;

public class NetworkingRabitIndicatorSlider : MonoBehaviour
{
    public Transform min;
    public Transform max;
    public Transform trail;
    float spriteWidth;

    void Awake()
    {
        spriteWidth = trail.GetComponent<SpriteRenderer>().sprite.Width();
        FixedUpdate();
    }

    void FixedUpdate()
    {
    }

    public void SetValue(float normValue)
    {
        transform.SetLocalX(Mathf.Lerp(min.localPosition.x, max.localPosition.x, normValue));
        float trailWidth = transform.localPosition.x - min.localPosition.x;

        // Converts the gap to a scale. A slider 3 units past min with a sprite width of 1.5 gives
        // scale 2, and the trail is centred at min + 1.5.
        trail.SetXScale(trailWidth / spriteWidth);
        trail.SetLocalX(min.localPosition.x + trailWidth / 2);
    }
}
