/*
 * A trigger condition that holds while any collider matching the given layer mask is inside the
 * scan rect around this object, or, with onBunnyEnter false, while none is.
 */
using UnityEngine;
using UnityEngine.Events;

//triggers when the player controlled bunny enters (or exits)
public class NEventOnBunnyEnterExit : NEventTrigger {
    [Header("if false on bunny exit")]
    public bool onBunnyEnter = true;

    public Rect scanRect = new Rect(-3, -3, 6, 6);

    public override bool Triggerd() {
        Rect worldCheckLocation = scanRect.TransformToWorld(transform);
        Collider2D[] playerObjects = GameMath.CheckForObjects(worldCheckLocation, 8388864);
        return onBunnyEnter ? playerObjects.Length != 0 : playerObjects.Length == 0;
    }

    public override void OnDrawGizmosSelected() {
        base.OnDrawGizmosSelected();
        Gizmos.color = Color.red;
        scanRect.TransformToWorld(transform).DrawGizmos();
    }
}
