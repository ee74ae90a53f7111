/*
 * A pickup that falls to the ground while loose, attaches to a touching bunny with a Health
 * component that isn't already carrying one, and drops off again when that bunny dies. AttachTo
 * and BunnyDeath switch between the two states and tell each PickupChild through OnConnect and
 * OnDisconnect.
 */
using UnityEngine;
using Game.AI;
using Game.STATICS;

public class BunnyPickup : MonoBehaviour
{
    public Vector3 localPos;
    [HideInInspector]
    public Collider2D coll;
    public PickupChild[] pickupChildren;
    public float fallSpeed = 4;

    void Awake()
    {
        pickupChildren = GetComponentsInChildren<PickupChild>();
        coll = GetComponent<Collider2D>();
        // Starts in the loose state: unparented, collider on, every child told it is disconnected.
        BunnyDeath();
    }

    private void FixedUpdate()
    {
        // Only a loose pickup falls; a carried one moves with its parent.
        if (transform.parent == null)
        {
            // Inside FixedUpdate deltaTime is the fixed step, so fallSpeed 4 with a 0.02 s step
            // drops 0.08 units per step, stopping at the ground height.
            float fall = fallSpeed * Time.deltaTime;
            Vector3 previousPos = transform.position;
            previousPos.y -= fall;
            if (previousPos.y < GroundSpriteCreator.groundYPosition)
            {
                previousPos.y = GroundSpriteCreator.groundYPosition;
            }
            transform.position = previousPos;
        }
    }


    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Unity still sends trigger messages to a disabled component, so this check is needed.
        if (!enabled)
            return;

        Health hop = coll.GetComponent<Health>();
        // A bunny that already has a BunnyPickup under it is skipped, so it doesn't take a second
        // one.
        if (hop!= null && !hop.GetComponentInChildren<BunnyPickup>()) 
        {
            AttachTo(hop);
        }

    }
    private void AttachTo(Health bunny)
    {
        // Hooking onDeath is what makes the pickup drop and fall when its carrier dies.
        bunny.onDeath.AddListener(BunnyDeath);
        transform.SetParent(bunny.transform);
        transform.localPosition = localPos;
        // The field is used here, not the trigger parameter of the same name; turning it off stops
        // the carried pickup from causing further attaches.
        coll.enabled = false;
        foreach (PickupChild chil in pickupChildren)
        {
            chil.OnConnect();
        }
    }
    private void BunnyDeath()
    {
        transform.SetParent(null);
        coll.enabled = true;
        foreach (PickupChild chil in pickupChildren)
        {
            chil.OnDisconnect();
        }
    }
}
