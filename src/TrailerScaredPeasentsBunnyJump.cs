/*
 * Jump replaces the attached Rigidbody2D's velocity with jumpVel, discarding its current motion.
 */
using Game.Animation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class TrailerScaredPeasentsBunnyJump : MonoBehaviour
{
    public Vector2 jumpVel;

    public void Jump()
    {
        GetComponent<Rigidbody2D>().velocity = jumpVel;
    }
}
