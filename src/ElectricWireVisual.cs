/*
 * Draws an electric wire between an output and an input as tiled line sprites joined by corner
 * sprites. Also defines WirePoint, a tree node holding a position and the points that follow it.
 * Each LateUpdate checks whether either end has moved. If one has, it builds a WirePoint tree
 * (from customWiring, or as a plain input-to-output pair), returns every pooled renderer, and
 * redraws. DrawWirePoint walks the tree, AddTravelPath turns each edge into a right-angled route
 * through a travel height, and ConstructWire places renderers along each polyline. While the wire
 * is on, the corner and line sprites cycle through their animation frames.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Versioning;

public partial class WirePoint
{
    /// <summary>
    /// Defaults to empty, so a point made with the parameterless constructor counts as an end of
    /// the wire.
    /// </summary>
    public WirePoint[] nextPoints = new WirePoint[0];
    public Vector2 pos;

    public WirePoint()
    {
    }
    public WirePoint(Vector2 pos)
    {
        this.pos = pos;
        nextPoints = new WirePoint[0];
    }
    public WirePoint(Vector2 pos, WirePoint[] nextPoints)
    {
        this.pos = pos;
        this.nextPoints = nextPoints;
    }
}

public partial class ElectricWireVisual : MonoBehaviour
{
    /// <summary>
    /// AddTravelPath routes over the top when the destination end is above this height, and
    /// underneath otherwise.
    /// </summary>
    public const float maxHeightForUndergroundTransport = 2f;
    public const float undergroundTravelHeight = -6;
    public const float overgroundTravelHeight = 9;

    public const float wiresZPos = -0.001f;

    static public List<ElectricWireVisual> wiresOrderedByXOfOutput;

    [HideInInspector]
    public Transform input;
    [HideInInspector]
    public Transform output;
    [HideInInspector]
    public List<SpriteRenderer> spriteRends;
    [HideInInspector]
    public List<SpriteRenderer> cornerSpriteRends;
    [HideInInspector]
    public List<SpriteRenderer> verticleSpriteRends;
    [HideInInspector]
    public List<float> cornerTimeOffset;
    [HideInInspector]
    public List<float> verticleTimeOffset;
    [HideInInspector]
    public float inputXOffset;
    /// <summary>
    /// Lane index. Each step shifts the travel height by one wireThickness.
    /// </summary>
    [HideInInspector]
    public int underGroundLane;
    [HideInInspector]
    public int overGroundLane;
    int numberOfCorners;

    public Sprite verticleSprite;
    public Sprite cornerSprite;
    public List<Sprite> verticleSpriteAnimation = null;
    public List<Sprite> cornerSpriteAnimation = null;
    [HideInInspector]
    public ElectricCustomWiring customWiring = null;
    bool animOn = true;

    public float framesPerSecond = 10;
    const float wireThickness = 0.375f;
    public Vector2 cornerDimensions, lineDimensions;
    [HideInInspector]
    public List<Vector2> startPointOffsets, endPointOffsets;
    Vector2 inputLastPos, outputLastPos;

    public ElectricWireVisual()
    {
        cornerDimensions = new Vector2(0.5f, 0.5f);
        lineDimensions = new Vector2(2f, 2f);
    }

    /// <summary>
    /// Parenting the wire under the output means the wire is destroyed along with the output.
    /// </summary>
    static public ElectricWireVisual Connect(Transform output, Transform input, bool startOn, ElectricCustomWiring customWiring = null)
    {
        ElectricWireVisual visual = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetWireVisual().GetComponent<ElectricWireVisual>();
        visual.transform.SetParent(output);
        visual.output = output;
        visual.input = input;
        visual.SetState(startOn);
        visual.customWiring = customWiring;

        if (wiresOrderedByXOfOutput == null)
        {
            wiresOrderedByXOfOutput = new List<ElectricWireVisual>();
        }

        return visual;
    }

    private void Awake()
    {
        spriteRends = new List<SpriteRenderer>();
        startPointOffsets = new List<Vector2>();
        endPointOffsets = new List<Vector2>();
    }

    private void Start()
    {
        // A tiny random depth, between 0 and 0.001, gives overlapping wires slightly different z
        // values.
        transform.SetZ(Random.Range(0f, 0.001f));
    }

    private void LateUpdate()
    {
        // Once either end is destroyed, the wire removes itself.
        if (!input || !output)
        {
            Destroy(gameObject);
            return;
        }

        Vector2 inputCurrentPos = input.position;
        Vector2 outputCurrentPos = output.position;
        // The layout is rebuilt only when an end has moved. Otherwise only the animation frames
        // below are updated.
        if (inputCurrentPos != inputLastPos || outputCurrentPos != outputLastPos)
        {
            inputLastPos = inputCurrentPos;
            outputLastPos = outputCurrentPos;
            WirePoint basePoint;
            if (customWiring)
            {
                basePoint = customWiring.GetWirePoint(output);
            }
            else
            {
                // Without custom wiring, the tree is the input with the output as its only child.
                // DrawWirePoint then routes from the output end toward the input.
                basePoint = new WirePoint(inputCurrentPos, new WirePoint[]
                {
                    new WirePoint (outputCurrentPos)
                });
            }
            ConstructWires(basePoint);
        }

        if (animOn)
        {
            float time = Time.time;
            for (int i = 0; i < cornerSpriteRends.Count; i++)
            {
                // The frame index is the whole part of (time + offset) × framesPerSecond, modulo
                // the frame count. Example: at 10 fps with 4 frames, 1.23 s gives 12.3 % 4 = 0.3,
                // which is frame 0.
                cornerSpriteRends[i].sprite = cornerSpriteAnimation[(int)(((time + cornerTimeOffset[i]) * (framesPerSecond)) % cornerSpriteAnimation.Count)];
            }

            for (int i = 0; i < verticleSpriteRends.Count; i++)
            {
                verticleSpriteRends[i].sprite = verticleSpriteAnimation[(int)(((time + verticleTimeOffset[i]) * (framesPerSecond)) % verticleSpriteAnimation.Count)];
            }
        }
    }

    Vector2 AddTravelPath(Vector2 fromPos, Vector2 toPos)
    {
        Vector2 wire1Pos = fromPos;
        // Shifts the source end sideways by inputXOffset wire thicknesses of 0.375 each.
        wire1Pos.x += inputXOffset * wireThickness;
        Vector2 wire2Pos = toPos;
        Vector2 outputToInputVector = wire1Pos - wire2Pos;

        List<Vector2> positions = new List<Vector2>();
        positions.Add(wire2Pos);

        // Only the destination's height chooses the route. Above 2, the wire travels at 9;
        // otherwise at -6. Either height is then raised by lane × 0.375.
        bool above = wire2Pos.y > maxHeightForUndergroundTransport;
        float travelHeight = above ? overgroundTravelHeight : undergroundTravelHeight;

        //set lane
        float lane = (above ? overGroundLane : underGroundLane) * wireThickness;
        travelHeight += lane;

        // Example: toPos (0,0), fromPos (10,5), lanes 0. The route is (0,0), (0,-6), (10,-6),
        // (10,5). A horizontal gap of 3 or less gives a single straight piece at toPos.x instead.
        if (Mathf.Abs(outputToInputVector.x) > 3)
        {
            //up
            positions.Add(new Vector2(wire2Pos.x, travelHeight));
            positions.Add(new Vector2(wire1Pos.x, travelHeight));
        }
        else
        {
            //flat
            //direct Pos
            wire1Pos.x = wire2Pos.x;
        }

        positions.Add(wire1Pos);

        ConstructWire(positions.ToArray());
        // Returns the end point after the offset or the snapping, so a caller can continue from
        // where the route actually ended.
        return wire1Pos;
    }

    private void FlushSpriteRends()
    {
        // Resetting the index makes GetSpriteRend hand out pooled renderers from the start again.
        // Unused renderers stay in the pool, deactivated.
        indexOfNextAvailableSpriteRend = 0;
        for (int i = 0; i < spriteRends.Count; i++)
        {
            spriteRends[i].gameObject.SetActive(false);
        }
        verticleSpriteRends.Clear();
        cornerSpriteRends.Clear();
        cornerTimeOffset.Clear();
        verticleTimeOffset.Clear();
    }

    int indexOfNextAvailableSpriteRend = 0;

    private SpriteRenderer GetSpriteRend()
    {
        if (indexOfNextAvailableSpriteRend >= spriteRends.Count)
        {
            // The pool grows on demand. Tiled mode lets a renderer's size set its length without
            // stretching the sprite.
            SpriteRenderer r = new GameObject(string.Empty).AddComponent<SpriteRenderer>();
            r.transform.SetParent(transform);
            r.drawMode = SpriteDrawMode.Tiled;
            r.size = lineDimensions;
            r.transform.SetLocalZ(wiresZPos);
            spriteRends.Add(r);
        }

        SpriteRenderer cachedSpriteRend = spriteRends[indexOfNextAvailableSpriteRend];

        cachedSpriteRend.gameObject.SetActive(true);

        indexOfNextAvailableSpriteRend++;

        return cachedSpriteRend;
    }

    void ConstructWires(WirePoint wirePoint)
    {
        FlushSpriteRends();
        DrawWirePoint(wirePoint);
    }

    void DrawWirePoint(WirePoint wirePoint)
    {

        // A custom layout without guidance is read as one chain that follows each first child,
        // capped at 1000 points, and is drawn as a single polyline. Branches other than the first
        // child are not drawn.
        if (customWiring && !customWiring.RequirestPathGuidness())
        {
            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i < 1000; i++)
            {
                points.Add(wirePoint.pos);
                if (wirePoint.nextPoints.Length > 0)
                {
                    wirePoint = wirePoint.nextPoints[0];
                }
                else
                {
                    break;
                }
            }
            ConstructWire(points.ToArray());
        }
        else
            for (int i = 0; i < wirePoint.nextPoints.Length; i++)
        {
            if (customWiring)
            { if (customWiring.RequirestPathGuidness())
                {

                    // With guided custom wiring, the route runs from the child to this point. The
                    // child then takes the route's end as its new position, so its own branches
                    // start there.
                    wirePoint.nextPoints[i].pos = AddTravelPath(wirePoint.nextPoints[i].pos, wirePoint.pos);
                }
            }
            else
            {
                // Without custom wiring, the route runs from this point to the child, and the
                // child's position is left unchanged.
                AddTravelPath(wirePoint.pos, wirePoint.nextPoints[i].pos);
            }
            // Recurses into the child, so every branch of the tree is drawn, depth first.
            DrawWirePoint(wirePoint.nextPoints[i]);
        }

    }

    void ConstructWire(Vector2[] points)
    {
        // n points make n-1 lines and n-2 corners. Example: 4 points give 3 lines, 2 corners and 5
        // renderers.
        int numberOfCorners = points.Length - 2;
        int numberOfVerticles = points.Length - 1;
        int numberOfRenders = numberOfCorners + numberOfVerticles;
        // Only the latest polyline's corner count is kept; SetState relies on this value.
        this.numberOfCorners = numberOfCorners;

        //set rends
        SpriteRenderer[] cornerSpriteRenders = new SpriteRenderer[numberOfCorners];
        SpriteRenderer[] verticleSpriteRenders = new SpriteRenderer[numberOfVerticles];

        for (int i = 0; i < numberOfRenders; i++)
        {
            // Corners are taken from the pool before lines, an order SetState depends on.
            if (i < numberOfCorners)
            {
                cornerSpriteRenders[i] = GetSpriteRend();
            }
            else
            {
                verticleSpriteRenders[i - numberOfCorners] = GetSpriteRend();
            }
        }

        Vector2[,] linePoints = new Vector2[numberOfVerticles, 2]; //[linenumber, pointnumber]
        for (int i = 0; i < numberOfVerticles; i++)
        {
            linePoints[i, 0] = points[i];
            linePoints[i, 1] = points[i + 1];
        }

        for (int i = 0; i < numberOfVerticles; i++)
        {
            Vector2 dirVector = linePoints[i, 1] - linePoints[i, 0];
            Vector2 shrink = Vector2.ClampMagnitude(dirVector, 0);
            if (i != numberOfVerticles - 1)
            {
                linePoints[i, 1] -= shrink;
            }
            if (i != 0)
            {
                linePoints[i, 0] += shrink;
            }
        }

        for (int i = 0; i < numberOfVerticles; i++)
        {
            Vector2 dirVector = linePoints[i, 1] - linePoints[i, 0];
            Vector2 verticlePlacement = linePoints[i, 0] + dirVector / 2;
            verticleSpriteRenders[i].transform.SetXY(verticlePlacement);
            // Rotates the line so its sprite's downward axis points along the segment. The tiled
            // height is set to the segment's length.
            verticleSpriteRenders[i].transform.SetZRot(-GameMath.SignedAngleBetween(Vector2.down, dirVector));
            verticleSpriteRenders[i].transform.SetZ(wiresZPos);
            verticleSpriteRenders[i].sprite = verticleSprite;
            verticleSpriteRenders[i].size = new Vector2(lineDimensions.x, dirVector.magnitude);

            // ConstructWire adds every offset as 0, so all pieces of a wire show the same
            // animation frame.
            verticleTimeOffset.Add(0);
        }

        for (int i = 0; i < numberOfCorners; i++)
        {
            Vector2 incommingVector = points[i + 1] - points[i];
            Vector2 outgoingVector = points[i + 2] - points[i + 1];
            // Each corner sits on an interior point and is turned to match the incoming direction.
            // flipY mirrors it when the angle from the incoming to the outgoing direction exceeds
            // 180.
            cornerSpriteRenders[i].transform.SetXY(points[i + 1]);
            cornerSpriteRenders[i].transform.SetZ(-0.011f);
            cornerSpriteRenders[i].transform.SetZRot(-GameMath.SignedAngleBetween(Vector2.right, incommingVector));
            cornerSpriteRenders[i].flipY = GameMath.SignedAngleBetween(incommingVector, outgoingVector) > 180f;
            cornerSpriteRenders[i].sprite = cornerSprite;
            cornerSpriteRenders[i].size = cornerDimensions;

            cornerTimeOffset.Add(0);
        }

        //adding to full list
        for (int i = 0; i < cornerSpriteRenders.Length; i++)
        {
            // Appending rather than replacing lets a branching tree add several polylines to the
            // same lists in one rebuild.
            cornerSpriteRends.Add(cornerSpriteRenders[i]);
        }

        for (int i = 0; i < verticleSpriteRenders.Length; i++)
        {
            verticleSpriteRends.Add(verticleSpriteRenders[i]);
        }
    }

    public void SetState(bool enabled)
    {
        animOn = enabled;
        // When the wire is off, animation stops and the pooled renderers get static sprites. The
        // first numberOfCorners renderers get the corner sprite and the rest get the line sprite,
        // matching the corners-first order of a single ConstructWire call.
        if (!animOn)
        {
            int i = 0;
            for (; i < numberOfCorners; i++)
            {
                spriteRends[i].sprite = cornerSprite;
            }
            for (; i < spriteRends.Count; i++)
            {
                spriteRends[i].sprite = verticleSprite;
            }
        }
    }
}
