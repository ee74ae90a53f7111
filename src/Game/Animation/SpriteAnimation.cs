/*
 * Plays frame-based sprite animations on a SpriteRenderer, switching between a walk/stand state
 * and named one-off parts. Each AnimationPart holds timed frames, a speed and one AnimationEvent
 * that fires once per play when its time is reached. SpriteAnimation advances currentTime in
 * FixedUpdate and calls currentlyUpdating. UpdateWalk picks walking or standing from currentSpeed.
 * UpdateState plays the part set by PlayAnimationPart until a non-looping part ends and
 * ReleaseAnimation returns to walking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Game.AI;
using UnityEngine.UI;

namespace Game.Animation
{
    [Serializable]
    public class SpriteFrame
    {
        public float length;
        public Sprite sprite;

        public SpriteFrame(float length, Sprite sprite)
        {
            this.length = length;
            this.sprite = sprite;
        }

        public SpriteFrame()
        {
        }
    }

    [Serializable]
    public class AnimationEvent
    {
        public UnityEvent onTimeReach;
        public float timeToCall;

        /// <summary>
        /// Keeps the event from firing twice; AnimationPart.Reset clears it when a part starts.
        /// </summary>
        public bool played;

        public AnimationEvent()
        {
        }

        /// <summary>
        /// Fires even if already played, unlike TryInvoke.
        /// </summary>
        public void Invoke()
        {
            played = true;
            onTimeReach.Invoke();
        }

        public void TryInvoke()
        {
            if(!played)
            onTimeReach.Invoke();
            played = true;
        }
    }

    [Serializable]
    public class AnimationPart
    {
        public string id;
        public bool loop;

        public SpriteFrame[] frames;

        public AnimationEvent onTimeReach;

        public bool flip;

        public float speed = 1;

        public float length
        {
            get
            {
                float sum = 0;
                for(int i = 0; i < frames.Length; i++)
                {
                    sum += frames[i].length;
                }
                return sum;
            }
        }

        /// <summary>
        /// Real-time duration: 1 s of frames at speed 2 lasts 0.5 s.
        /// </summary>
        public float scaled_length
        {
            get { return length / speed; }
        }

        public AnimationPart(string id)
        {
            this.id = id;
            loop = true;
        }

        public void Reset()
        {
            onTimeReach.played = false;
        }

        /// <summary>
        /// Time is scaled by speed and, for looping parts, wrapped into one cycle; the event still
        /// fires at most once per Reset. The result is the first frame whose cumulative end reaches
        /// time: frames 0.2 and 0.3 at time 0.35 leave 0.15, then -0.15, so the second frame. Time
        /// past the end of a non-looping part gives the last frame.
        /// </summary>
        public Sprite SpriteAfterTime(float time)
        {
            time *= speed;

            if (loop)
            {
                time %= length;
            }

            if (!onTimeReach.played && time >= onTimeReach.timeToCall)
            {
                onTimeReach.Invoke();
            }

            for(int i = 0; i < frames.Length; i++)
            {
                time -= frames[i].length;
                if(time <= 0)
                {
                    return frames[i].sprite;
                }
            }

            return frames[frames.Length - 1].sprite;
        }

        /// <summary>
        /// Returns true once scaled time reaches timeToCall, even if the event already fired; the
        /// event itself fires at most once.
        /// </summary>
        public bool TryInvoke(float time)
        {
            if(time * speed >= onTimeReach.timeToCall)
            {
                onTimeReach.TryInvoke();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Frames beyond the sprite array reuse its last sprite: 4 frames and 2 sprites give
        /// sprites 0, 1, 1, 1.
        /// </summary>
        public void ReplaceSprites(Sprite[] sprites)
        {
            for(int i =0; i < frames.Length; i++)
            {
                frames[i].sprite = sprites[Mathf.Min(i, sprites.Length - 1)];
            }
        }

        /// <summary>
        /// Frame i takes sprite i + offset, clamped to the last sprite.
        /// </summary>
        public void ReplaceSprites(Sprite[] sprites, int spritesIndexOffset)
        {
            for (int i = 0; i < frames.Length; i++)
            {
                frames[i].sprite = sprites[Mathf.Min(i + spritesIndexOffset, sprites.Length - 1)];
            }
        }
    }

    public class SpriteAnimation : MonoBehaviour
    {
        public List<AnimationPart> animationParts;

        public const float minSpeedForWalkingAnim = .1f;

        [HideInInspector]
        public AnimationPart currentlyPlaying;

        [SerializeField]
        public AnimationPart standing = new AnimationPart("Standing");

        [SerializeField]
        public AnimationPart walking = new AnimationPart("Walking");

        public static bool WalkingSpeed(float speed)
        {
            return Mathf.Abs(speed) > minSpeedForWalkingAnim;
        }

        [HideInInspector]
        public UnitMovement unitMovement; 
        public float currentSpeed
        {
            get { return _currentSpeed; }
            // Dropping from walking to non-walking speed while in the walk state restarts time, so
            // standing begins at its first frame.
            set
            {
                if (currentlyUpdating == UpdateWalk && !WalkingSpeed(value) && WalkingSpeed(_currentSpeed))
                {
                    currentTime = 0;
                }

                _currentSpeed = value;
                
            }
        }

        public float currentTime;

        [HideInInspector]
        public UnityAction currentlyUpdating;

        [HideInInspector]
        public SpriteRenderer spriteRend;

        public float _currentSpeed;

        /// <summary>
        /// True while a part set by PlayAnimationPart runs; delegate equality matches the
        /// UpdateWalk method on this instance.
        /// </summary>
        public bool busy
        {
            get
            {
                return currentlyUpdating != new UnityAction(UpdateWalk);
            }
        }


        // Use this for initialization
        void Awake()
        {
            currentlyUpdating = UpdateWalk;
            spriteRend = GetComponent<SpriteRenderer>();
            unitMovement = GetComponent<UnitMovement>();
        }

        // Update is called once per frame
        void FixedUpdate()
        {
            currentTime += Time.deltaTime;
            currentlyUpdating.Invoke();
        }

        void UpdateWalk()
        {
            if(WalkingSpeed(currentSpeed))
            {
                // Negative speed mirrors the sprite, inverted by walking.flip: speed -1 with flip
                // false gives flipX true. Standing leaves flipX alone, keeping the last facing.
                spriteRend.flipX = currentSpeed < 0 ^ walking.flip;
                spriteRend.sprite = walking.SpriteAfterTime(currentTime);
            }
            else
            {
                spriteRend.sprite = standing.SpriteAfterTime(currentTime);
            }
        }

        void UpdateState()
        {
            // Looping parts never end here; they run until another part is played or
            // ReleaseAnimation is called.
            if (!currentlyPlaying.loop && currentTime > currentlyPlaying.scaled_length)
            {
                ReleaseAnimation();
                return;
            }

            spriteRend.sprite = currentlyPlaying.SpriteAfterTime(currentTime);
        }


        /// <summary>
        /// Returns the first part whose id matches ignoring case, or null.
        /// </summary>
        public AnimationPart GetID(string id)
        {
            foreach(var el in animationParts)
            {
                if (el.id.Equals(id, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return el;
                }
            }
            return null;
        }

        public void PlayAnimationPart(AnimationPart animPart)
        {
            // A null part is ignored, so an unknown id passed to the string overload changes
            // nothing.
            if (animPart == null)
                return;


            currentTime = 0;
            currentlyPlaying = animPart;
            animPart.Reset();
            currentlyUpdating = UpdateState;
        }

        public void PlayAnimationPart(string id)
        {
            var animPart = GetID(id);
            PlayAnimationPart(animPart);
        }

        public bool TryPlayAnimationPart(AnimationPart animPart)
        {
            // Refuses to restart the part already playing.
            if (animPart == null || animPart == currentlyPlaying)
                return false;

            PlayAnimationPart(animPart);
            return true;
        }

        public void ReleaseAnimation()
        {
            // The state returns to walking before the event fires, so a listener can start another
            // part without TryPlayAnimationPart rejecting it as the current one. TryInvoke fires
            // the event if its time was reached but it had not fired, such as a timeToCall at the
            // very end.
            var cachedAnimPart = currentlyPlaying;
            currentlyPlaying = null;

            currentlyUpdating = UpdateWalk;
            cachedAnimPart?.TryInvoke(currentTime);

            //update current frame
            UpdateWalk();
        }
    }

    
}
