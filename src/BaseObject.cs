/*
 * Clones its own object at a chosen x, keeping y, z and rotation, and reserves areaWidth world
 * units of level for spawners, shown as a green editor line.
 */
using UnityEngine;
using Game.AI;

public class BaseObject : MonoBehaviour
{
    public float areaWidth = 15;

    public virtual void SpawnBaseObject(float xPos)
    {
        Vector3 newPos = transform.position;
        newPos.x = xPos;
        Instantiate(gameObject, newPos, transform.rotation);
    }

    public virtual void OnDrawGizmos()
    {
        Vector3 scanTop = transform.position + Vector3.up * 10;
        Vector3 scanVec = Vector3.right * areaWidth / 2;
        Gizmos.color = Color.green;
        Gizmos.DrawLine(scanTop + scanVec, scanTop - scanVec);
    }
}
