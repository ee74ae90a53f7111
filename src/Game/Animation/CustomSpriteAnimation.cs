using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Animation
{
    /// <summary>
    /// A one-shot frame sequence driven by its owner: Intialize gives it the renderer, ResetAnimation
    /// starts it, and each UpdateAnim call advances it by one step of game time. playing turns false
    /// once the last frame has run its length. onTimeReach fires once per play when the animation
    /// time reaches its timeToCall (the queen bunny's breeding calls StartBunnyPoop from it).
    /// </summary>
    [Serializable]
    public class CustomSpriteAnimation
    {
        public List<SpriteFrame> animationParts = new List<SpriteFrame>();
        public float speed = 1;
        public AnimationEvent onTimeReach;

        [NonSerialized]
        public bool playing;
        [NonSerialized]
        public float timePassed;

        SpriteRenderer spriteRend;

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

        public void Intialize(SpriteRenderer spriteRend)
        {
            this.spriteRend = spriteRend;
        }

        public void ResetAnimation()
        {
            timePassed = 0;
            playing = true;
            onTimeReach.played = false;
            UpdateSprite();
        }

        public void UpdateAnim()
        {
            if (!playing)
            {
                return;
            }

            timePassed += Time.deltaTime * speed;
            if (timePassed >= length)
            {
                timePassed = length;
                playing = false;
            }
            if (timePassed >= onTimeReach.timeToCall)
            {
                onTimeReach.TryInvoke();
            }
            UpdateSprite();
        }

        void UpdateSprite()
        {
            float passedTime = timePassed;
            Sprite currentSprite = null;
            for (int i = 0; i < animationParts.Count && passedTime >= 0; i++)
            {
                passedTime -= animationParts[i].length;
                currentSprite = animationParts[i].sprite;
            }
            if (spriteRend && currentSprite != null)
            {
                spriteRend.sprite = currentSprite;
            }
        }
    }
}
