/*
 * Drives the boat's visuals. Crab animations switch by movement direction. UpdateBoatSize sets the
 * width of the middle sprite and its collider and places the crabs at the ends. It also fixes the
 * vertical span of the VariableShipGate sides and fits ShipMovement's friction rect to the gate's
 * enclosed area.
 */
using UnityEngine;

public class ShipModule : MonoBehaviour
{
    [System.Serializable]
    public class CrabSettings
    {
        public Collider2D crabColl;
        public LoopedAnimation crabSleepingAnim;
        public LoopedAnimation crabMovingAnimation;

        [HideInInspector]
        public bool previouslyMoving;

        /// <summary>
        /// Toggles objects only when the moving state changes. previouslyMoving starts false, so a
        /// first call with false leaves the scene's initial active states untouched.
        /// </summary>
        public void UpdateMovementDirection(bool moving)
        {
            if (moving == previouslyMoving)
                return;

            crabSleepingAnim.gameObject.SetActive(!moving);
            crabMovingAnimation.gameObject.SetActive(moving);

            previouslyMoving = moving;
        }
    }

    public CrabSettings leftCrab;
    public CrabSettings rightCrab;

    public SpriteRenderer boatMiddle;


    public void UpdateAnimations(float movingDirection)
    {
        // A magnitude under 0.0001 puts both crabs to sleep. A positive direction animates only
        // the right crab, and a negative one only the left.
        if (Mathf.Abs(movingDirection) < 0.0001f)
        {
            leftCrab.UpdateMovementDirection(false);
            rightCrab.UpdateMovementDirection(false);
        }
        else
        {
            bool right = movingDirection > 0;
            rightCrab.UpdateMovementDirection(right);
            leftCrab.UpdateMovementDirection(!right);
        }
    }

    /// <summary>
    /// With width 6, the middle sprite and its collider become 6 wide, centred at local zero, and
    /// the crabs sit at local x of -3 and +3.
    /// </summary>
    public void UpdateBoatSize(float width)
    {
        if (boatMiddle)
        {
            var size = boatMiddle.size;
            size.x = width;
            boatMiddle.size = size;
            boatMiddle.transform.localPosition = Vector3.zero;

            var coll = boatMiddle.GetComponent<BoxCollider2D>();
            if (coll)
            {
                var collSize = coll.size;
                collSize.x = width;
                coll.size = collSize;
            }
        }
        if (leftCrab.crabColl)
            leftCrab.crabColl.transform.localPosition = new Vector3(-width / 2, 0);
        if (rightCrab.crabColl)
            rightCrab.crabColl.transform.localPosition = new Vector3(width / 2, 0);

        ShipMovement shipMovement = GetComponent<ShipMovement>();
        VariableShipGate gate = GetComponent<VariableShipGate>();

        if (gate)
        {
            gate.leftSide.SetVerticleBound(new Bound1D(GroundSpriteCreator.groundYPosition, GroundSpriteCreator.groundYPosition + AiHelper.movementBlockerSize.y));
            gate.rightSide.SetVerticleBound(new Bound1D(GroundSpriteCreator.groundYPosition, GroundSpriteCreator.groundYPosition + AiHelper.movementBlockerSize.y));

            gate.leftSide.transform.localScale = Vector3.one;
            gate.rightSide.transform.localScale = Vector3.one;
        }

        // The friction rect takes the width of the gate's enclosed area and is centred at local x
        // 0, keeping its height and y. This step reads gate, so it needs a VariableShipGate on
        // this object.
        if (shipMovement)
        {
            Bound1D boundary = gate.enclosdArea;
            Rect rect = shipMovement.frictionRect;
            rect.size = new Vector2(boundary.width, rect.size.y);
            rect.center = new Vector2(0, rect.center.y);
            shipMovement.frictionRect = rect;
        }
    }
}
