/*
 * Extends the panicking unit so that, with hideOnPanick set, panic sends it running to a hiding
 * spot instead of fleeing. StartGoingToHiding aims the run just short of the spot and sets
 * StartHiding as the arrival action; StartHiding turns off normal movement and animation and
 * glides the unit onto the exact spot each physics step.
 */
using Game.Animation;
using UnityEngine;

public partial class PanicHideableUnit : PanicableUnit
{
    [System.Serializable]
    public partial class HidingLocation
    {
        public Transform parent;
        public float distToJump;
        public Vector3 localHidingPos;
    }

    private LoopedPartAnimation hidingAnimation;
    private Vector3 hidingPos;

    public HidingLocation hidingLocation;
    
    public bool hideOnPanick = true;
    public override void Awake()
    {
        base.Awake();
        hidingAnimation = GetComponent<LoopedPartAnimation>();
    }

    private Vector2 GetWorldHidingLocation()
    {
        if (hidingLocation.parent == null)
        {
            // The fallback parent is stored, so later calls, gizmo drawing included, keep using
            // it.
            hidingLocation.parent = transform.parent;
            if (hidingLocation.parent == null)
            {
                // With no parent at all, localHidingPos is used as world coordinates.
                return hidingLocation.localHidingPos;
            }
        }
        
        return hidingLocation.parent.TransformPoint(hidingLocation.localHidingPos);
    }

    public override void Panicked()
    {

        if (hideOnPanick)
        {
            StartGoingToHiding();
        }
        else
        {
            base.Panicked();
        }
    }
    
    public void StartGoingToHiding()
    {
        float currentPos = transform.position.x;
        actionOnReach = StartHiding;
        hidingPos = GetWorldHidingLocation();
        walkingTarget = hidingPos.x;
        // Example: spot at x 10, unit at x 4, distToJump 2: the unit runs to x 8, staying on its
        // own side of the spot.
        if (walkingTarget < currentPos)
        {
            walkingTarget += hidingLocation.distToJump;
        }
        else
        {
            walkingTarget -= hidingLocation.distToJump;
        }
        
        StartRunning();
    }

    public void StartHiding()
    {
        hidingAnimation.enabled = true;
        
        //go infront of the current layer;
        transform.SetZ(walkingAreaParent.transform.position.z-0.01f);
        
        hidingAnimation.Restart();
        spriteAnim.enabled = false;
        // From here on MoveTowardsHidingSpot alone changes the position.
        unitMovement.enabled = false;

        updateFunction = MoveTowardsHidingSpot;
    }

    public void MoveTowardsHidingSpot()
    {
        // Moves up to 5 units per second in x and y toward the spot recorded when the run began; z
        // is kept.
        transform.SetXY(Vector2.MoveTowards(transform.position,hidingPos, Time.deltaTime*5));
    }

    public override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();
        
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube((Vector2)GetWorldHidingLocation(),Vector3.one*0.2f);
    }
}
