/*
 * A trigger condition that holds once game time passes a moment picked at Start, between the
 * minimum and maximum seconds later.
 */
using UnityEngine;

public class NEventOnTimePassed : NEventTrigger {
    float triggerTime;

    public float minTimeToTrigger = 10, maxTimeToTrigger = 20;

    private void Start() {
        triggerTime = Random.Range(minTimeToTrigger, maxTimeToTrigger) + Time.time;
    }

    public override bool Triggerd() {
        return Time.time > triggerTime;
    }
}
