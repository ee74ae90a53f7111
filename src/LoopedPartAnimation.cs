/*
 * Plays an intro made of the first indexOfLoop frames once, then loops the remaining frames on a
 * SpriteRenderer. Start caches the total, intro and loop lengths. FixedUpdate waits out
 * LateStartTime, advances timePassed, folds any time past the intro back into the loop section,
 * and then picks the frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Game.Animation;
using Game.AI;

public class LoopedPartAnimation : MonoBehaviour
{
    public List<SpriteFrame> animationParts;
    public bool unscaledTime, randomStartingPoint;
    public int indexOfLoop;

    [HideInInspector]
    public SpriteRenderer spriteRend;
    [HideInInspector]
    public float _length;
    [HideInInspector]
    public float _timeForLoop;
    [HideInInspector]
    public float _loopLength;

    public float length
    {
        get
        {
            float sum = 0;
            for (int i = 0; i < animationParts.Count; i++)
            {
                sum += animationParts[i].length;
            }
            return sum;
        }
    }

    public float timeForLoop
    {
        get
        {
            float sum = 0;
            for(int i =0; i < indexOfLoop; i++)
            {
                sum += animationParts[i].length;
            }
            return sum;
        }
    }

    public float timePassed;
    public float LateStartTime;
    [HideInInspector]
    public float LateTime;

    /// <summary>
    /// Reading this also advances timePassed by one frame's delta times speedMulti, so each read
    /// moves the animation forward.
    /// </summary>
    public bool inLoopingSection
    {
        get
        {
            timePassed += (unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speedMulti;
            return timePassed > _timeForLoop;
        }
    }

    public float speedMulti = 1;


    void Start()
    {
        spriteRend = GetComponent<SpriteRenderer>();
        _length = length;
        _timeForLoop = timeForLoop;
        _loopLength = _length - _timeForLoop;

        if (randomStartingPoint)
        {
            // Starts at a random point inside the looped section, skipping the intro.
            timePassed = UnityEngine.Random.Range(_timeForLoop, _timeForLoop + _loopLength);
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if(LateTime < LateStartTime)
        {
            LateTime += Time.deltaTime;
            return;
        }

        timePassed += (unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speedMulti;
        // Negative speedMulti can run time backward, but never before the start of the intro.
        if (timePassed < 0f)
            timePassed = 0f;

        // Example: frames of 1, 1 and 2 s with indexOfLoop 1 give intro 1 and loop 3; timePassed
        // 5.5 becomes 4.5, then 1.5, then 2.5, in the third frame.
        if (timePassed > _timeForLoop)
        {
            timePassed -= _timeForLoop;
            timePassed %= _loopLength;
            timePassed += _timeForLoop;
        }


        var passedTime = timePassed;

        passedTime %= _length;

        Sprite currentSprite = null;

        for (int i = 0; i < animationParts.Count && passedTime >= 0; i++)
        {
            passedTime -= animationParts[i].length;
            currentSprite = animationParts[i].sprite;
        }

        spriteRend.sprite = currentSprite;
    }

    public void SetSpeedMulti(float speedMulti)
    {
        this.speedMulti = speedMulti;
    }

    /// <summary>
    /// Goes back to the start of the intro.
    /// </summary>
    public void Restart()
    {
        timePassed = 0;
    }


}
