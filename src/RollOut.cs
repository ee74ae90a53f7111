/*
 * Starts disabled. Once enabled, it turns off its collider, removes a child EatableCarrotPerson,
 * and rises at upwardsVel every physics step.
 */
using UnityEngine;

public class RollOut : MonoBehaviour
{
    public float upwardsVel;

    public void Awake()
    {
        enabled = false;
    }

    public void Start()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        Destroy(GetComponentInChildren<EatableCarrotPerson>());
    }

    public void FixedUpdate()
    {
        transform.position += Vector3.up * upwardsVel * Time.deltaTime;
    }

}
