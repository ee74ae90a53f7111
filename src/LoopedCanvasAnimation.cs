/*
 * Loops a list of timed sprite frames on a UI Image, in unscaled or fixed time. Start and
 * SetAnimationParts set the start time and cache the total length in _length. A list changed any
 * other way keeps the old cached length.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Game.Animation;
using Game.AI;

public class LoopedCanvasAnimation : MonoBehaviour
{
    public List<SpriteFrame> animationParts;
    public bool unscaledTime;

    [HideInInspector]
    public float startTime;
    [HideInInspector]
    public Image rend;
    [HideInInspector]
    public float _length;

    public float length
    {
        get
        {
            float sum = 0;
            for(int i =0; i < animationParts.Count; i++)
            {
                sum += animationParts[i].length;
            }
            return sum;
        }
    }

    public float speedMulti = 1;


    void Start()
    {
        startTime = unscaledTime ? Time.unscaledTime: Time.fixedTime;
        rend = GetComponent<Image>();
        _length = length;
    }

    // Update is called once per frame
    void Update()
    {
        var passedTime = (unscaledTime ? Time.unscaledTime : Time.fixedTime) - startTime;
        passedTime *= speedMulti;

        passedTime %= _length;

        Sprite currentSprite = null;

        // Picks the frame whose span holds the wrapped time: frames 0.2 and 0.3 at 0.35 leave
        // 0.15, then -0.15, so the second frame shows.
        for (int i = 0; i < animationParts.Count && passedTime >= 0; i++)
        {
            passedTime -= animationParts[i].length;
            currentSprite = animationParts[i].sprite;
        }

        if(passedTime > _length)
        {
            startTime = Time.unscaledTime;
        }

        rend.sprite = currentSprite;
    }

    public void SetAnimationParts(List<SpriteFrame> spriteFrames)
    {
        this.animationParts = spriteFrames;
        startTime = unscaledTime ? Time.unscaledTime : Time.fixedTime;
        _length = length;
    }
}
