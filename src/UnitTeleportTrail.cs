/*
 * Sprite copies that fade out and destroy themselves. LeaveTrail lays copies along the line from a
 * sprite to a target, and CreateSingle makes one copy at a point. Each copy's Update raises along
 * to 1 over thisTimeToDissapear seconds while scaling alpha by 1 - along.
 */
using Game;
using UnityEngine;

public class UnitTeleportTrail : MonoBehaviour {

    public const float distPerShadow = 0.3f;
    public const float timeToDissapear = 0.4f; // a seconds
    public float thisTimeToDissapear;

    [HideInInspector] public float along;
    [HideInInspector] public float startingAlpha;

    [HideInInspector] public SpriteRenderer spriteRend;

    public static void LeaveTrail(SpriteRenderer spriteRend, Vector2 target) { LeaveTrail(spriteRend, target, timeToDissapear); }
    public static void LeaveTrail(SpriteRenderer spriteRend, Vector2 target, float thisTimeToDissapear) {
        var startPos = (Vector2)spriteRend.transform.position;
        var delta = target - (Vector2)spriteRend.transform.position;
        var length = delta.magnitude;

        // The loop rounds the count up: a length of 1 gives 3.33 shadows and copies for x from 0
        // to 3, while a zero length makes none.
        var shadows = length / distPerShadow;

        for (int x = 0; x < shadows; x++) {
            var a = x / shadows;

            var r = new GameObject("spriteRend").AddComponent<SpriteRenderer>();
            r.transform.position = startPos + delta * a;
            r.sprite = spriteRend.sprite;
            r.color = spriteRend.color;
            var instance = r.gameObject.AddComponent<UnitTeleportTrail>();
            instance.thisTimeToDissapear = thisTimeToDissapear;
            instance.spriteRend = r;
            // Copies near the start begin almost faded and those near the target nearly opaque.
            // The first copy starts at along 1 and is destroyed on its first Update.
            instance.along = 1 - a;
            instance.startingAlpha = r.color.a;
        }
    }

    public static UnitTeleportTrail CreateSingle(SpriteRenderer spriteRend, Vector2 pos, float thisTimeToDissapear = timeToDissapear) {
        var r = new GameObject("spriteRend").AddComponent<SpriteRenderer>();
        r.transform.position = pos;
        r.sprite = spriteRend.sprite;
        r.color = spriteRend.color;
        var instance = r.gameObject.AddComponent<UnitTeleportTrail>();
        instance.thisTimeToDissapear = thisTimeToDissapear;
        instance.spriteRend = r;
        // Starts fully opaque; callers such as TrailTracker may overwrite along and startingAlpha
        // afterwards.
        instance.along = 0;
        instance.startingAlpha = r.color.a;
        return instance;
    }

    void Update() {
        // Example: with 0.4 seconds, a copy starting at along 0 fades linearly and is gone after
        // about 0.4 seconds.
        along = Mathf.Clamp01(along + Time.deltaTime / thisTimeToDissapear);
        spriteRend.SetAlpha(startingAlpha * (1 - along));

        // Clamp01 holds along at 1 at most, so the copy is destroyed once along reaches 1.
        if(along > 0.999f) {
            Destroy(gameObject);
        }
    }
}
