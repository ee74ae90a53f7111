using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Extension methods used all over the project: setting single transform components, sprite and
/// collider sizes through Bound1D, rect and camera helpers, and child handling.
/// </summary>
public static class Extentions
{
    #region transform position
    public static void SetX(this Transform trans, float x)
    {
        Vector3 pos = trans.position;
        pos.x = x;
        trans.position = pos;
    }

    public static void SetY(this Transform trans, float y)
    {
        Vector3 pos = trans.position;
        pos.y = y;
        trans.position = pos;
    }

    public static void SetZ(this Transform trans, float z)
    {
        Vector3 pos = trans.position;
        pos.z = z;
        trans.position = pos;
    }

    /// <summary>
    /// Sets world x and y, keeping z.
    /// </summary>
    public static void SetXY(this Transform trans, Vector2 xy)
    {
        trans.position = new Vector3(xy.x, xy.y, trans.position.z);
    }

    public static void SetXY(this Transform trans, float x, float y)
    {
        trans.position = new Vector3(x, y, trans.position.z);
    }

    public static void SetLocalX(this Transform trans, float x)
    {
        Vector3 pos = trans.localPosition;
        pos.x = x;
        trans.localPosition = pos;
    }

    public static void SetLocalY(this Transform trans, float y)
    {
        Vector3 pos = trans.localPosition;
        pos.y = y;
        trans.localPosition = pos;
    }

    public static void SetLocalZ(this Transform trans, float z)
    {
        Vector3 pos = trans.localPosition;
        pos.z = z;
        trans.localPosition = pos;
    }

    /// <summary>
    /// Sets local x and y, keeping local z.
    /// </summary>
    public static void SetLocalXY(this Transform trans, Vector2 xy)
    {
        trans.localPosition = new Vector3(xy.x, xy.y, trans.localPosition.z);
    }
    #endregion

    #region transform rotation and scale
    public static void SetZRot(this Transform trans, float angle)
    {
        Vector3 euler = trans.eulerAngles;
        euler.z = angle;
        trans.eulerAngles = euler;
    }

    public static void SetLocalZRot(this Transform trans, float angle)
    {
        Vector3 euler = trans.localEulerAngles;
        euler.z = angle;
        trans.localEulerAngles = euler;
    }

    public static void SetXScale(this Transform trans, float x)
    {
        Vector3 scale = trans.localScale;
        scale.x = x;
        trans.localScale = scale;
    }

    public static void SetYScale(this Transform trans, float y)
    {
        Vector3 scale = trans.localScale;
        scale.y = y;
        trans.localScale = scale;
    }

    /// <summary>
    /// Mirrors along x when flip is true (negative x scale), unmirrors otherwise; the size stays.
    /// </summary>
    public static void SetXFlip(this Transform trans, bool flip)
    {
        Vector3 scale = trans.localScale;
        scale.x = flip ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
        trans.localScale = scale;
    }

    public static void SetYFlip(this Transform trans, bool flip)
    {
        Vector3 scale = trans.localScale;
        scale.y = flip ? -Mathf.Abs(scale.y) : Mathf.Abs(scale.y);
        trans.localScale = scale;
    }

    /// <summary>
    /// Turns about z so that the local up points at target, then adds angleOffset degrees (90
    /// points the local right at it).
    /// </summary>
    public static void LookAt2D(this Transform trans, Vector2 target, float angleOffset)
    {
        Vector2 dir = target - (Vector2)trans.position;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90f + angleOffset;
        trans.SetZRot(angle);
    }
    #endregion

    #region children
    /// <summary>
    /// The topmost parent of the hierarchy, or the transform itself.
    /// </summary>
    public static Transform SuperParent(this Transform trans)
    {
        while (trans.parent != null)
            trans = trans.parent;
        return trans;
    }

    /// <summary>
    /// Destroys the whole hierarchy this transform belongs to, at once when immediate.
    /// </summary>
    public static void DestroySuperParent(this Transform trans, bool immediate = false)
    {
        GameObject top = trans.SuperParent().gameObject;
        if (immediate)
            Object.DestroyImmediate(top);
        else
            Object.Destroy(top);
    }

    public static void DestroyAllChildren(this Transform trans)
    {
        for (int i = trans.childCount - 1; i >= 0; i--)
            Object.Destroy(trans.GetChild(i).gameObject);
    }

    public static void DestroyAllChildrenImmideate(this Transform trans)
    {
        for (int i = trans.childCount - 1; i >= 0; i--)
            Object.DestroyImmediate(trans.GetChild(i).gameObject);
    }

    /// <summary>
    /// Moves every child of trans under parent, keeping world positions.
    /// </summary>
    public static void SetChildrenParent(this Transform trans, Transform parent)
    {
        Transform[] children = new Transform[trans.childCount];
        for (int i = 0; i < children.Length; i++)
            children[i] = trans.GetChild(i);
        for (int i = 0; i < children.Length; i++)
            children[i].SetParent(parent, true);
    }

    /// <summary>
    /// Activates or deactivates every direct child.
    /// </summary>
    public static void SetChildrenState(this Transform trans, bool active)
    {
        for (int i = 0; i < trans.childCount; i++)
            trans.GetChild(i).gameObject.SetActive(active);
    }

    /// <summary>
    /// Puts the object and everything under it on layer.
    /// </summary>
    public static void SetChildrenLayers(this Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        for (int i = 0; i < trans.childCount; i++)
            trans.GetChild(i).SetChildrenLayers(layer);
    }

    /// <summary>
    /// The T of each direct child that has one (grandchildren are not searched).
    /// </summary>
    public static T[] GetComponentInImmediateChildren<T>(this GameObject gameObject)
    {
        List<T> found = new List<T>();
        Transform trans = gameObject.transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            T component = trans.GetChild(i).GetComponent<T>();
            if (component != null)
                found.Add(component);
        }
        return found.ToArray();
    }

    public static RectTransform AsRect(this Transform trans)
    {
        return (RectTransform)trans;
    }
    #endregion

    #region bounds of renderers and colliders
    /// <summary>
    /// The collider's world x extent.
    /// </summary>
    public static Bound1D GetBound1D(this Collider2D coll)
    {
        Bounds bounds = coll.bounds;
        return new Bound1D(bounds.min.x, bounds.max.x);
    }

    /// <summary>
    /// The renderer's world x extent.
    /// </summary>
    public static Bound1D GetBound1D(this SpriteRenderer rend)
    {
        Bounds bounds = rend.bounds;
        return new Bound1D(bounds.min.x, bounds.max.x);
    }

    /// <summary>
    /// The box's x extent in its own transform's space.
    /// </summary>
    public static Bound1D GetLocalBound1D(this BoxCollider2D box)
    {
        return Bound1D.PosWidth(box.offset.x, box.size.x);
    }

    /// <summary>
    /// Sizes and places the box along its own x so that it spans bound.
    /// </summary>
    public static void SetLocalBound1D(this BoxCollider2D box, Bound1D bound)
    {
        box.offset = new Vector2(bound.center, box.offset.y);
        box.size = new Vector2(bound.width, box.size.y);
    }

    /// <summary>
    /// The renderer's x extent in its parent's space (where its localPosition lives), so pieces
    /// can be laid end to end under one parent. Under a mirrored parent min is where the world
    /// minimum lands, the far end (BridgeInstance lays a mirrored bridge from it). A sprite is
    /// measured along the parent's own x, so a turned parent (a raised bridge) gives the same.
    /// </summary>
    public static Bound1D LocalBound1D(this Renderer rend)
    {
        Bound1D world = new Bound1D(rend.bounds.min.x, rend.bounds.max.x);
        Transform parent = rend.transform.parent;
        if (parent == null)
            return world;
        SpriteRenderer sr = rend as SpriteRenderer;
        if (sr == null || sr.sprite == null)
            return world.FromWorldSpace(parent);
        float a = rend.transform.localPosition.x + sr.sprite.bounds.min.x * rend.transform.localScale.x;
        float b = rend.transform.localPosition.x + sr.sprite.bounds.max.x * rend.transform.localScale.x;
        return parent.lossyScale.x < 0 ? new Bound1D(Mathf.Max(a, b), Mathf.Min(a, b)) : new Bound1D(Mathf.Min(a, b), Mathf.Max(a, b));
    }

    /// <summary>
    /// Scales and places the sprite along its parent's x so that it spans bound; a bound with
    /// min above max mirrors it.
    /// </summary>
    public static void SetLocalBound1D(this SpriteRenderer rend, Bound1D bound)
    {
        Bounds spriteBounds = rend.sprite.bounds;
        float scaleX = bound.width / spriteBounds.size.x;
        rend.transform.SetXScale(scaleX);
        rend.transform.SetLocalX(bound.center - spriteBounds.center.x * scaleX);
    }

    /// <summary>
    /// Sizes and places the box along its own y so that it spans bound, given in world y.
    /// </summary>
    public static void SetVerticleBound(this BoxCollider2D box, Bound1D bound)
    {
        Transform trans = box.transform;
        float bottom = trans.InverseTransformPoint(new Vector3(trans.position.x, bound.min)).y;
        float top = trans.InverseTransformPoint(new Vector3(trans.position.x, bound.max)).y;
        box.offset = new Vector2(box.offset.x, (bottom + top) / 2f);
        box.size = new Vector2(box.size.x, Mathf.Abs(top - bottom));
    }
    #endregion

    #region sprites and renderers
    public static float Width(this Sprite sprite)
    {
        return sprite.bounds.size.x;
    }

    public static float Height(this Sprite sprite)
    {
        return sprite.bounds.size.y;
    }

    /// <summary>
    /// The pivot as a fraction of the sprite, (0,0) bottom left, (0.5,0.5) centre.
    /// </summary>
    public static Vector2 NormalizedPivot(this Sprite sprite)
    {
        return new Vector2(sprite.pivot.x / sprite.rect.width, sprite.pivot.y / sprite.rect.height);
    }

    /// <summary>
    /// Scales the sprite so it is size big in its parent's space.
    /// </summary>
    public static void SetLocalSize(this SpriteRenderer rend, Vector2 size)
    {
        Vector3 spriteSize = rend.sprite.bounds.size;
        rend.transform.localScale = new Vector3(size.x / spriteSize.x, size.y / spriteSize.y, rend.transform.localScale.z);
    }

    /// <summary>
    /// Places and scales the sprite to cover the world rect; a rect with negative size mirrors it.
    /// </summary>
    public static void SetByRect(this SpriteRenderer rend, Rect rect)
    {
        Bounds spriteBounds = rend.sprite.bounds;
        Vector2 scale = new Vector2(rect.width / spriteBounds.size.x, rect.height / spriteBounds.size.y);
        Vector2 pos = rect.center - Vector2.Scale(spriteBounds.center, scale);
        rend.transform.localScale = new Vector3(scale.x, scale.y, rend.transform.localScale.z);
        rend.transform.SetXY(pos);
    }

    public static void SetAlpha(this SpriteRenderer rend, float alpha)
    {
        Color color = rend.color;
        color.a = alpha;
        rend.color = color;
    }

    public static void SetAlpha(this Text text, float alpha)
    {
        Color color = text.color;
        color.a = alpha;
        text.color = color;
    }

    /// <summary>
    /// The colour with red, green and blue multiplied by amount; alpha stays.
    /// </summary>
    public static Color BoostColor(this Color color, float amount)
    {
        return new Color(color.r * amount, color.g * amount, color.b * amount, color.a);
    }
    #endregion

    #region rects and cameras
    /// <summary>
    /// What an orthographic camera shows, in world units.
    /// </summary>
    public static Rect WorldRect(this Camera cam)
    {
        float height = cam.orthographicSize * 2f;
        float width = height * cam.aspect;
        Vector2 center = cam.transform.position;
        return new Rect(center.x - width / 2f, center.y - height / 2f, width, height);
    }

    /// <summary>
    /// A rect given in trans's local space, as the world rect holding its corners.
    /// </summary>
    public static Rect TransformToWorld(this Rect rect, Transform trans)
    {
        Vector2 a = trans.TransformPoint(rect.min);
        Vector2 b = trans.TransformPoint(rect.max);
        return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
    }

    /// <summary>
    /// The rect grown to reach point.
    /// </summary>
    public static Rect IncludePointInRect(this Rect rect, Vector2 point)
    {
        return Rect.MinMaxRect(Mathf.Min(rect.xMin, point.x), Mathf.Min(rect.yMin, point.y),
                               Mathf.Max(rect.xMax, point.x), Mathf.Max(rect.yMax, point.y));
    }

    /// <summary>
    /// (0,0) is the rect's min corner, (1,1) its max corner; not clamped.
    /// </summary>
    public static Vector2 GetPointFromNorm(this Rect rect, Vector2 normPos)
    {
        return new Vector2(rect.xMin + rect.width * normPos.x, rect.yMin + rect.height * normPos.y);
    }

    public static Vector2 GetNormFromPoint(this Rect rect, Vector2 point)
    {
        return new Vector2((point.x - rect.xMin) / rect.width, (point.y - rect.yMin) / rect.height);
    }

    public static void DrawGizmos(this Rect rect)
    {
        Gizmos.DrawWireCube(rect.center, rect.size);
    }
    #endregion

    #region values
    public static Vector2 AClockWiseRotate(this Vector2 vector, float angle)
    {
        return GameMath.AClockWiseRotate(vector, angle);
    }

    public static Vector2 ToVector2(this Vector3 vector)
    {
        return vector;
    }

    public static float Map(this float value, float inMin, float inMax, float outMin, float outMax)
    {
        return GameMath.Map(value, inMin, inMax, outMin, outMax);
    }

    /// <summary>
    /// Puts the list in random order.
    /// </summary>
    public static void Shuffle<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// Every space doubled, for fonts whose spaces are too narrow.
    /// </summary>
    public static string DoubleSpace(string text)
    {
        return text.Replace(" ", "  ");
    }
    #endregion
}
