/*
 * Moves a witch in response to soldiers. Each physics tick it checks a trigger range for anything
 * on the soldier layer. Awake converts the trigger range, the anger range and the hide point from
 * the parent's local space to world x. While a soldier is present, the witch walks to a random
 * point in the anger range. Otherwise it returns to the hide point.
 */
using Game.AI;
using UnityEngine;
using UnityEngine.Events;

public class WitchControl1 : MonoBehaviour
{
    [System.Serializable]
    public struct AngerVariables
    {
        public Bound1D angerArea;
        public float hiddenArea;
        public Bound1D triggerArea;
    }

    [HideInInspector]
    public UnitMovement unitMovement;
    public AngerVariables angerVariables;

    [HideInInspector]
    public float worldHidePoint;
    [HideInInspector]
    public Bound1D worldAngerArea;
    [HideInInspector]
    public Bound1D worldTriggerArea;

    void Awake()
    {
        unitMovement = GetComponent<UnitMovement>();
        worldHidePoint = transform.parent.TransformPoint(new Vector3(angerVariables.hiddenArea, 0)).x;
        worldAngerArea = angerVariables.angerArea.FromLocalSpace(transform.parent);
        worldTriggerArea = angerVariables.triggerArea.FromLocalSpace(transform.parent);
    }

    void FixedUpdate()
    {
        bool col = worldTriggerArea.CheckForObject(LayerMasks.soldierMask) != null;

        if (col)
        {
            // A new anger point is picked only when the target is still the hide point. That keeps
            // one point per alert, and after arriving the witch waits there for as long as
            // soldiers remain.
            if (unitMovement.targetXPosition == worldHidePoint)
            {
                unitMovement.targetXPosition = worldAngerArea.RandomPoint();
            }
        }
        else
        {
            unitMovement.targetXPosition = worldHidePoint;
        }

        unitMovement.MoveTowardsTarget();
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

        Bound1D area2 = angerVariables.triggerArea.FromLocalSpace(transform.parent);

        Gizmos.color = Color.red;
        area2.GizmosDraw(-3.9223762f);
    }
}
