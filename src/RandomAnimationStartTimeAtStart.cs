/*
 * Adds a random 0 to 2 seconds to the sibling LoopedAnimation's startTime, once.
 */
using UnityEngine;

public class RandomAnimationStartTimeAtStart : MonoBehaviour
{
    
    void Start()
    {
        GetComponent<LoopedAnimation>().startTime += Random.Range(0f,2f);
    } 
}
