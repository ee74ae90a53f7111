/*
 * Queues confetti from this object's position along its up axis, fifteen pieces per requested
 * shot.
 */
using UnityEngine;

public class ConfettiGun : MonoBehaviour {
    public float speed;
    public void Fire(int amount) {
        for (int i = 0; i < amount; i++) {
            BashMesh.BunnyShoot(transform.position, transform.up * speed);
        }
    }

}
