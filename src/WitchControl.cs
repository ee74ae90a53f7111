/*
 * Moves a witch between a hide point and a random point in an anger range. Awake converts both
 * from the parent's local space to world x. While triggered is false, the witch walks to the hide
 * point. Once triggered, it heads into the anger range. Within 0.1 units of its target, it plays
 * the cast animation and sets the shop owner panicking. Movement stops while cast plays. Return
 * clears triggered, which sends the witch back into hiding.
 */
using Game.AI;
using Game.Animation;
using UnityEngine;
using UnityEngine.Events;

public class WitchControl : MonoBehaviour
{
    [System.Serializable]
    public struct AngerVariables
    {
        public Bound1D angerArea;
        public float hiddenArea;
    }

    [HideInInspector]
    public UnitMovement unitMovement;
    public AngerVariables angerVariables;

    [HideInInspector]
    public float worldHidePoint;
    [HideInInspector]
    public Bound1D worldAngerArea;

    [HideInInspector]
    public bool triggered;

    [HideInInspector]
    public SpriteAnimation spriteAnim;

    public IceCreamShopOwner shopOwner;

    void Awake()
    {
        unitMovement = GetComponent<UnitMovement>();
        spriteAnim = GetComponent<SpriteAnimation>();
        worldHidePoint = transform.parent.TransformPoint(new Vector3(angerVariables.hiddenArea, 0)).x;
        worldAngerArea = angerVariables.angerArea.FromLocalSpace(transform.parent);
    }

    void FixedUpdate()
    {
        if (spriteAnim.currentlyPlaying == null || spriteAnim.currentlyPlaying.id != "cast")
        {
            if (triggered)
            {
                // Matching the hide point marks the first triggered tick. This means one anger
                // point is chosen and kept until the witch reaches it, instead of being re-rolled
                // every tick.
                if (unitMovement.targetXPosition == worldHidePoint)
                {
                    unitMovement.targetXPosition = worldAngerArea.RandomPoint();
                }

                if (Mathf.Abs(unitMovement.targetXPosition - transform.position.x) < 0.1f)
                {
                    spriteAnim.PlayAnimationPart("cast");
                    shopOwner.StartPanicking();
                }
            }
            else
            {
                unitMovement.targetXPosition = worldHidePoint;
            }

            unitMovement.MoveTowardsTarget();
        }
        else
        {
            // While casting, the sprite is held unflipped.
            spriteAnim.spriteRend.flipX = false;
        }
    }

    public void Return()
    {
        triggered = false;
    }

    private void OnDrawGizmosSelected()
    {
        Bound1D area = angerVariables.angerArea.FromLocalSpace(transform.parent);

        Gizmos.color = Color.red;
        area.GizmosDraw(transform.position.y);

        Gizmos.color = Color.green;
        Vector3 point = transform.parent.TransformPoint(new Vector3(angerVariables.hiddenArea, 0));

        Gizmos.DrawLine(point + Vector3.down, point + Vector3.up);

        Gizmos.color = Color.green;
    }
}
