/*
 * A trigger condition on the total bunny count; the comparisons are strict, so with a threshold of
 * 10 "over" needs 11, "under" needs 9, and 10 meets neither.
 */
using UnityEngine;

public class NEventOnPopulationOverUnder : NEventTrigger {
    public int populationTrigger;
    [Header("If false triggers when under population trigger")]
    public bool triggerWhenOverPopulationTrigger;

    public override bool Triggerd() {
        int numberOfBunniesAlive = BunnyManager.numberOfBunniesOfAllTypes;
        return triggerWhenOverPopulationTrigger ? numberOfBunniesAlive > populationTrigger : numberOfBunniesAlive < populationTrigger;
    }
}
