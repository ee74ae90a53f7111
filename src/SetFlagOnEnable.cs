/*
 * Once enabled, it waits two end-of-frame points, then places the flag of the FlagManager on this
 * object at xPos, optionally on the ground, and removes itself.
 */
using UnityEngine;

public class SetFlagOnEnable : MonoBehaviour
{
    public float xPos;
    public bool relative;
    public bool startOnTheGround;

    public float randomPos;

    void Awake()
    {
        // The jitter is applied once; xPos 10 with randomPos 2 gives a value from 8 to 12.
        xPos += Random.Range(-randomPos, randomPos);
    }

    void OnEnable()
    {
        StartCoroutine(DoNextFrame());
    }
    System.Collections.IEnumerator DoNextFrame()
    {
        // The waits give FlagManager's Awake and Start time to create and place the flag before
        // this x is applied.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        float currentLocalPos = xPos;
        if (relative)
        {
            currentLocalPos += transform.position.x;
        }
        FlagManager flagManager = GetComponent<FlagManager>();  
        flagManager.flag.transform.SetX(currentLocalPos);
        if (startOnTheGround)
        {
            flagManager.flag.transform.SetY(GroundSpriteCreator.groundYPosition);
        }
        // Syncs realXPos with the new x so a later drag or drop starts from here.
        flagManager.flag.UpdatePosition();
        if (flagManager.notForPlayer)
        {
            // Non-player flags then fall to ground height instead of their manager's height.
            flagManager.flag.ignoreLandableAreas = true;
        }
        // Removing the script makes the placement happen only once.
        Destroy(this);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Vector3 pos = transform.position;
        // Shows the target in the editor without the random jitter, which is only added in Awake.
        float currentLocalPos = xPos;
        if (relative)
        {
            currentLocalPos += transform.position.x;
        }
        pos.x = currentLocalPos;
        Gizmos.DrawWireSphere(pos, 0.5f);
    }
}
