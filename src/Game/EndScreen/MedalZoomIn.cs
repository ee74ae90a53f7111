/*
 * Plays a zoom-in for an object as it becomes active. Start records the start time and each child
 * sprite's alpha. Every frame, UpdateVisuals sets scale and alpha from the MedalZoomSettings
 * curves at the clamped progress timeAlong. When progress reaches 1, it optionally shakes the
 * screen, enables child LoopedAnimation components, invokes onSlap and removes itself, leaving the
 * final curve values applied.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.EndScreen
{
    [System.Serializable]
    public class MedalZoomSettings
    {
        public AnimationCurve scaleAnimation;
        public AnimationCurve alphaAnimation;
        /// <summary>
        /// Duration in unscaled seconds for progress to go from 0 to 1.
        /// </summary>
        public float time;

    }

    public class MedalZoomIn : MonoBehaviour
    {
        public MedalZoomSettings zoomSettings;

        [HideInInspector]
        public float startTime;

        [HideInInspector]
        public SpriteRenderer[] spriteRends;
        [HideInInspector]
        public float[] initialAlphas;
        public bool useBaseAlpha;

        public UnityEvent onSlap;
        public bool shakeOnSlap = true;
        public float shakeLength = .1f;

        public float timeAlong
        {
            get
            {
                // Example: with time 0.5, 0.2 seconds elapsed gives 0.4, and 0.8 seconds gives 1.
                float value = (Time.unscaledTime - startTime) / zoomSettings.time;
                if (value > 1f)
                {
                    value = 1f;
                }
                return value;
            }
        }

        public void Awake()
        {
            // Guarantees onSlap is non-null before MedalDisplayer adds listeners to a component it
            // has just attached.
            if(onSlap == null)
            {
                onSlap = new UnityEvent();
            }
        }
        public void Start()
        {
            startTime = Time.unscaledTime;
            spriteRends = GetComponentsInChildren<SpriteRenderer>();
            initialAlphas = new float[spriteRends.Length];
            for (int i = 0; i < spriteRends.Length; i++)
            {
                initialAlphas[i] = spriteRends[i].color.a;
            }
            UpdateVisuals();

        }
        void Update()
        {
            if(timeAlong >= 1)
            {
                if(shakeOnSlap)
                    ScreenShake.ShakeFor(shakeLength, .5f);

                LoopedAnimation[] loopies = GetComponentsInChildren<LoopedAnimation>();
                if(loopies.Length != 0)
                {
                    for (int i = 0; i < loopies.Length; i++)
                    {
                        loopies[i].enabled = true; 
                    }
                }

                onSlap.Invoke();
                // Destroys only this component. UpdateVisuals still runs below this frame and
                // applies the values at progress 1.
                Destroy(this);
            }
            UpdateVisuals();
        }
        void UpdateVisuals()
        {
            float timeAlong = this.timeAlong;
            transform.localScale = Vector3.one * zoomSettings.scaleAnimation.Evaluate(timeAlong);
            // useBaseAlpha multiplies the curve by each sprite's starting alpha, so a
            // half-transparent sprite stays proportionally faded; otherwise the curve sets alpha
            // directly.
            if(useBaseAlpha)
            {
                for (int i = 0; i < spriteRends.Length; i++)
                {
                    spriteRends[i].SetAlpha(zoomSettings.alphaAnimation.Evaluate(timeAlong) * initialAlphas[i]);
                }
            }
            else
            {
                for (int i = 0; i < spriteRends.Length; i++)
                {
                    spriteRends[i].SetAlpha(zoomSettings.alphaAnimation.Evaluate(timeAlong));
                }
            }
        }
    }
}
