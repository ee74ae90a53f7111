using UnityEngine;

/*
 * 
 * TeleportTo is a Component that moves its object to the targetPos vector specified.
 * it will do so on Start.
 * 
 * */

public class TeleportTo : MonoBehaviour
{
    public Vector3 targetPos;
    public bool maintainZ = true;


    // Use this for initialization
    void Start()
    {
        if(maintainZ)
        {
            // Keeps the current z so the draw depth does not change.
            targetPos.z = transform.position.z;
        }
        transform.position = targetPos;
    }


    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(targetPos, new Vector3(1, 0.15f, 0.1f));
    }
}
