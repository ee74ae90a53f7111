/*
 * At Start, launches the attached Rigidbody2D with the velocity
 * GameMath.FireVectorToHitTargetAtMinAngle gives for reaching pos, plus a fixed spin of 30.
 */
using Game.Animation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class SetVelToHitPosition : MonoBehaviour {
    private Rigidbody2D rigidBod;
    public Vector2 pos;
    void Start() {
        rigidBod = GetComponent<Rigidbody2D>();
        Vector2 delta = pos - (Vector2) transform.position;
        // The solver only sees a rightward delta; a leftward target is mirrored in, and the x
        // velocity is mirrored back.
        bool flipped = delta.x < 0;
        if (flipped) delta.x = -delta.x;
        float minAngle = 45 * Mathf.Deg2Rad;
        Vector2 vel = GameMath.FireVectorToHitTargetAtMinAngle(ref minAngle, delta);
        if(flipped)
            vel.x = -vel.x;
        rigidBod.velocity = vel;
        rigidBod.angularVelocity = 30;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(pos, 0.6f);
    }
}
