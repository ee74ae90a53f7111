/*
 * Shows the rabbit population in a fading counter and raises population alarms. Start turns each
 * alarm's threshold and margin from fractions of the maximum bunny count into counts. Each frame,
 * AlarmCall can fire at most one alarm; a firing alarm makes the counter visible and flash between
 * white and the alert colour for 8 seconds. Outside an alarm, visibility follows the show
 * property.
 */
using Game.Audio;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RabitCounterIndicator : MonoBehaviour {

    [SerializeField] public List<Alarm> alarms;

    [HideInInspector] public Text text;
    [HideInInspector] public CanvasGroup canvasGroup;

    public bool show { get; set; }

    [HideInInspector] public float alarmTill;

    public Color alertColor = Color.red;

    public static bool warningAllowed = true;

    void Awake() {
        text = GetComponent<Text>();
        canvasGroup = GetComponentInParent<CanvasGroup>();
        canvasGroup.alpha = 0;
        warningAllowed = true;
    }

    private void Start() {
        foreach (var alarm in alarms) {
            // Example: with a maximum of 200, the defaults 0.80 and 0.05 become 160 and 10.
            alarm.bunniesForAlarm *= PlayerScript.instance.maxNumberOfBunnies;
            alarm.alarmMargin *= PlayerScript.instance.maxNumberOfBunnies;
        }
    }

    // Update is called once per frame
    void Update() {

        int numberOfBunnies = BunnyManager.numberOfBunniesOfAllTypes;
        // A firing alarm keeps the counter flashing for 8 s from now; a later firing extends that
        // time.
        if (warningAllowed && PlayerScript.inGame && AlarmCall()) {
            alarmTill = Time.time + 8;
        }

        bool pShow = show;

        if (alarmTill > Time.time) {

            pShow = true;

            // Triangle wave over 2 s: 0.5 s gives 0.5, 1.5 s gives 0.5 again, peaking at 1 s.
            float timeAlong = Time.time % 2;
            if (timeAlong > 1) {
                timeAlong = 2 - timeAlong;
            }

            text.color = Color.Lerp(Color.white, alertColor, timeAlong);

        } else {
            text.color = Color.white;
        }

        // Fades at 10 alpha units per second, so a full fade takes 0.1 s.
        canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, pShow ? 1 : 0, Time.deltaTime * 10);

        text.text = "Rabbit Population\n" + numberOfBunnies.ToString();
    }

    public bool AlarmCall() {

        int bunnies = BunnyManager.numberOfBunnies;

        foreach (var alarm in alarms) {
            // Fires when the count is strictly within the margin of the threshold, i.e. 151 to 169
            // for 160 ± 10, and only after the alarm's cooldown has passed.
            if ((alarm.alarmMargin - Mathf.Abs(bunnies - alarm.bunniesForAlarm)) > 0 && alarm.minTimeForNextAlarm < Time.time) {

                alarm.minTimeForNextAlarm = Time.time + alarm.minTimeBetweenAlarms;
                GeneralCallOuts.PlayPopulationUnderAttack(0);
                PopupPopulationAlert.DoPopup();

                if (alarm.removable) {
                    // The method returns right after the removal, so the loop never continues over
                    // the changed list.
                    alarms.Remove(alarm);
                }
                return true;
            }
        }
        return false;
    }

    [System.Serializable]
    public class Alarm {
        [HideInInspector] public float minTimeForNextAlarm;
        public float bunniesForAlarm = 0.80f;
        public float alarmMargin = 0.05f;
        public bool removable = true;
        public float minTimeBetweenAlarms = 20;
    }
}
