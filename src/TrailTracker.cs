/*
 * Leaves fading copies of the sprite along the path the object moved, one every
 * distanceBetweenTrails units, catching up by at most 40 copies per frame.
 */
using Game;
using UnityEngine;

public partial class TrailTracker : MonoBehaviour {

    public const float distanceBetweenTrails = 1.125f; //rend.sprite height * asaingment

    SpriteRenderer spriteRend;
    Vector2 previousPos;

    void Awake() {
        spriteRend = GetComponent<SpriteRenderer>();
    }

    private void OnEnable() {
        // Reset on enable so that no trail spans the time the object was disabled.
        previousPos = transform.position;
    }

    void LateUpdate() {
        var posNow = (Vector2)transform.position;
        for (int x = 0; x < 40; x++) {

            // Example: moving 3.5 units drops copies at 1.125, 2.25 and 3.375, and the remaining
            // 0.125 carries into the next frame.
            var dst = Vector2.Distance(posNow, previousPos);
            if (dst < distanceBetweenTrails) {
                break;
            }

            previousPos = Vector2.MoveTowards(previousPos, posNow, distanceBetweenTrails);

            var trail = UnitTeleportTrail.CreateSingle(spriteRend, previousPos, 0.4f);
            trail.startingAlpha = 0.5f;
            // Copies dropped further behind the current position start more faded, because along
            // is taken from the distance still left to cover.
            trail.along = GameMath.Map(dst, 0, 15f, 0, 1);
            trail.spriteRend.material = Materials.singleColorMat;
        }
    }
}
