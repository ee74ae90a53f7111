using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A span on the x axis, from min to max. Used for level, camera, pit and unit extents, and for
/// physics checks over the span between two heights.
/// </summary>
[System.Serializable]
public struct Bound1D
{
    public float min;
    public float max;

    /// <summary>
    /// Heights used by the physics checks when the caller gives none: tall enough to cover the
    /// whole level, so only the x span decides what is found.
    /// </summary>
    const float defaultCheckTop = 1000f;
    const float defaultCheckBottom = -1000f;

    public Bound1D(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    /// <summary>
    /// The smallest bound that holds every bound given, e.g. (0,1) and (3,4) give (0,4).
    /// </summary>
    public Bound1D(params Bound1D[] bounds)
    {
        min = bounds[0].min;
        max = bounds[0].max;
        for (int i = 1; i < bounds.Length; i++)
        {
            min = Mathf.Min(min, bounds[i].min);
            max = Mathf.Max(max, bounds[i].max);
        }
    }

    /// <summary>
    /// Setting the center moves the bound and keeps its width.
    /// </summary>
    public float center
    {
        get { return (min + max) / 2f; }
        set
        {
            float halfWidth = width / 2f;
            min = value - halfWidth;
            max = value + halfWidth;
        }
    }

    /// <summary>
    /// Setting the width keeps the center, e.g. (0,4) with width 2 becomes (1,3).
    /// </summary>
    public float width
    {
        get { return max - min; }
        set
        {
            float c = center;
            min = c - value / 2f;
            max = c + value / 2f;
        }
    }

    /// <summary>
    /// A bound of the given full width centred on pos.
    /// </summary>
    public static Bound1D PosWidth(float pos, float width)
    {
        return new Bound1D(pos - width / 2f, pos + width / 2f);
    }

    public bool Intersects(Bound1D bound)
    {
        return min <= bound.max && bound.min <= max;
    }

    public bool Intersects(float posx)
    {
        return posx >= min && posx <= max;
    }

    /// <summary>
    /// True when area lies wholly inside this bound.
    /// </summary>
    public bool Encapsulates(Bound1D area)
    {
        return area.min >= min && area.max <= max;
    }

    /// <summary>
    /// The overlap of the two bounds; when they do not overlap min ends up above max.
    /// </summary>
    public Bound1D Intersection(Bound1D other)
    {
        return new Bound1D(Mathf.Max(min, other.min), Mathf.Min(max, other.max));
    }

    /// <summary>
    /// The given bound expressed as fractions of this one, 0 at min and 1 at max.
    /// </summary>
    public Bound1D NormalisedIntersection(Bound1D intersecion)
    {
        return new Bound1D((intersecion.min - min) / width, (intersecion.max - min) / width);
    }

    /// <summary>
    /// This bound grown to reach x.
    /// </summary>
    public Bound1D Include(float x)
    {
        return new Bound1D(Mathf.Min(min, x), Mathf.Max(max, x));
    }

    public float ClampInBound(float x)
    {
        return Mathf.Clamp(x, min, max);
    }

    /// <summary>
    /// 0 at min, 1 at max, clamped to that range.
    /// </summary>
    public float NormalizedPos(float x)
    {
        return Mathf.InverseLerp(min, max, x);
    }

    public float RandomPoint()
    {
        return Random.Range(min, max);
    }

    /// <summary>
    /// Signed distance from the bound to x: 0 inside, negative left of min, positive right of max.
    /// </summary>
    public float Delta(float x)
    {
        if (x < min)
            return x - min;
        if (x > max)
            return x - max;
        return 0;
    }

    /// <summary>
    /// Signed gap between the two bounds: 0 when they overlap, negative when other lies to the
    /// left, positive when it lies to the right.
    /// </summary>
    public float Delta(Bound1D other)
    {
        if (other.max < min)
            return other.max - min;
        if (other.min > max)
            return other.min - max;
        return 0;
    }

    /// <summary>
    /// The parts of this bound not covered by any of the gaps, left to right. For example
    /// (0,10) split by (2,3) and (6,7) gives (0,2), (3,6) and (7,10).
    /// </summary>
    public Bound1D[] SplitBounds(Bound1D[] gaps)
    {
        List<Bound1D> sorted = new List<Bound1D>(gaps);
        sorted.Sort((a, b) => a.min.CompareTo(b.min));

        List<Bound1D> pieces = new List<Bound1D>();
        float start = min;
        for (int i = 0; i < sorted.Count; i++)
        {
            if (sorted[i].max <= start || sorted[i].min >= max)
                continue;
            if (sorted[i].min > start)
                pieces.Add(new Bound1D(start, sorted[i].min));
            start = Mathf.Max(start, sorted[i].max);
        }
        if (start < max)
            pieces.Add(new Bound1D(start, max));
        return pieces.ToArray();
    }

    /// <summary>
    /// Treats this bound as local x values of parent and returns it in world x. A mirrored parent
    /// gives the ends swapped back into order.
    /// </summary>
    public Bound1D FromLocalSpace(Transform parent)
    {
        float a = parent.TransformPoint(new Vector3(min, 0)).x;
        float b = parent.TransformPoint(new Vector3(max, 0)).x;
        return new Bound1D(Mathf.Min(a, b), Mathf.Max(a, b));
    }

    /// <summary>
    /// Treats this bound as world x values and returns it in the local x of trans.
    /// </summary>
    public Bound1D FromWorldSpace(Transform trans)
    {
        float a = trans.InverseTransformPoint(new Vector3(min, 0)).x;
        float b = trans.InverseTransformPoint(new Vector3(max, 0)).x;
        return new Bound1D(Mathf.Min(a, b), Mathf.Max(a, b));
    }

    /// <summary>
    /// Every collider on the mask overlapping the area from min to max in x and from min to max
    /// in y (the height arguments). Without heights the whole level height is checked.
    /// </summary>
    public Collider2D[] CheckForObjects(LayerMask layerToCheck, float max = defaultCheckTop, float min = defaultCheckBottom)
    {
        return Physics2D.OverlapAreaAll(new Vector2(this.min, min), new Vector2(this.max, max), layerToCheck);
    }

    /// <summary>
    /// One collider on the mask inside the span over the whole level height, or null.
    /// </summary>
    public Collider2D CheckForObject(int layerMask)
    {
        return Physics2D.OverlapArea(new Vector2(min, defaultCheckBottom), new Vector2(max, defaultCheckTop), layerMask);
    }

    /// <summary>
    /// Draws the span as a line at height y with a short tick at each end.
    /// </summary>
    public void GizmosDraw(float y = 0)
    {
        Gizmos.DrawLine(new Vector3(min, y), new Vector3(max, y));
        Gizmos.DrawLine(new Vector3(min, y - 0.25f), new Vector3(min, y + 0.25f));
        Gizmos.DrawLine(new Vector3(max, y - 0.25f), new Vector3(max, y + 0.25f));
    }
}
