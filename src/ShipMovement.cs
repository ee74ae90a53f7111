/*
 * Moves the boat along x toward targetPos, within lakeBounds, in each physics step. xPos holds the
 * position and is written to the rigidbody. While moving, the boat carries bunnies standing in its
 * friction rect and parents falling flags in its path. It opens a VariableShipGate side and
 * switches the ShipController gate colliders when docked at either end of the lake, and closes
 * them otherwise.
 */
using UnityEngine;

public class ShipMovement : MonoBehaviour
{
    [HideInInspector]
    public bool moveLeft;
    public Pit pit;

    [HideInInspector]
    public SpriteRenderer spriteRend;

    const float zPos = 0.85f;

    public float speed = 10;
    public float frictionForce = 3;

    public Rect frictionRect = new Rect(-5, 2, 10, 2);

    public Rect worldFrictionRect
    {
        get
        {
            return new Rect(transform.TransformPoint(frictionRect.position), transform.TransformVector(frictionRect.size));
        }
    }

    [HideInInspector]
    public Rigidbody2D rigidBod;

    [HideInInspector]
    public VariableShipGate shipGate;

    [HideInInspector]
    public ShipController shipControl;

    [HideInInspector]
    public Bound1D fullPitBound;

    [HideInInspector]
    public Bound1D lakeBounds;

    [HideInInspector]
    public float targetPos;


    [HideInInspector]
    public ShipModule shipModule;

    float xPos;

    void Awake()
    {
        shipControl = GetComponentInParent<ShipController>();
    }

    void Start()
    {
        // Shrinks the pit bound so the gate's enclosed edges meet the pit edges at each end. With
        // the ship at x 0, a gate area of -4..4 and a pit of -50..50, lakeBounds becomes -46..46.
        fullPitBound = lakeBounds = Bound1D.PosWidth(pit.transform.position.x, pit.transform.lossyScale.x);

        rigidBod = GetComponent<Rigidbody2D>();
        spriteRend = GetComponent<SpriteRenderer>();
        shipGate = GetComponentInChildren<VariableShipGate>();
        shipModule = GetComponent<ShipModule>();

        xPos = transform.position.x;

        Bound1D gateBoundary = shipGate.enclosdArea;
        lakeBounds.min += transform.position.x - gateBoundary.min;
        lakeBounds.max += transform.position.x - gateBoundary.max;

        transform.SetZ(zPos);
    }

    /// <summary>
    /// Docked means within 0.01 of the lake end on the same side of the lake centre as the ship.
    /// </summary>
    public bool docked => Mathf.Abs(xPos - (nearLeftSide ? lakeBounds.min : lakeBounds.max)) < 0.01f;
    public bool nearLeftSide => (transform.position.x - lakeBounds.center) < 0;
    void FixedUpdate()
    {
        var deltaX = targetPos - xPos;

        // Limits the step to speed times deltaTime, then to the room left in lakeBounds. With
        // speed 10 and deltaTime 0.02, the step is at most 0.2, or 0.1 if only 0.1 remains before
        // max.
        var clampedDelta = Mathf.Clamp(deltaX, -speed * Time.deltaTime, speed * Time.deltaTime);
        var finalDelta = Mathf.Clamp(clampedDelta, lakeBounds.min - xPos, lakeBounds.max - xPos);

        if (shipModule)
            shipModule.UpdateAnimations(finalDelta);

        if (Mathf.Abs(finalDelta) < 0.01f) //Ship has arrived
        {
            // When stopped at a dock, opens the side facing that shore and disables the controller
            // gate on that side only, so units can cross there.
            if (docked)
            {
                shipGate.OpenSide(nearLeftSide);

                if (nearLeftSide)
                {
                    shipControl.leftGate.enabled = false;
                    shipControl.rightGate.enabled = true;
                }
                else
                {
                    shipControl.rightGate.enabled = false;
                    shipControl.leftGate.enabled = true;
                }
            }
            else
                shipGate.CloseSides();

            return;
        }

        if (docked)
        {
            // When leaving a dock, units must first be cleared from the gate. If AiHelper reports
            // none were forced out, the ship waits this step.
            bool forcedOutOfGate = shipControl.ForceUnitsOutOfGate(nearLeftSide);
            if (!forcedOutOfGate) return;
        }

        shipGate.CloseSides();

        shipControl.rightGate.enabled = true;
        shipControl.leftGate.enabled = true;
        shipGate.leftSide.enabled = true;
        shipGate.rightSide.enabled = true;

        Rect rect = worldFrictionRect;
        Ray2D ray = new Ray2D();
        // The ray starts at the trailing edge of the friction rect and covers the rect width plus
        // this step's travel, so it reaches any flag the boat passes over. Every hit is expected
        // to carry a DropScript.
        ray.origin = new Vector3(finalDelta > 0 ? rect.xMin : rect.xMax, transform.position.y + 0.2f);
        ray.direction = finalDelta < 0 ? Vector2.left : Vector2.right;

        RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction, Mathf.Abs(finalDelta) + rect.width, LayerMasks.flagMask);

        for (int i = 0; i < hits.Length; i++)
        {
            DropScript dropScript = hits[i].collider.GetComponent<DropScript>();
            if (dropScript.dropping)
                dropScript.transform.SetParent(transform);
        }
        xPos += finalDelta;
        // Uses the rect from before xPos changed.
        Collider2D[] carried = Physics2D.OverlapAreaAll(rect.min, rect.max, LayerMasks.bunnyLayerMask);

        if (Mathf.Abs(finalDelta) > 0.01f)
        {
            for (int i = 0; i < carried.Length; i++)
            {
                var rb = carried[i].attachedRigidbody;
                var vel = rb.velocity;

                if (finalDelta < 0)
                {
                    // A carried body's velocity is eased toward the ship's step only when it lags
                    // behind the ship's direction of travel. Every overlapped body is also shifted
                    // by finalDelta so it rides along.
                    if (vel.x > finalDelta)
                        vel.x = Mathf.MoveTowards(vel.x, clampedDelta, frictionForce * Time.deltaTime);
                }
                else
                {
                    if (vel.x < finalDelta)
                        vel.x = Mathf.MoveTowards(vel.x, clampedDelta, frictionForce * Time.deltaTime);
                }

                rb.velocity = vel;
                rb.position += new Vector2(finalDelta, 0);
            }
        }

        var position = rigidBod.position;
        position.x = xPos;
        rigidBod.position = position;

        // Opens the side given by moveLeft when docked, and closes both sides otherwise.
        if (shipGate && docked)
            shipGate.OpenSide(moveLeft);
        else
            shipGate.CloseSides();
    }

    public void SetSailTarget(bool left)
    {
        // Aims at lakeBounds.min or max and passes the direction on to the network controller once
        // GetVisualCopy has created it.
        targetPos = left ? lakeBounds.min : lakeBounds.max;

        if (shipControl && shipControl.networkShipController != null)
            shipControl.networkShipController.SetDirection(left);
    }
    public void SetMoveDirection(bool left)
    {
        // Closes the gate only on a real change of direction.
        if (left != moveLeft)
        {
            moveLeft = left;
            shipGate.CloseSides();
        }
    }
    public void AlternateMoveDirection()
    {
        SetMoveDirection(!moveLeft);
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireCube(worldFrictionRect.center, worldFrictionRect.size);
    }
}
