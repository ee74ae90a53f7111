// Stand-in for the Unity engine API: Physics2D (global 2D physics settings, layer collision matrix and scene queries).
// Plain .NET code, not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static Vector2 s_Gravity = new Vector2(0f, -9.81f);
        static bool s_QueriesHitTriggers = true;
        static bool s_QueriesStartInColliders = true;
        static readonly int[] s_LayerCollisionMasks = NewMatrix();
        static readonly HashSet<long> s_IgnoredPairs = new HashSet<long>();

        public static Vector2 gravity { get { return s_Gravity; } set { s_Gravity = value; } }
        public static bool queriesHitTriggers { get { return s_QueriesHitTriggers; } set { s_QueriesHitTriggers = value; } }
        public static bool queriesStartInColliders { get { return s_QueriesStartInColliders; } set { s_QueriesStartInColliders = value; } }

        static int[] NewMatrix()
        {
            int[] m = new int[32];
            for (int i = 0; i < 32; i++) m[i] = ~0;
            return m;
        }

        internal static void ResetSettings()
        {
            s_Gravity = new Vector2(0f, -9.81f);
            s_QueriesHitTriggers = true;
            s_QueriesStartInColliders = true;
            for (int i = 0; i < 32; i++) s_LayerCollisionMasks[i] = ~0;
            s_IgnoredPairs.Clear();
        }

        // ---- layer collision matrix ----

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            IgnoreLayerCollision(layer1, layer2, true);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
                throw new System.ArgumentOutOfRangeException("layer", "Layer numbers must be between 0 and 31.");
            if (ignore)
            {
                s_LayerCollisionMasks[layer1] &= ~(1 << layer2);
                s_LayerCollisionMasks[layer2] &= ~(1 << layer1);
            }
            else
            {
                s_LayerCollisionMasks[layer1] |= 1 << layer2;
                s_LayerCollisionMasks[layer2] |= 1 << layer1;
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
                throw new System.ArgumentOutOfRangeException("layer", "Layer numbers must be between 0 and 31.");
            return (s_LayerCollisionMasks[layer1] & (1 << layer2)) == 0;
        }

        public static void SetLayerCollisionMask(int layer, int layerMask)
        {
            s_LayerCollisionMasks[layer] = layerMask;
            for (int i = 0; i < 32; i++)
            {
                if ((layerMask & (1 << i)) != 0) s_LayerCollisionMasks[i] |= 1 << layer;
                else s_LayerCollisionMasks[i] &= ~(1 << layer);
            }
        }

        public static int GetLayerCollisionMask(int layer)
        {
            return s_LayerCollisionMasks[layer];
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            IgnoreCollision(collider1, collider2, true);
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            if (collider1 == null || collider2 == null)
                throw new System.ArgumentException("Cannot ignore collisions with a null collider.");
            long key = PairKey(collider1, collider2);
            if (ignore) s_IgnoredPairs.Add(key);
            else s_IgnoredPairs.Remove(key);
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            if (collider1 == null || collider2 == null) return false;
            return s_IgnoredPairs.Contains(PairKey(collider1, collider2));
        }

        internal static long PairKey(Collider2D a, Collider2D b)
        {
            long x = (uint)a.GetInstanceID(), y = (uint)b.GetInstanceID();
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        internal static bool LayersCollide(int layer1, int layer2)
        {
            return (s_LayerCollisionMasks[layer1 & 31] & (1 << (layer2 & 31))) != 0;
        }

        internal static bool PairIgnored(Collider2D a, Collider2D b)
        {
            return s_IgnoredPairs.Count != 0 && s_IgnoredPairs.Contains(PairKey(a, b));
        }

        // ---- collider gathering ----

        // Live colliders that take part in physics: enabled, on an active object, and not on a body with simulated off.
        internal static List<Shape2D> ActiveShapes()
        {
            return Gather(AllLayers, false, float.NegativeInfinity, float.PositiveInfinity);
        }

        static List<Shape2D> QueryShapes(int layerMask, float minDepth, float maxDepth)
        {
            return Gather(layerMask, !s_QueriesHitTriggers, minDepth, maxDepth);
        }

        static List<Shape2D> Gather(int layerMask, bool skipTriggers, float minDepth, float maxDepth)
        {
            Collider2D[] all = Object.FindObjectsOfType<Collider2D>();
            List<Shape2D> shapes = new List<Shape2D>(all.Length);
            bool depthFilter = !float.IsNegativeInfinity(minDepth) || !float.IsPositiveInfinity(maxDepth);
            for (int i = 0; i < all.Length; i++)
            {
                Collider2D c = all[i];
                if (c == null || !c.enabled) continue;
                GameObject go = c.gameObject;
                if (!go.activeInHierarchy) continue;
                if ((layerMask & (1 << (go.layer & 31))) == 0) continue;
                if (skipTriggers && c.isTrigger) continue;
                if (depthFilter)
                {
                    float z = c.transform.position.z;
                    if (z < minDepth || z > maxDepth) continue;
                }
                Shape2D s = Shape2D.Full(c);
                if (s.body != null && !s.body.simulated) continue;
                shapes.Add(s);
            }
            return shapes;
        }

        static Collider2D[] SortedByDepth(List<Shape2D> hits)
        {
            List<Shape2D> sorted = new List<Shape2D>(hits);
            StableSort(sorted, (a, b) => a.z.CompareTo(b.z));
            Collider2D[] result = new Collider2D[sorted.Count];
            for (int i = 0; i < sorted.Count; i++) result[i] = sorted[i].collider;
            return result;
        }

        static void StableSort<T>(List<T> list, System.Comparison<T> cmp)
        {
            // insertion-ordered merge via LINQ-free stable approach: decorate with index
            List<KeyValuePair<int, T>> tmp = new List<KeyValuePair<int, T>>(list.Count);
            for (int i = 0; i < list.Count; i++) tmp.Add(new KeyValuePair<int, T>(i, list[i]));
            tmp.Sort((a, b) => { int c = cmp(a.Value, b.Value); return c != 0 ? c : a.Key.CompareTo(b.Key); });
            for (int i = 0; i < list.Count; i++) list[i] = tmp[i].Value;
        }

        // ---- overlap queries ----

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Collider2D[] all = OverlapPointAll(point, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            List<Shape2D> shapes = QueryShapes(layerMask, minDepth, maxDepth);
            List<Shape2D> hits = new List<Shape2D>();
            foreach (Shape2D s in shapes) if (s.Contains(point)) hits.Add(s);
            return SortedByDepth(hits);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            List<Shape2D> shapes = QueryShapes(layerMask, minDepth, maxDepth);
            List<Shape2D> hits = new List<Shape2D>();
            foreach (Shape2D s in shapes) if (s.OverlapsCircle(point, radius)) hits.Add(s);
            return SortedByDepth(hits);
        }

        // Box at point with the given size (angle ignored beyond widening to the rotated box's bounds).
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Collider2D[] all = OverlapBoxAll(point, size, angle, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Vector2 half = RotatedHalf(size, angle);
            List<Shape2D> shapes = QueryShapes(layerMask, minDepth, maxDepth);
            List<Shape2D> hits = new List<Shape2D>();
            foreach (Shape2D s in shapes) if (s.OverlapsBox(point, half)) hits.Add(s);
            return SortedByDepth(hits);
        }

        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Collider2D[] all = OverlapAreaAll(pointA, pointB, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Vector2 center = (pointA + pointB) * 0.5f;
            Vector2 half = new Vector2(System.Math.Abs(pointA.x - pointB.x) * 0.5f, System.Math.Abs(pointA.y - pointB.y) * 0.5f);
            List<Shape2D> shapes = QueryShapes(layerMask, minDepth, maxDepth);
            List<Shape2D> hits = new List<Shape2D>();
            foreach (Shape2D s in shapes) if (s.OverlapsBox(center, half)) hits.Add(s);
            return SortedByDepth(hits);
        }

        /// <summary>
        /// Unity tests the rotated box itself, but this stub grows the box to the axis-aligned
        /// bounds of its rotation. So OverlapBox, OverlapBoxAll, BoxCast and BoxCastAll with a
        /// nonzero angle can report colliders near the corners that Unity would miss. For example,
        /// size (2, 2) at 45 degrees gives half extents of about (1.414, 1.414) instead of a turned
        /// 1 by 1 half box.
        /// </summary>
        static Vector2 RotatedHalf(Vector2 size, float angle)
        {
            float hx = System.Math.Abs(size.x) * 0.5f, hy = System.Math.Abs(size.y) * 0.5f;
            if (angle == 0f) return new Vector2(hx, hy);
            double rad = angle * System.Math.PI / 180.0;
            float c = (float)System.Math.Abs(System.Math.Cos(rad)), s = (float)System.Math.Abs(System.Math.Sin(rad));
            return new Vector2(c * hx + s * hy, s * hx + c * hy);
        }

        // ---- casts ----

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance, Vector2.zero, layerMask, minDepth, maxDepth, true);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return Cast(origin, direction, distance, Vector2.zero, layerMask, minDepth, maxDepth, false).ToArray();
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Vector2 d = end - start;
            List<RaycastHit2D> hits = Cast(start, d, d.magnitude, Vector2.zero, layerMask, minDepth, maxDepth, true);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Vector2 d = end - start;
            return Cast(start, d, d.magnitude, Vector2.zero, layerMask, minDepth, maxDepth, false).ToArray();
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance, RotatedHalf(size, angle), layerMask, minDepth, maxDepth, true);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return Cast(origin, direction, distance, RotatedHalf(size, angle), layerMask, minDepth, maxDepth, false).ToArray();
        }

        // Ray (castHalf zero) or box sweep; hits ordered by distance.
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, Vector2 castHalf, int layerMask, float minDepth, float maxDepth, bool nearestOnly)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            if (direction.sqrMagnitude < 1e-12f) return hits;
            if (float.IsNaN(distance) || distance < 0f) distance = 0f;
            Vector2 dir = direction.normalized;
            List<Shape2D> shapes = QueryShapes(layerMask, minDepth, maxDepth);
            bool isRay = castHalf.x == 0f && castHalf.y == 0f;
            for (int i = 0; i < shapes.Count; i++)
            {
                Shape2D s = shapes[i];
                float t;
                Vector2 normal;
                if (!s.Cast(origin, dir, distance, castHalf, out t, out normal)) continue;
                if (t == 0f && !s_QueriesStartInColliders && StartsInside(s, origin, castHalf)) continue;
                RaycastHit2D hit = new RaycastHit2D();
                hit.m_Collider = s.collider;
                hit.m_Distance = t;
                hit.m_Fraction = float.IsInfinity(distance) || distance <= 0f ? 0f : t / distance;
                hit.m_Normal = normal;
                hit.m_Centroid = origin + dir * t;
                hit.m_Point = isRay ? hit.m_Centroid : s.ContactPointWithBox(hit.m_Centroid, castHalf);
                hits.Add(hit);
            }
            StableSort(hits, (a, b) => a.m_Distance.CompareTo(b.m_Distance));
            if (nearestOnly && hits.Count > 1) hits.RemoveRange(1, hits.Count - 1);
            return hits;
        }

        static bool StartsInside(Shape2D s, Vector2 origin, Vector2 castHalf)
        {
            if (castHalf.x == 0f && castHalf.y == 0f) return s.Contains(origin);
            return s.OverlapsBox(origin, castHalf);
        }
    }
}
