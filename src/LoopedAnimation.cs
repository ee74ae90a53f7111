using UnityEngine;
using System.Collections.Generic;
using Game.Animation;

/// <summary>
/// Repeats its frames on the SpriteRenderer. One cycle lasts length seconds (the frames' own
/// lengths stretched to fit), played at speedMulti.
/// </summary>
public class LoopedAnimation : MonoBehaviour
{
    public List<SpriteFrame> animationParts;
    public float speedMulti = 1;

    /// <summary>
    /// Seconds for one cycle. Zero or less is replaced by the sum of the frame lengths at Awake and
    /// by SetAnimationParts.
    /// </summary>
    public float length;

    /// <summary>
    /// Game time the cycle counts from. It is made absolute at Awake (a value set beforehand acts
    /// as a delay), and moving it later shifts the animation by the same amount.
    /// </summary>
    public float startTime;

    /// <summary>
    /// Time into the current cycle, 0 up to length.
    /// </summary>
    [HideInInspector]
    public float timePassed;

    [HideInInspector]
    public SpriteRenderer spriteRend;

    float countedFromTime;

    public float framesLength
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

    void Awake()
    {
        spriteRend = GetComponent<SpriteRenderer>();
        if (animationParts == null)
        {
            animationParts = new List<SpriteFrame>();
        }
        startTime += Time.time;
        countedFromTime = startTime;
    }

    void Start()
    {
        // Frames may be added after AddComponent, so the length is settled here at the latest.
        if (length <= 0)
        {
            length = framesLength;
        }
    }

    void Update()
    {
        // Moving startTime later by x puts the animation x seconds further back.
        timePassed -= (startTime - countedFromTime) * speedMulti;
        countedFromTime = startTime;

        timePassed += Time.deltaTime * speedMulti;

        if (length <= 0 || animationParts.Count == 0)
        {
            return;
        }

        timePassed = Mathf.Repeat(timePassed, length);

        // The cycle time is mapped onto the frames' own timeline, e.g. frames of 0.1 and 0.3
        // played over a length of 2 show the first frame for 0.5 s.
        float passedTime = timePassed / length * framesLength;

        Sprite currentSprite = null;
        for (int i = 0; i < animationParts.Count && passedTime >= 0; i++)
        {
            passedTime -= animationParts[i].length;
            currentSprite = animationParts[i].sprite;
        }

        spriteRend.sprite = currentSprite;
    }

    /// <summary>
    /// Goes back to the first frame.
    /// </summary>
    public void ResetTime()
    {
        timePassed = 0;
        startTime = Time.time;
        countedFromTime = startTime;
    }

    /// <summary>
    /// Swaps the frame list, takes its length and starts it from the first frame.
    /// </summary>
    public void SetAnimationParts(List<SpriteFrame> newParts)
    {
        animationParts = newParts;
        length = framesLength;
        ResetTime();
        if (spriteRend && animationParts.Count > 0)
        {
            spriteRend.sprite = animationParts[0].sprite;
        }
    }
}
