/*
 * Static physics helpers for units on a side-scrolling level. They give bunnies a radial push,
 * search left and right for the nearest bunny or unit, walk or teleport units out of a Bound1D
 * span, filter area queries by component, and measure signed x distances that take the wrap-around
 * path when CameraScriptLoopable.loopable is on. Level extents come from CameraScript and the
 * ground line from GroundSpriteCreator.groundYPosition, and each loop-aware method reads the
 * loopable flag at call time.
 */
using System.Collections.Generic;
using Game.AI;
using UnityEngine;

public static class AiHelper
{
    public const int numberOfCasts = 20;
    public const float topCastPointForAirSearch = 3.37f;
    public const float topCastPointForGroundSearch = -1.7f;

    /// <summary>
    /// Each bunny-layer rigidbody in radius gains power * (radius - distance) / radius of velocity
    /// pointing away from pos, so mass is ignored. With radius 4 and power 10, a body 1 unit away
    /// gains 7.5, and one exactly at pos gains nothing because a zero vector normalizes to zero.
    /// </summary>
    public static void AddExplosion(Vector2 pos,float radius,float power){
        Collider2D [] cols = Physics2D.OverlapCircleAll(pos,radius,LayerMasks.bunnyLayerMask);

        for(int i = 0; i < cols.Length;i++){

            if(cols[i].attachedRigidbody){      
                Vector2 force = (cols[i].attachedRigidbody.position - pos);

                force = force.normalized * (power * (radius - force.magnitude) / radius);

                cols[i].attachedRigidbody.velocity += force;
            }
        }
    }

    /// <summary>
    /// Returns the nearer hit of two thin boxes swept left and right from botPos, or a default
    /// RaycastHit2D that tests false when neither side hits; split first shifts the start point
    /// left.
    /// </summary>
    public static RaycastHit2D FindBunnyNearX(Vector2 botPos, float searchExtents,bool groundSearch = true,float split=0){
        botPos.y += 0.001f;

        float topRayCast = groundSearch ? topCastPointForGroundSearch : topCastPointForAirSearch; 
        // With numberOfCasts at 20, heightOfRay * 20 below equals topRayCast - groundYPosition,
        // and centring each box half that height above botPos.y makes it start at botPos.y and
        // reach upward.
        float heightOfRay = (topRayCast - GroundSpriteCreator.groundYPosition) / numberOfCasts;

        botPos.x -= split;

        Bound1D levelBound = CameraScript.levelBound;

        // On a looping level a side that misses is swept again from the opposite edge over the
        // distance left. With botPos.x three units past levelBound.min and searchExtents 10, the
        // left retry runs 7 units leftward from levelBound.max, and its hit distance is measured
        // from there.
        if(CameraScriptLoopable.loopable){
            float distToLeft = botPos.x - levelBound.min;
            float distToRight = levelBound.max - botPos.x;

            RaycastHit2D leftHit = Physics2D.BoxCast(new Vector2(botPos.x, botPos.y + heightOfRay * 20 / 2), new Vector2(0.01f, heightOfRay * 20), 0, Vector2.left , searchExtents, 8388864);            
            RaycastHit2D rightHit = Physics2D.BoxCast(new Vector2(botPos.x, botPos.y + heightOfRay * 20 / 2), new Vector2(0.01f, heightOfRay * 20), 0, Vector2.right, searchExtents, 8388864);

            if(!leftHit && distToLeft < searchExtents){
                float tempSearchExtents = searchExtents - distToLeft;

                leftHit = Physics2D.BoxCast(new Vector2(levelBound.max, botPos.y + heightOfRay  * 20 / 2), new Vector2(0.01f, heightOfRay * 20), 0, Vector2.left, tempSearchExtents, 8388864);
            }

            if(!rightHit && distToRight < searchExtents){
                float tempSearchExtents = searchExtents - distToRight;

                rightHit = Physics2D.BoxCast(new Vector2(levelBound.min, botPos.y + heightOfRay * 20 / 2), new Vector2(0.01f, heightOfRay * 20), 0, Vector2.right, tempSearchExtents, 8388864);
            }

            if(leftHit && rightHit){
                return leftHit.distance < rightHit.distance ? leftHit : rightHit;
            }

            if(leftHit){
                return leftHit;
            }
            if(rightHit){
                return rightHit;
            }

        }else{
            RaycastHit2D leftHit = Physics2D.BoxCast(new Vector2(botPos.x, botPos.y + heightOfRay * 20 / 2), new Vector2(0.01f, heightOfRay * 20), 0, Vector2.left , searchExtents, 8388864);            
            RaycastHit2D rightHit = Physics2D.BoxCast(new Vector2(botPos.x, botPos.y + heightOfRay * 20 / 2), new Vector2(0.01f, heightOfRay * 20), 0, Vector2.right, searchExtents, 8388864);

            if(leftHit && rightHit){
                return leftHit.distance < rightHit.distance ? leftHit : rightHit;
            }

            if(leftHit){
                return leftHit;
            }
            if(rightHit){
                return rightHit;
            }
        }

        return new RaycastHit2D();
    }

    /// <summary>
    /// Returns bunny-layer colliders in two scanHeight-tall rectangles cornered at botPos, reaching
    /// searchExtents left and right. The arrays are unsorted and ignore wrapping, and a collider
    /// straddling botPos.x can be in both.
    /// </summary>
    public static BunnyScan GetBunniesNearX(Vector2 botPos, float searchExtents, float scanHeight = 5){
        botPos.y += 0.001f;

        float topRayCast = botPos.y + searchExtents; 

        BunnyScan toRet = new BunnyScan
        {
            leftScan = Physics2D.OverlapAreaAll(botPos,botPos + new Vector2(-searchExtents,scanHeight),LayerMasks.bunnyLayerMask),
            rightScan = Physics2D.OverlapAreaAll(botPos,botPos + new Vector2(searchExtents,scanHeight),LayerMasks.bunnyLayerMask)
        };

        return toRet;
    }

    /// <summary>
    /// Casts along the ground line in each direction against the soldier mask and returns the
    /// nearer hit's UnitMovement. Ties go left, and the result is null when nothing is hit or the
    /// hit object lacks the component.
    /// </summary>
    public static Game.AI.UnitMovement FindUnitNearestTo(float point, float maxRange = 999999)
    {
        RaycastHit2D scanRight = Physics2D.Raycast(new Vector2(point, GroundSpriteCreator.groundYPosition),Vector2.right,maxRange,LayerMasks.soldierMask);
        RaycastHit2D scanLeft = Physics2D.Raycast(new Vector2(point, GroundSpriteCreator.groundYPosition),Vector2.left, maxRange, LayerMasks.soldierMask);

        if(scanLeft && scanRight){
            if(scanRight.distance < scanLeft.distance){
                return scanRight.transform.GetComponent<UnitMovement>();
            }else{
                return scanLeft.transform.GetComponent<UnitMovement>();
            }
        }

        if(!scanLeft && !scanRight)
        {
            return null;
        }

        if(scanRight){
            return scanRight.transform.GetComponent<UnitMovement>();
        }else{
            return scanLeft.transform.GetComponent<UnitMovement>();
        }
    }

    /// <summary>
    /// Units found between yPos and yPos + 2 walk out toward the nearer side of bound.center, with
    /// units exactly at the centre going right, and each is flagged forcedMovement. The result is
    /// true only when the query is empty, so colliders without UnitMovement still make it false.
    /// </summary>
    public static bool ForceUnitsOutOF(Bound1D bound, float yPos=GroundSpriteCreator.groundYPosition){
        Collider2D [] units = bound.CheckForObjects(LayerMasks.normalUnitsAndCowLayers, yPos + 2f, yPos);
        if(units.Length != 0){            
            for(int i = 0; i < units.Length; i++){
                UnitMovement checkMovement;
                if(checkMovement = units[i].GetComponent<UnitMovement>()){
                    float point = checkMovement.transform.position.x;
                    if(bound.center > point){
                        checkMovement.MoveLeft();
                    }else{
                        checkMovement.MoveRight();
                    }
                    checkMovement.forcedMovement = true;
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Places each normal unit just beyond the bound edge on its side of the centre, keeping its y.
    /// For a bound from 10 to 20 and a unit at 17 with a box 1 wide, x becomes 20 + 1 + 0.1 = 21.1.
    /// The trail is laid while the unit is still at its old x.
    /// </summary>
    public static void TeleportUnitsOutOfArea(Bound1D bound, float yPos = GroundSpriteCreator.groundYPosition){
        List<UnitMovement> unitMovements = GetUnitsInArea(bound, yPos);
        for(int i = 0; i < unitMovements.Count; i++){
            Bound1D movingBox = unitMovements[i].box.GetBound1D();
            Vector2 point = new Vector2(0f, unitMovements[i].transform.position.y);

            if(unitMovements[i].transform.position.x > bound.center){
                point.x = bound.max + movingBox.width + 0.1f;
            }else{
                point.x = bound.min - movingBox.width - 0.1f;
            }

            UnitTeleportTrail.LeaveTrail(unitMovements[i].spriteRend, point);
            unitMovements[i].transform.SetX(point.x);
        }
    }

    /// <summary>
    /// Uses a band 0.5 tall and normal unit layers only, whereas the cow-including version below
    /// uses a band 2 tall; colliders without UnitMovement are dropped.
    /// </summary>
    public static List<UnitMovement> GetUnitsInArea(Bound1D bound, float yPos = GroundSpriteCreator.groundYPosition){
        Collider2D [] units = bound.CheckForObjects(LayerMasks.normalUnitsLayers, yPos + 0.5f, yPos);
        List<UnitMovement> toRet = new List<UnitMovement>();
        for(int i = 0; i < units.Length; i++){
            UnitMovement checkMovement = units[i].GetComponent<UnitMovement>();
            if(checkMovement != null){
                toRet.Add(checkMovement);
            }

        }

        return toRet;
    }

    public static List<UnitMovement> GetUnitsInAreaIncludingCow(Bound1D bound, float yPos = GroundSpriteCreator.groundYPosition){
        Collider2D [] units = bound.CheckForObjects(LayerMasks.normalUnitsAndCowLayers, yPos + 2f, yPos);
        List<UnitMovement> toRet = new List<UnitMovement>();
        for(int i = 0; i < units.Length; i++){
            UnitMovement checkMovement = units[i].GetComponent<UnitMovement>();
            if(checkMovement != null){
                toRet.Add(checkMovement);
            }

        }

        return toRet;
    }

    /// <summary>
    /// Keeps the MiniMapIcon of each collider in rect whose iconType is among types. The break adds
    /// a collider once however many types match, yet an object with two colliders in rect is added
    /// twice.
    /// </summary>
    public static List<MiniMapIcon> GetUnitTypesInArea(Rect rect, params MiniMapIcon.MiniMapIconType [] types){
        Collider2D [] areaContents = GameMath.CheckForObjects(rect, 268440576);

        List<MiniMapIcon> containedUnits = new List<MiniMapIcon>();

        for(int i = 0; i < areaContents.Length; i++){
            MiniMapIcon checkUnit = areaContents[i].GetComponent<MiniMapIcon>();
            if(checkUnit != null){
                for(int j = 0; j < types.Length; j ++){
                    if(types[j] == checkUnit.iconType){
                        containedUnits.Add(checkUnit);
                        break;
                    }
                }
            }   
        }

        return containedUnits;
    }

    public static DropScript [] GetDropScriptsInArea(Bound1D bound){
        Collider2D [] cols = bound.CheckForObjects(LayerMasks.flagMask);
        // One slot per flag-mask collider, so a slot is null when that object has no DropScript.
        DropScript [] drops = new DropScript[cols.Length];
        for(int i = 0; i < drops.Length; i++){
            drops[i] = cols[i].GetComponent<DropScript>();
        }

        return drops;
    }


    public static List<DropScript> GetDropScriptsInArea(Bound1D bound, FlagManager.FlagType flagType){
        Collider2D [] cols = bound.CheckForObjects(LayerMasks.flagMask);
        List<DropScript> drops = new List<DropScript>();
        for(int i = 0; i < cols.Length; i++){
            DropScript checkDrop = cols[i].GetComponent<DropScript>();
            if(checkDrop && checkDrop.flagManager.type == flagType) { 
                drops.Add(checkDrop);
            }
        }

        return drops;        
    }

    /// <summary>
    /// Signed x distance when forced to travel one way, wrapping through the far edge on a looping
    /// level. With minXPos 0 and maxXPos 100, 90 to 10 rightward is (100 - 90) + (10 - 0) = 20, and
    /// 10 to 90 leftward is (0 - 10) + (90 - 100) = -20. Equal start and end give a full loop, 100
    /// or -100. Without looping the direction is ignored.
    /// </summary>
    public static float DeltaAssumingDirection(float start,float end, bool towardsRight){
        if(CameraScriptLoopable.loopable)
        {
            if(towardsRight)
            {
                if(start < end)
                {
                    return end - start;
                }else{
                    return CameraScript.maxXPos - start + (end - CameraScript.minXPos);
                }
            }else{
                if(start > end){
                    return end - start;
                }else{
                    return CameraScript.minXPos - start + (end - CameraScript.maxXPos);
                }
            }
        }else
        {
            return end - start;
        }
    }

    /// <summary>
    /// Returns {leftward, rightward} signed distances: the direct delta fills the slot matching its
    /// sign and the wrapped distance fills the other, so equal points give 0 and a full rightward
    /// loop. Without looping both slots hold the direct delta.
    /// </summary>
    public static float[] DeltaFromBothSides(float start , float end)
    {
        float delta = end - start;
        if(CameraScriptLoopable.loopable)
        {
            float[] toRet = new float[2];

            if(delta > 0){
                toRet[0] = CameraScript.minXPos - start + (end - CameraScript.maxXPos);
                toRet[1] = delta;
            }else{
                toRet[0] = delta;
                toRet[1] = CameraScript.maxXPos - start + (end - CameraScript.minXPos);
            }

            return toRet;
        }else
        {
            return new float[2]{delta,delta};
        }
    }

    /// <summary>
    /// The result may fall outside the level: in a 0 to 100 level, going from 95 toward 5 the delta
    /// is +10, giving 105, the copy of 5 just past the right edge.
    /// </summary>
    public static float NearestVersionOfPoint(float fromPoint, float toPoint){
        return fromPoint + FastestDeltaToPoint(fromPoint,toPoint);
    }

    /// <summary>
    /// Returns the shorter of the direct and wrapped paths, signed so that rightward is positive,
    /// after passing local copies of both points through LoopPos. From 95 to 5 in a 0 to 100 level,
    /// the direct path is -90 and the wrapped path is 5 + 5 = 10, so +10 comes back. Ties take the
    /// wrapped path, and equal points give 0.
    /// </summary>
    public static float FastestDeltaToPoint(float fromPoint, float toPoint)
    {
        if(CameraScriptLoopable.loopable)
        {
            CameraScriptLoopable.LoopPos(ref fromPoint);
            CameraScriptLoopable.LoopPos(ref toPoint);

            Bound1D levelBound = CameraScript.levelBound;

            if(toPoint < fromPoint)
            {
                float potentialDelta = toPoint - fromPoint;
                float otherDelta = (toPoint - levelBound.min) + (levelBound.max - fromPoint);
                
                if(otherDelta > -potentialDelta){
                    return potentialDelta;
                }else{
                    return otherDelta;
                }

            }else{
                float potentialDelta = toPoint - fromPoint;
                float otherDelta = (fromPoint - levelBound.min) + (levelBound.max - toPoint);

                if(otherDelta > potentialDelta){
                    return potentialDelta;
                }else{
                    return  -otherDelta;
                }
            }

        }else{
            return toPoint - fromPoint;
        }
    }

    public static BoxCollider2D GetMovementBlock()
    {
        // The new object sits unparented at the world origin; the offset raises the 2-tall
        // collider so it stands on that origin rather than being centred on it.
        BoxCollider2D toRet = new GameObject("block").AddComponent<BoxCollider2D>();

        toRet.gameObject.layer = LayerMasks.layerIndexOfMovementBlock;

        toRet.size = movementBlockerSize;
        toRet.offset = movementBlockerOffset;

        return toRet;
    }

    public static Vector2 movementBlockerSize = new Vector2(0.05f,2f);
    /// <summary>
    /// Static initializers run in textual order, so this sees movementBlockerSize already set. It
    /// is computed only once, so later changes to the public size leave the offset unchanged.
    /// </summary>
    static Vector2 movementBlockerOffset = new Vector2(0f,movementBlockerSize.y/2f);
    
    /// <summary>
    /// OnPreDestroy reaches go and all its children before Destroy, which takes effect at the end
    /// of the frame; DontRequireReceiver lets objects without a handler pass silently.
    /// </summary>
    public static void GameDestroy(GameObject go){ 
        go.BroadcastMessage("OnPreDestroy",SendMessageOptions.DontRequireReceiver);
        GameObject.Destroy(go);
    }

    public struct BunnyScan{
        public Collider2D [] leftScan;
        public Collider2D [] rightScan;
    }
}
