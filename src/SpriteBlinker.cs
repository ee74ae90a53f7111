/*
 * Tints a sprite back and forth between white and a blend colour for a set time. blinkFor enables
 * the component and sets an end time; FixedUpdate computes the tint from fixed time and disables
 * the component and resets the colour to white once the end time has passed.
 */
using UnityEngine;

public class SpriteBlinker : MonoBehaviour {

    [HideInInspector] public SpriteRenderer spriteRend;

    [HideInInspector] public float blinkTill;
    [HideInInspector] public float timeAlong;

    [SerializeField] public float blinkLength;

    [SerializeField] public Color blendColor;

    void Awake() {
        spriteRend = GetComponent<SpriteRenderer>();
    }

    void FixedUpdate() {
        if (blinkTill < Time.fixedTime) {
            enabled = false;
            spriteRend.color = Color.white;
        } else {

            // A triangle wave with a period of 2 × blinkLength. Example: blinkLength 0.2 and
            // fixedTime 0.3 give 1.5, which folds to 1.5 − 0.5 × 2 = 0.5.
            float t1 = ((Time.fixedTime - timeAlong) / blinkLength) % 2;
            if (t1 > 1) {
                t1 = t1 - (t1 - 1) * 2;
            }
            spriteRend.color = Color.Lerp(Color.white, blendColor, t1);
        }
    }

    public void blinkFor(float time) {

        // A later call while blinking only moves the end time; the phase carries on without a
        // restart.
        blinkTill = time + Time.fixedTime;

        if (enabled) {
            return;
        }

        enabled = true;
        timeAlong = 0;
    }

    public void SetSpriteRendEnabled(bool enable) {
        spriteRend.enabled = enable;
    }
}
