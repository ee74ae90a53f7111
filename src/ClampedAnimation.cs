using UnityEngine;
using System.Collections.Generic;
using Game.Animation;

/// <summary>
/// Plays its frames forward while speedMulti is positive and backward while it is negative,
/// holding the first or last frame at the ends instead of looping.
/// </summary>
public class ClampedAnimation : MonoBehaviour
{
    public List<SpriteFrame> animationParts;
    public float speedMulti = 1;

    [HideInInspector]
    public float timePassed;
    [HideInInspector]
    public SpriteRenderer spriteRend;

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

    void Awake()
    {
        spriteRend = GetComponent<SpriteRenderer>();
    }

    void FixedUpdate()
    {
        if (animationParts == null || animationParts.Count == 0)
        {
            return;
        }

        timePassed = Mathf.Clamp(timePassed + Time.deltaTime * speedMulti, 0, length);

        var passedTime = timePassed;
        Sprite currentSprite = animationParts[0].sprite;
        for (int i = 0; i < animationParts.Count && passedTime > 0; i++)
        {
            passedTime -= animationParts[i].length;
            currentSprite = animationParts[i].sprite;
        }

        spriteRend.sprite = currentSprite;
    }
}
