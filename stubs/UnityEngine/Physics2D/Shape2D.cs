// Stand-in for the Unity engine API: world-space shape of a 2D collider (box or circle) and the geometry tests on it.
// Internal helper of the stand-in's 2D physics. Plain .NET code, not Unity.
namespace UnityEngine
{
    /// <summary>
    /// Only a centre and half extents are kept, with no angle, so every box is treated as
    /// axis-aligned in world space. Unity's BoxCollider2D instead turns with its transform's z
    /// rotation.
    /// </summary>
    internal struct Shape2D
    {
        public Collider2D collider;
        public Rigidbody2D body;
        public Vector2 center;
        public Vector2 half;      // box half extents (for a circle: radius, radius)
        public float radius;
        public bool circle;
        public float z;
        public int layer;
        public bool trigger;

        public static Shape2D Of(Collider2D c)
        {
            Shape2D s = new Shape2D();
            s.collider = c;
            c.GetWorldShape(out s.center, out s.half, out s.radius, out s.circle);
            if (s.circle) s.half = new Vector2(s.radius, s.radius);
            return s;
        }

        // Shape plus the data the step and the queries filter on.
        public static Shape2D Full(Collider2D c)
        {
            Shape2D s = Of(c);
            s.body = c.attachedRigidbody;
            s.z = c.transform.position.z;
            s.layer = c.gameObject.layer;
            s.trigger = c.isTrigger;
            return s;
        }

        public float MinX { get { return center.x - half.x; } }
        public float MaxX { get { return center.x + half.x; } }

        public bool Contains(Vector2 p)
        {
            if (circle) return (p - center).sqrMagnitude <= radius * radius;
            return System.Math.Abs(p.x - center.x) <= half.x && System.Math.Abs(p.y - center.y) <= half.y;
        }

        public bool OverlapsBox(Vector2 c, Vector2 h)
        {
            if (circle)
            {
                float qx = Clamp(center.x, c.x - h.x, c.x + h.x);
                float qy = Clamp(center.y, c.y - h.y, c.y + h.y);
                float dx = center.x - qx, dy = center.y - qy;
                return dx * dx + dy * dy <= radius * radius;
            }
            return System.Math.Abs(c.x - center.x) <= h.x + half.x && System.Math.Abs(c.y - center.y) <= h.y + half.y;
        }

        public bool OverlapsCircle(Vector2 c, float r)
        {
            if (circle)
            {
                float rr = r + radius;
                return (c - center).sqrMagnitude <= rr * rr;
            }
            float qx = Clamp(c.x, center.x - half.x, center.x + half.x);
            float qy = Clamp(c.y, center.y - half.y, center.y + half.y);
            float dx = c.x - qx, dy = c.y - qy;
            return dx * dx + dy * dy <= r * r;
        }

        // Signed separation of a from b (negative = penetration depth) and the normal pointing from b towards a
        // (the direction a has to move to get out).
        public static void Separation(ref Shape2D a, ref Shape2D b, out Vector2 normal, out float sep)
        {
            if (a.circle && b.circle)
            {
                Vector2 d = a.center - b.center;
                float dist = d.magnitude;
                normal = dist > 1e-6f ? d / dist : new Vector2(0f, 1f);
                sep = dist - a.radius - b.radius;
                return;
            }
            if (a.circle)
            {
                CircleBox(a.center, a.radius, b.center, b.half, out normal, out sep);
                return;
            }
            if (b.circle)
            {
                CircleBox(b.center, b.radius, a.center, a.half, out normal, out sep);
                normal = -normal;
                return;
            }
            float dx = a.center.x - b.center.x;
            float dy = a.center.y - b.center.y;
            float px = a.half.x + b.half.x - System.Math.Abs(dx);
            float py = a.half.y + b.half.y - System.Math.Abs(dy);
            if (px <= 0f || py <= 0f)
            {
                // Apart: the separation along the axis that separates them most.
                if (px < py) { sep = -px; normal = new Vector2(dx < 0f ? -1f : 1f, 0f); }
                else { sep = -py; normal = new Vector2(0f, dy < 0f ? -1f : 1f); }
                return;
            }
            if (px < py) { sep = -px; normal = new Vector2(dx < 0f ? -1f : 1f, 0f); }
            else { sep = -py; normal = new Vector2(0f, dy < 0f ? -1f : 1f); }
        }

        // Circle (c, r) against box (b, h): normal from the box towards the circle.
        static void CircleBox(Vector2 c, float r, Vector2 b, Vector2 h, out Vector2 normal, out float sep)
        {
            float dx = c.x - b.x, dy = c.y - b.y;
            if (System.Math.Abs(dx) <= h.x && System.Math.Abs(dy) <= h.y)
            {
                float px = h.x - System.Math.Abs(dx);
                float py = h.y - System.Math.Abs(dy);
                if (px < py) { normal = new Vector2(dx < 0f ? -1f : 1f, 0f); sep = -(px + r); }
                else { normal = new Vector2(0f, dy < 0f ? -1f : 1f); sep = -(py + r); }
                return;
            }
            float qx = Clamp(dx, -h.x, h.x), qy = Clamp(dy, -h.y, h.y);
            Vector2 v = new Vector2(dx - qx, dy - qy);
            float dist = v.magnitude;
            normal = dist > 1e-6f ? v / dist : new Vector2(0f, 1f);
            sep = dist - r;
        }

        // Ray (or box of half extents castHalf swept along dir) against this shape. dir is normalized.
        // Starting inside gives t = 0 and normal = -dir.
        public bool Cast(Vector2 origin, Vector2 dir, float maxDistance, Vector2 castHalf, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = -dir;
            bool isRay = castHalf.x == 0f && castHalf.y == 0f;
            if (circle && isRay)
            {
                Vector2 m = origin - center;
                float b = Vector2.Dot(m, dir);
                float c = Vector2.Dot(m, m) - radius * radius;
                if (c <= 0f) return true;
                if (b > 0f) return false;
                float disc = b * b - c;
                if (disc < 0f) return false;
                t = -b - (float)System.Math.Sqrt(disc);
                if (t > maxDistance) return false;
                Vector2 n = origin + dir * t - center;
                normal = n.sqrMagnitude > 1e-12f ? n.normalized : -dir;
                return true;
            }
            // For a circle hit by a box cast, the circle is widened into the box around it, with
            // half extents (radius, radius). A box passing near the circle's rim can therefore
            // report a hit where Unity's exact box-against-circle cast reports none.
            Vector2 h = half + castHalf;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 2; i++)
            {
                float o = i == 0 ? origin.x : origin.y;
                float d = i == 0 ? dir.x : dir.y;
                float c = i == 0 ? center.x : center.y;
                float e = i == 0 ? h.x : h.y;
                if (System.Math.Abs(d) < 1e-9f)
                {
                    if (o < c - e || o > c + e) return false;
                    continue;
                }
                float t1 = (c - e - o) / d, t2 = (c + e - o) / d;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tNear) { tNear = t1; axis = i; }
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar) return false;
            }
            if (tFar < 0f) return false;
            if (tNear <= 0f) return true; // started inside
            if (tNear > maxDistance) return false;
            t = tNear;
            if (axis == 0) normal = new Vector2(dir.x > 0f ? -1f : 1f, 0f);
            else normal = new Vector2(0f, dir.y > 0f ? -1f : 1f);
            return true;
        }

        // Point of this shape nearest to a box at c with half extents h (for shape casts).
        public Vector2 ContactPointWithBox(Vector2 c, Vector2 h)
        {
            if (circle)
            {
                Vector2 q = new Vector2(Clamp(center.x, c.x - h.x, c.x + h.x), Clamp(center.y, c.y - h.y, c.y + h.y));
                Vector2 d = q - center;
                return d.sqrMagnitude > 1e-12f ? center + d.normalized * radius : center;
            }
            return new Vector2(Mid(c.x - h.x, c.x + h.x, center.x - half.x, center.x + half.x),
                               Mid(c.y - h.y, c.y + h.y, center.y - half.y, center.y + half.y));
        }

        static float Mid(float aMin, float aMax, float bMin, float bMax)
        {
            float lo = System.Math.Max(aMin, bMin), hi = System.Math.Min(aMax, bMax);
            if (lo <= hi) return (lo + hi) * 0.5f;
            return aMax < bMin ? bMin : bMax;
        }

        public static float Clamp(float v, float lo, float hi)
        {
            return v < lo ? lo : (v > hi ? hi : v);
        }
    }
}
