/*
 * Pressure plate output that stays on while something touches its trigger and for delayToRelease
 * seconds afterwards. Each contact pushes timeToRelease forward. A coroutine that runs after every
 * physics step turns that deadline into currentState, and LateUpdate steers the press animation's
 * direction. UpdateSize folds the horizontal scale into a tiled sprite width, so the plate can be
 * made longer without stretching the sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElectricPressureButton : ElectricOutput
{
    public float zPos = -0.1f;
    public const float delayToRelease = 0.2f;

    [HideInInspector]
    public bool currentlyActivated = false;
    [HideInInspector]
    public SpriteRenderer spriteRend;
    [HideInInspector]
    public BoxCollider2D boxColl;
    [HideInInspector]
    public ClampedAnimation clampedAnimation;
    [HideInInspector]
    public float timeToRelease;

    public Sprite idleSprite;
    public Sprite transitionSprite;
    public Sprite activeSprite;
    public float width = 5;

    Coroutine lateFixedUpdate;

    public override void Start()
    {
        base.Start();
        spriteRend = GetComponent<SpriteRenderer>();
        boxColl = GetComponent<BoxCollider2D>();
        clampedAnimation = GetComponent<ClampedAnimation>();
        // A deadline far in the past makes the plate start in the released state.
        timeToRelease = -5000;

        UpdateSize();
    }

    public void OnEnable()
    {
        // The coroutine is started on each enable and stopped on disable, so the state is not
        // updated while the plate is inactive.
        lateFixedUpdate = StartCoroutine(LateFixedUpdate());
    }

    public void OnDisable()
    {
        if (lateFixedUpdate != null)
        {
            StopCoroutine(lateFixedUpdate);
        }
    }

    void OnTriggerStay2D()
    {
        timeToRelease = Time.time + delayToRelease;
    }
    IEnumerator LateFixedUpdate()
    {
        // The loop ends once this component is destroyed, because a destroyed Unity object
        // compares as false.
        while (this)
        {
            yield return new WaitForFixedUpdate();

            // Example: if the last contact is at 3.0 s, the plate stays on until 3.2 s.
            currentlyActivated = Time.time < timeToRelease;
            currentState = currentlyActivated;
        }
    }



    void LateUpdate()
    {
        // Keeps the speed's magnitude and sets its sign: positive while pressed, negative while
        // released.
        clampedAnimation.speedMulti = currentlyActivated ? Mathf.Abs(clampedAnimation.speedMulti) : -Mathf.Abs(clampedAnimation.speedMulti);

    }

    void UpdateSize()
    {
        transform.SetZ(zPos);
        if (!spriteRend)
        {
            spriteRend = GetComponent<SpriteRenderer>();
        }
        if (!boxColl)
        {
            boxColl = GetComponent<BoxCollider2D>();
        }

        float currentScaleX = transform.localScale.x;
        // Example: a width of 5 at x scale 2 becomes 10, and the scale is reset to 1. Later calls
        // multiply by 1 and leave the width unchanged.
        width *= currentScaleX;

        transform.SetXScale(1);
        spriteRend.size = new Vector2(width, spriteRend.size.y);
        // The collider is 6/16 narrower than the sprite, which gives 9.625 in that example.
        boxColl.size = new Vector2(width - 6f / 16f, boxColl.size.y);
    }

    void OnDrawGizmosSelected()
    {
        UpdateSize();
    }
}
