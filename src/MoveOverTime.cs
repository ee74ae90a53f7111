using UnityEngine;

public class MoveOverTime : MonoBehaviour
{
    public Vector3 vel = new Vector3();

    // Update is called once per frame
    void Update()
    {
        // Velocity in world units per second, affected by time scale.
        transform.position += vel * Time.deltaTime;
    }
}
