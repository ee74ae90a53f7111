/*
 * Clock UI that shows the progress of a static TimerObject. SetupTimer stores the timer and
 * reactivates an existing instance. Awake registers the instance, drops a dead timer and
 * precomputes the shake interval. Start hides the widget when no timer is set, otherwise showing
 * its clock picture. Update swings the indicator between startRotation and endRotation, turns the
 * gears, and shakes the bell at equal fractions of the timer. Once the timer is dead it plays
 * finalRing and drifts upward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using Game.Audio;
using Game.STATICS;

namespace Game.UI
{
    public class UITimer : MonoBehaviour
    {
        #region Static

        public static TimerObject timer;
        public static UITimer instance;

        public static void SetupTimer(TimerObject timerObject)
        {
            timer = timerObject;

            if (instance != null)
            {
                instance.gameObject.SetActive(true);
                instance.picture.gameObject.SetActive(false);
            }
               
        }

        public static void KillTimer()
        {
            if (instance)
                GameObject.Destroy(instance.gameObject);
        }

        #endregion

        public float startRotation;
        public float endRotation;
        public int numberOfBellRings;
        
        public RectTransform hinge;
        public RectTransform indicatorHinge;
        public RectTransform leftGear;
        public RectTransform rightGear;
        public AnimationCurve shake;
        public AnimationCurve finalRing;

        public float shakeLength;
        public float shakeAngle;

        public Image picture;

        private int shakesDone;
        private float normalizedTimeForShake;
        private float timeOfLastShake;

        #region Important Monobehaviour Functions

        private void Awake()
        {
            instance = this;

            if (timer != null)
            {
                if (!timer.Alive())
                {
                    timer = null;
                }
            }

            shakesDone = 0;
            // With 3 rings the interval is 0.25, so shakes begin at 0.25, 0.5, 0.75 and again at
            // 1.
            normalizedTimeForShake = 1f / (numberOfBellRings + 1);

            timeOfLastShake = -5000f;
        }

        private void Start()
        {
            if (timer == null)
            {
                gameObject.SetActive(false);
                return;
            }

            instance.picture.sprite = timer.ClockPicture();


            // With no sprite, the picture becomes fully transparent.
            instance.picture.color = (instance.picture.sprite == null) ? new Color(0f, 0f, 0f, 0f) : Color.white;
            
        }

        private void Update()
        {
            // Start deactivates the object when timer is null, which stops Update from running.
            float curTimerTime = timer.NormalizedTime();

            int curShakesDone = (int)(curTimerTime / normalizedTimeForShake);

            // Each frame a shake begins returns early, skipping that frame's gear and indicator
            // motion. Pressing S also restarts the shake.
            if (curShakesDone > shakesDone || Input.GetKeyDown(KeyCode.S))
            {
                shakesDone = curShakesDone;
                timeOfLastShake = Time.time;
                return;
            }        
            else if (!timer.Alive())
            {
                // The curve is read at time since the last shake over shakeLength. LerpUnclamped
                // lets curve values outside 0 to 1 swing past shakeAngle.
                hinge.localEulerAngles = new Vector3(0f, 0f, Mathf.LerpUnclamped(0f, shakeAngle, finalRing.Evaluate((Time.time - timeOfLastShake) / shakeLength)));
                // A dead timer makes the widget rise 40 units per second.
                transform.AsRect().anchoredPosition += Vector2.up * Time.deltaTime * 40f;
            }
            else
            {
                hinge.localEulerAngles = new Vector3(0f, 0f, Mathf.LerpUnclamped(0f, shakeAngle, shake.Evaluate((Time.time - timeOfLastShake) / shakeLength)));
            }
           

            leftGear.transform.eulerAngles += new Vector3(0f, 0f, 40f * Time.deltaTime);
            rightGear.transform.eulerAngles += new Vector3(0f, 0f, -40f * Time.deltaTime);
            indicatorHinge.localEulerAngles = new Vector3(0f, 0f, Mathf.Lerp(startRotation, endRotation, curTimerTime));
        }

        #endregion
    }
}
