/*
 * Countdown output that flips its state when a timer runs out and shows the seconds left on a
 * child Text. In one-shot mode it flips once after timeBeforeStart and then disables itself. With
 * alternateOnOff it keeps switching, spending timeForOn in the on state and timeForOff in the off
 * state. OnDisable and OnEnable carry the elapsed time across a pause, so the countdown resumes
 * where it stopped.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElectricTimer : ElectricOutput
{
    public const float zPos = -2.03f;
    public float timeBeforeStart = 10;
    [Header("Only used if AlternateOnOff is on")]
    public float timeForOff = 5;
    public float timeForOn = 5;

    public bool startsActive;
    public bool alternateOnOff;
    public float firstTimeOffset;


    PurchaseGameobjectActivation purchaseGameObjectActivation;

    float startTime;
    float timeForNextAlternation;

    Text text;

    [HideInInspector]
    public float timePassedOnLastDisable;

    public void Awake()
    {
        Game.Audio.AudioManager.Intialize();

        transform.SetZ(zPos);

        text = GetComponentInChildren<Text>();
        // Alternating timers first wait out the starting phase's duration; others wait
        // timeBeforeStart.
        timeForNextAlternation = alternateOnOff ? startsActive ? timeForOn : timeForOff : timeBeforeStart;

    }

    public void OnDisable()
    {
        timePassedOnLastDisable = Time.time - startTime;
    }

    public void OnEnable()
    {
        startTime = Time.time - timePassedOnLastDisable;
    }

    public override void Start()
    {
        base.Start();
        // Start runs after OnEnable, so this start time replaces the one OnEnable set. A positive
        // firstTimeOffset delays the first countdown by that many seconds.
        startTime = Time.time + firstTimeOffset;
        currentState = startsActive;
    }

    public void Update()
    {
        float timePassed = (Time.time - startTime);

        // Rounds up and clamps at zero. Example: 2.3 s left shows as 3.
        int timeLeft = Mathf.CeilToInt(timeForNextAlternation - timePassed);
        if (timeLeft < 0) timeLeft = 0;
        text.text = SetTextMeshToGameTime.TimeToDate(timeLeft, true);

        if (timePassed > timeForNextAlternation)
        {
            currentState = !currentState;

            startTime = Time.time;

            // Example: alternating, with startsActive false, timeForOff 5 and timeForOn 3. The
            // timer is off for 5 s, on for 3 s, off for 5 s, and so on.
            timeForNextAlternation = alternateOnOff ? (currentState ? timeForOn : timeForOff) : timeBeforeStart;
            if (!alternateOnOff)
            {
                // Disabling here runs OnDisable, which stores an elapsed time near zero.
                enabled = false;
            }
        }

    }

    public void OnDrawGizmosSelected()
    {
        transform.SetZ(zPos);
    }
}
