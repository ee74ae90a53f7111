using UnityEngine;

public class FollowTarget : MonoBehaviour
{
    public Transform target;
    public float moveSpeed = 1;
    public float rotationSpeed = 0.5f;
	
	// Update is called once per frame
	void Update ()
    {
        // Spins by rotationSpeed degrees and moves by up to moveSpeed units each frame, not scaled
        // by deltaTime, so speed depends on frame rate.
        transform.Rotate(new Vector3(0, 0, rotationSpeed));
        transform.position = Vector3.MoveTowards(transform.position, target.position, moveSpeed);
	}

    public void Target(Transform realtarget)
    {
        target = realtarget;
    }

    public void Die()
    {
        Destroy(gameObject);
    }
}
