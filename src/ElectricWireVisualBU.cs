/*
 * Lays out a wire between an output and an input using five fixed renderers: two vertical pieces,
 * one horizontal travel piece and two corners. Each wire claims a lane from static counters the
 * first time it is laid out. The counters reset when a level starts, through the
 * PlayerScript.AddOnLevelStart hook. An output below -1.55 is routed along an underground line,
 * and any other output along an overground line. RestructureWire repositions all five pieces
 * whenever either end moves. While the wire is on, every piece shows the same looping animation
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Runtime.Versioning;

public partial class ElectricWireVisualBU : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance. Each new wire takes the current value and then increments it.
    /// </summary>
    static public int overGroundWireNextLane = 0;
    static public int underGroundWireNextLane = 0;
    public const float maxHeightForUndergroundTransport = -1.55f;
    static public List<ElectricWireVisual> wiresOrderedByXOfOutput = null;

    public Transform output;
    public Transform input;

    public SpriteRenderer verticleWire1;
    public SpriteRenderer verticleWire2;
    public SpriteRenderer horizontalTravelWire;
    public SpriteRenderer corner1;
    public SpriteRenderer corner2;

    public float framesPerSecond;
    public Sprite verticleDisabled;
    public Sprite cornerDisabled;
    public Sprite[] verticleLoopAnim;
    public Sprite[] cornerLoopAnim;

    bool animOn = true;

    public const float undergroundTravelHeight = -7.25f;
    public const float airTravelHeight = 5f;
    public const float wireThickness = 5;

    /// <summary>
    /// -1 means no lane has been claimed yet. Once claimed, the lane is kept for later rebuilds.
    /// </summary>
    int underGroundLane = -1;
    int overGroundLane = -1;
    Vector2 outputLastPos, inputLastPos;

    public ElectricWireVisualBU()
    {
        // These far-off starting positions make the first LateUpdate count as a move for ends
        // anywhere else, so the wire is laid out at once.
        outputLastPos = new Vector2(999999, 999999);
        inputLastPos = new Vector2(999999, 999999);
        // LateUpdate uses this value as seconds per frame, so 0.1 gives ten frames a second.
        framesPerSecond = 0.1f;
    }

    static public void OnLevelReset()
    {
        overGroundWireNextLane = 0;
        underGroundWireNextLane = 0;
    }

    static public ElectricWireVisual Connect(Transform output, Transform input, bool startOn)
    {
        ElectricWireVisual visual = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetWireVisual().GetComponent<ElectricWireVisual>();
        visual.output = output;
        visual.input = input;
        visual.SetState(startOn);

        if (wiresOrderedByXOfOutput == null)
        {
            wiresOrderedByXOfOutput = new List<ElectricWireVisual>();
        }

        return visual;
    }
    public void Awake()
    {
        PlayerScript.AddOnLevelStart(OnLevelReset);
    }
    private void LateUpdate()
    {
        if (animOn)
        {
            // Example: framesPerSecond 0.1, time 1.25 s and 6 frames give 12.5 % 6 = 0.5, which is
            // frame 0. The corners use the same index, so cornerLoopAnim needs at least as many
            // frames as verticleLoopAnim.
            int frameIndex = (int)((Time.time * (1 / framesPerSecond)) % (verticleLoopAnim.Length));
            verticleWire1.sprite = verticleLoopAnim[frameIndex];
            verticleWire2.sprite = verticleLoopAnim[frameIndex];
            horizontalTravelWire.sprite = verticleLoopAnim[frameIndex];
            corner1.sprite = cornerLoopAnim[frameIndex];
            corner2.sprite = cornerLoopAnim[frameIndex];
        }

        // The animation runs before this check. Once either end is gone, the wire removes itself.
        if (!input || !output)
        {
            Destroy(gameObject);
            return;
        }

        Vector2 inputCurrentPos = input.position;
        Vector2 outputCurrentPos = output.position;
        if (inputCurrentPos != inputLastPos || outputCurrentPos != outputLastPos)
        {
            inputLastPos = inputCurrentPos;
            outputLastPos = outputCurrentPos;
            RestructureWire();
        }
    }

    void RestructureWire()
    {
        Vector2 endpos = input.position;
        Vector2 startpos = output.position;
        Vector2 distanceEndsVector = (endpos - startpos);

        //If under X
        if (startpos.y < maxHeightForUndergroundTransport)
        {
            //set lane
            if (underGroundLane == -1)
            {
                underGroundLane = underGroundWireNextLane;
                underGroundWireNextLane += 1;
            }
            // Each underground lane sits one wire width (5 × 0.0625 = 0.3125) above the previous
            // one. Example: lane 2 travels at -6.625.
            float lineYPos = undergroundTravelHeight + underGroundLane * (wireThickness * 0.0625f);
            float wire1size = lineYPos - startpos.y;
            float wire2size = lineYPos - endpos.y;

            verticleWire1.transform.SetXY(startpos.x, lineYPos + 1);
            verticleWire2.transform.SetXY(endpos.x, lineYPos + 1);
            verticleWire1.flipY = true;
            verticleWire2.flipY = false;
            verticleWire1.size = new Vector2(2, wire1size + 1);
            verticleWire2.size = new Vector2(2, -wire2size - 1);

            // The horizontal piece starts one unit from the output, toward the input, and is 2
            // units shorter than the gap.
            horizontalTravelWire.transform.SetXY(startpos.x + 1 * Mathf.Sign(distanceEndsVector.x), lineYPos);
            horizontalTravelWire.flipY = distanceEndsVector.x > 0;
            horizontalTravelWire.size = new Vector2(-2, Mathf.Abs(distanceEndsVector.x) - 2);

            corner1.flipY = true;
            corner2.flipY = true;

            corner1.transform.SetXY(startpos.x + Mathf.Sign(distanceEndsVector.x) * 2 / 2, lineYPos);
            corner2.transform.SetXY(endpos.x, lineYPos + 1);
            // Runs from left to right and from right to left mirror and rotate the corners
            // differently.
            if (distanceEndsVector.x > 0)
            {
                corner1.flipX = false;
                corner2.flipX = false;
                corner1.transform.SetZRot(-90);
                corner2.transform.SetZRot(0);
            }
            else
            {

                corner1.flipX = true;
                corner2.flipX = true;
                corner1.transform.SetZRot(90);
                corner2.transform.SetZRot(0);
            }
        }
        else
        {
            //set lane
            if (overGroundLane == -1)
            {
                overGroundLane = overGroundWireNextLane;
                overGroundWireNextLane += 1;
            }
            // Overground lanes stack downward from 5. Example: lane 1 travels at 4.6875.
            float lineYPos = airTravelHeight - overGroundLane * (wireThickness * 0.0625f);
            float wire1size = lineYPos - startpos.y;
            float wire2size = lineYPos - endpos.y;

            // True when the travel line is above that end. This decides the corner flips and the
            // second corner's rotation.
            bool wire1Above0 = wire1size > 0;
            bool wire2Above0 = wire2size > 0;

            verticleWire1.transform.SetXY(startpos.x, startpos.y);
            verticleWire2.transform.SetXY(endpos.x, endpos.y);
            verticleWire1.flipY = false;
            verticleWire2.flipY = true;
            // Each vertical piece is shortened by one unit on the side of the travel line.
            verticleWire1.size = new Vector2(2, wire1size - 1 * Mathf.Sign(wire1size));
            verticleWire2.size = new Vector2(2, -wire2size+1 * Mathf.Sign(wire2size));

            horizontalTravelWire.transform.SetXY(startpos.x + 1 * Mathf.Sign(distanceEndsVector.x), lineYPos);
            horizontalTravelWire.flipY = distanceEndsVector.x > 0;
            horizontalTravelWire.size = new Vector2(-2, Mathf.Abs(distanceEndsVector.x) - 2);

            corner1.flipY = false;
            corner2.flipY = false;

            corner1.transform.SetXY(startpos.x + Mathf.Sign(distanceEndsVector.x) * 2 / 2, lineYPos);
            // The second corner sits one unit from the travel line, on the input's side.
            corner2.transform.SetXY(endpos.x, lineYPos - 1 * Mathf.Sign(wire2size));
            if (distanceEndsVector.x > 0)
            {
                corner1.flipX = !wire1Above0;
                corner2.flipX = !wire2Above0;
                corner1.transform.SetZRot((90));
                corner2.transform.SetZRot(wire2Above0 ? 0 : 180);
            }
            else
            {

                corner1.flipX = wire1Above0;
                corner2.flipX = wire2Above0;
                corner1.transform.SetZRot(-90);
                corner2.transform.SetZRot(wire2Above0 ? 0 : 180);
            }
        }
    }

    public void SetState(bool enabled)
    {
        animOn = enabled;
        // When the wire is off, all five pieces switch to the disabled sprites and LateUpdate
        // stops animating them.
        if (!animOn)
        {
            verticleWire1.sprite = verticleDisabled;
            verticleWire2.sprite = verticleDisabled;
            horizontalTravelWire.sprite = verticleDisabled;
            corner1.sprite = cornerDisabled;
            corner2.sprite = cornerDisabled;
        }
    }
}
