/*
 * On start, invokes exactly one of two events, chosen by a random roll against chanceOfHappening.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventOnRandom : MonoBehaviour
{
    [Range(0,1)] //1 is 100%, 0.2 is 20%
    [Header("1 is 100%, 0.2 is 20%")]
    [SerializeField] float chanceOfHappening = .5f;
    public UnityEvent ifAboveChance;
    public UnityEvent ifBelowChance;

    void Start()
    {
        // The roll is in 0 to 1. With chance .5, a roll of .7 calls ifAboveChance. With chance 1,
        // ifBelowChance always runs.
        if (Random.value > chanceOfHappening)
        {
            ifAboveChance.Invoke();
        }
        else
        {
            ifBelowChance.Invoke();
        }
    }
}
