// Stand-in for the Unity engine API: Collider2D (base of the 2D collider shapes). Plain .NET code, not Unity.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private Vector2 m_Offset;
        [SerializeField] private PhysicsMaterial2D m_Material;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        public PhysicsMaterial2D sharedMaterial { get { return m_Material; } set { m_Material = value; } }

        // The Rigidbody2D on this object or the nearest one on a parent.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                    t = t.parent;
                }
                return null;
            }
        }

        // World-space axis-aligned bounds; z is the transform's depth.
        public Bounds bounds
        {
            get
            {
                Shape2D s = Shape2D.Of(this);
                Vector2 half = s.circle ? new Vector2(s.radius, s.radius) : s.half;
                return new Bounds(new Vector3(s.center.x, s.center.y, transform.position.z), new Vector3(half.x * 2f, half.y * 2f, 0f));
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            return Shape2D.Of(this).Contains(point);
        }

        // Centre, half extents (boxes) or radius (circles) in world space.
        internal abstract void GetWorldShape(out Vector2 center, out Vector2 half, out float radius, out bool circle);

        internal Vector2 WorldCenter()
        {
            return transform.TransformPoint(new Vector3(m_Offset.x, m_Offset.y, 0f));
        }
    }
}
