/*
 * Horizontal perches that bird flocks can land on, plus a sampler over their segments. Each
 * BirdStandingArea adds itself to a static list in Awake and leaves it in OnDestroy. targetPoints
 * gathers every registered perch overlapping a search window around an x, clips its segment to
 * that window and wraps the pieces in an AreaScan. AreaScan's randomPoint then picks a point
 * weighted by segment length.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class AreaScan
{
    public Line[] lines;
    public float totalLength;
    public Bound1D scanArea;

    public AreaScan(Line[] lines)
    {
        this.lines = lines;
        totalLength = 0;
        for (int i = 0; i < lines.Length; i++)
        {
            totalLength += lines[i].length;
        }
    }

    public Vector2 randomPoint
	{
		get
		{
            // Walks the draw down the lines. With lengths 4 and 6 and a draw of 5: 5-4=1, then
            // 1-6=-5, so the second line gets PointAlong(5). With no lines the loop is skipped and
            // Vector2.zero comes back.
            float length = Random.Range(0, totalLength);
            foreach (Line line in lines)
            {
                length -= line.length;
                if(length < 0)
                {
                    return line.PointAlong(-length);
                }
			}
            return Vector2.zero;
        }
	}
}

public partial class BirdStandingArea : MonoBehaviour
{
    public static List<BirdStandingArea> birdStandingAreas;

    [HideInInspector]
    public float size;

    [HideInInspector]
    public Bound1D areaBound;
    [HideInInspector] public Vector3 leftPoint, rightPoint;

    public static AreaScan targetPoints(float xRandomArea, float searchRadius = 15)
    {
        List<Line> lines = new List<Line>();
        Bound1D searchBound = Bound1D.PosWidth(xRandomArea, searchRadius);
        
        foreach (BirdStandingArea sittingArea in birdStandingAreas)
        {
            // Bounds are rebuilt on every query, so perches that moved or rotated are seen without
            // any extra call.
            sittingArea.RecalculateBounds();
            if (searchBound.Intersects(sittingArea.areaBound))
            {
                Line l = new Line(sittingArea.leftPoint, sittingArea.rightPoint);
                l.ClampBetweenX(searchBound);
                lines.Add(l);
            }
        }
        return new AreaScan(lines.ToArray()) { scanArea = Bound1D.PosWidth(xRandomArea, searchRadius) };
    }

    public void RecalculateBounds()
    {
        Vector3 pos = transform.position;
        // The segment runs from pos-right*scale.x to pos+right*scale.x. At x=10 with scale 3 and
        // no rotation that is 7..13, with size 6.
        Vector3 sizedRight = transform.right * transform.localScale.x;

        leftPoint = pos - sizedRight;
        rightPoint = pos + sizedRight;

        size = transform.localScale.x * 2;

        // A rotation can put rightPoint left of leftPoint; ordering the two keeps areaBound's min
        // below its max.
        if (rightPoint.x > leftPoint.x)
        {
            areaBound = new Bound1D(leftPoint.x, rightPoint.x);
        }
        else
        {
            areaBound = new Bound1D(rightPoint.x, leftPoint.x);
        }
    }
    private void OnDrawGizmosSelected()
    {
        Vector3 pos = transform.position;
        Vector3 sizedRight = transform.right * transform.localScale.x;
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(pos - sizedRight, pos + sizedRight);
    }

    private void Awake()
    {
        if (birdStandingAreas == null)
        {
            birdStandingAreas = new List<BirdStandingArea>();
        }
        birdStandingAreas.Add(this);
    }

    private void OnDestroy()
    {
        birdStandingAreas.Remove(this);
    }
}
