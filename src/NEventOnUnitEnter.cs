/*
 * A trigger condition that holds when a unit of a listed type is inside the scan rect around this
 * object. The unit may also need an upgrader of at least a given level.
 */
using System.Collections.Generic;
using UnityEngine;

//Triggers when a unit of one of the given types enters this area
public class NEventOnUnitEnter : NEventTrigger {

    public List<MiniMapIcon.MiniMapIconType> triggeringUnits;
    [Header("If lvl <= -1 than it doesn't require an upgrader")]
    public int minLevelToTrigger = -1;

    public Rect scanRect = new Rect(-3, -3, 6, 6); 

    public override bool Triggerd() {
        Rect worldCheckLocation = scanRect.TransformToWorld(transform);
        List<MiniMapIcon> units = AiHelper.GetUnitTypesInArea(worldCheckLocation, triggeringUnits.ToArray());
        // Units without an upgrader are skipped here. With a minimum of 2, a level 1 and a level 3
        // unit together pass because of the level 3.
        if (minLevelToTrigger >= 0) {
            for (int x = 0; x < units.Count; x++) {
                if (units[x].unitUpgrader && units[x].unitUpgrader.level >= minLevelToTrigger) {
                    return units.Count != 0;
                }
            }
            return false;
        }
        return units.Count != 0;
    }

    public override void OnDrawGizmosSelected() {
        base.OnDrawGizmosSelected();
        Gizmos.color = Color.green;
        scanRect.TransformToWorld(transform).DrawGizmos();
    }
}
