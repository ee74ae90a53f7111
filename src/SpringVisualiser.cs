/*
 * Draws a ManualSpring's predicted launch arc down to ground level as a LineRenderer, and destroys
 * itself when PreGameScreen releases.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.STATICS;

public class SpringVisualiser : MonoBehaviour 
{
    LineRenderer lineRend;
    private void DestroyOnRelease()
    {
        Destroy(gameObject);
    }
    void Awake () 
    {
        lineRend = GetComponent<LineRenderer>();
        PreGameScreen.AddOnRelease(DestroyOnRelease);
    }

    public void UpdateLine(ManualSpring manualSpring, Color col)
    {
        Vector2 targetPos = new Vector2(manualSpring.box.bounds.center.x, manualSpring.box.bounds.min.y);
        Ray2D springDirRay = new Ray2D(manualSpring.transform.position, manualSpring.arm.up);
        // The arc starts at the box's half width along the arm's up direction from the spring's
        // position.
        Vector2 springPos = springDirRay.GetPoint(manualSpring.box.bounds.extents.x);
        Vector2 currentPos = springPos;
        Vector2 currentVel = manualSpring.pushVector();
        Vector2 gravity = Physics2D.gravity;
        float yTargetPlatform = GroundSpriteCreator.groundYPosition;
        float timeToReachTarget = GameMath.TimeToReachY(yTargetPlatform - transform.position.y, currentVel.y);
        var lines = new List<Vector3>();
        // The time to ground is split into 70 steps, e.g. 1.4 s gives 0.02 s. Up to 100 points are
        // added while above half a unit under ground, updating position before velocity.
        float deltaStep = timeToReachTarget / 70.0f;
        for(int i = 0; i< 100 && currentPos.y > yTargetPlatform - .5f; i++)
        {
            lines.Add(new Vector3(currentPos.x, currentPos.y, transform.position.z));
            currentPos += currentVel * deltaStep;
            currentVel += gravity * deltaStep;
        }

        lineRend.positionCount = lines.Count;
        lineRend.SetPositions(lines.ToArray());
        lineRend.material.color = col;
    }
}
