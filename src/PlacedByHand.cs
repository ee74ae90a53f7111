/*
 * Hides its object at Start and queues a hand slap at its current position. The slap's event
 * reactivates the object when the hand reaches it.
 */
using Game.EndScreen;
using UnityEngine;
using UnityEngine.Events;

public class PlacedByHand : MonoBehaviour
{
    public bool fromRight;
    private void Start()
    {
        UnityEvent evant = new UnityEvent();
        evant.AddListener(() =>
        {
            gameObject.SetActive(true);
        });

        Slap slap = new Slap(evant, transform.position, fromRight);
        HandScript.SlapPoint(slap);

        gameObject.SetActive(false);
    }

    void Update()
    {
        
    }

    void mo()
    {
        gameObject.SetActive(true);
    }
}
