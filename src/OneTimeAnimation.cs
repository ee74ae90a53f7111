/*
 * Plays a list of timed sprite frames once on a SpriteRenderer, then either destroys the object or
 * fires onEnd. FixedUpdate handles scaled time and Update handles unscaled time, each returning
 * early in the other mode. Both pick the frame from the time since startTime times speedMulti and
 * call Disable once past the last frame. The inspector value of startTime is a delay that Awake
 * adds to the current time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Game.Animation;
using Game.STATICS;

[RequireComponent(typeof(SpriteRenderer))]
public class OneTimeAnimation : MonoBehaviour
{
    public List<SpriteFrame> animationParts;
    public bool unscaledTime;

    public UnityEvent onEnd;

    public float startTime;

    [HideInInspector]
    public SpriteRenderer spriteRend;

    [HideInInspector]
    public int currentFrame;
    public float length;
    public float speedMulti = 1;

    public bool playOnStart = true;
    public bool destroyOnEnd = true;

    private void UpdateLength()
    {
        length = 0;

        //yeah it can be null...
        if (animationParts != null)
        {
            for (int i = 0; i < animationParts.Count; i++)
            {
                length += animationParts[i].length;
            }
        }
    }

    public float time { get { return unscaledTime ? Time.unscaledTime : Time.fixedTime; } }

    public float normalizedTime
    {
        // Example: 1 s elapsed of a 2 s list at speedMulti 1 gives 0.5.
        get { return Mathf.Clamp01((time - startTime) / length * speedMulti); }
        set { SetNormalizedTime(value); }
    }

    void Awake()
    {
        spriteRend = GetComponent<SpriteRenderer>();
        UpdateLength();
        startTime += time;

        if (playOnStart)
        {   
            if(animationParts != null)
            {
                // Shows the first frame at once; during a start delay the elapsed time is
                // negative, so frame 0 stays.
                Update();
                FixedUpdate();
            }
            // Play resets startTime to now, so the delayed value is saved and restored around it.
            float delayedStart = startTime;
            Play();
            startTime = delayedStart;
        }
        else
        {
            this.enabled = false;
        }
    }

    void FixedUpdate()
    {
        if (unscaledTime)
            return;

        float passedTime = Time.fixedTime - startTime;
        passedTime *= speedMulti;

        Sprite currentSprite = null;
        if(animationParts.Count > 0)
        {
            currentSprite = animationParts[0].sprite;
        }

        int i = 0;
        for (; passedTime >= 0 && i < animationParts.Count; i++)
        {
            passedTime -= animationParts[i].length;
            currentSprite = animationParts[i].sprite;
        }
        currentFrame = i;

        // Reached once the elapsed time passes the total length; an empty list ends at once.
        if(i == animationParts.Count)
        {
            Disable();
        }

        spriteRend.sprite = currentSprite;
    }

    void Update()
    {
        if (!unscaledTime)
            return;

        float passedTime = Time.unscaledTime - startTime;
        passedTime *= speedMulti;

        Sprite currentSprite = null;
        int i = 0;
        if(animationParts.Count > 0) { currentSprite = animationParts[0].sprite; }

        for (; passedTime >= 0 && i < animationParts.Count; i++)
        {
            passedTime -= animationParts[i].length;
            currentSprite = animationParts[i].sprite;
        }

        if (i == animationParts.Count)
        {
            Disable();
        }

        spriteRend.sprite = currentSprite;

    }

    /// <summary>
    /// When the object is destroyed on end, onEnd fires here rather than in Disable.
    /// </summary>
    private void OnDestroy()
    {
        if (destroyOnEnd && onEnd != null)
        {
            onEnd.Invoke();
        }
    }

    public void Play()
    {
        startTime = time;
        currentFrame = 0;
        if(animationParts != null && animationParts.Count > 0)
        {
            spriteRend.sprite = animationParts[0].sprite;
        }

        this.enabled = true;
    }

    public bool isPlaying { get { return this.enabled; } }

    public void Disable()
    {
        this.enabled = false;

        if (destroyOnEnd)
        {
            Destroy(gameObject);
        }
        else if(onEnd != null)
        {
            onEnd.Invoke();
        }
    }

    public void SpawnCarrot()
    {
        RESOURCE_PREFAB_CONSTANT_PATHS.GetCarrotPerson().transform.SetXY(transform.position);
    }

    /// <summary>
    /// Stretches playback to totalLength: 1.5 s of frames over 3 s gives speedMulti 0.5.
    /// </summary>
    public void SetAnimationLength(float totalLength)
    {
        float currLength = this.length;

        speedMulti = currLength / totalLength;
    }

    public void SetAnimation(List<SpriteFrame> spriteFrames)
    {
        this.animationParts = spriteFrames;
        UpdateLength();
    }

    public void SetNormalizedTime(float normTime)
    {
        normTime = Mathf.Clamp01(normTime);
        // Backdates startTime so that elapsed time times speedMulti equals this fraction of
        // length, then refreshes the sprite.
        startTime = time - length * normTime / speedMulti;

        Update();
        FixedUpdate();
    }

    /// <summary>
    /// Swaps sprites pairwise up to the shorter list, keeping the frame timings.
    /// </summary>
    public void ReplaceSprites(Sprite[] sprites)
    {
        for(int i = 0; i < sprites.Length && i < animationParts.Count; i++)
        {
            animationParts[i].sprite = sprites[i];
        }
    }
}
