// Stand-in for the Unity engine API: BoxCollider2D (axis-aligned box; a rotation only turns it into its bounding box). Plain .NET code, not Unity.
namespace UnityEngine
{
    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override void GetWorldShape(out Vector2 center, out Vector2 half, out float radius, out bool circle)
        {
            Transform t = transform;
            center = WorldCenter();
            Vector3 scale = t.lossyScale;
            float hx = System.Math.Abs(m_Size.x * scale.x) * 0.5f;
            float hy = System.Math.Abs(m_Size.y * scale.y) * 0.5f;
            Quaternion q = t.rotation;
            if (q.x != 0f || q.y != 0f || q.z != 0f)
            {
                // Bounding box of the rotated box in the xy plane.
                Vector3 r = q * Vector3.right, u = q * Vector3.up;
                float nx = System.Math.Abs(r.x) * hx + System.Math.Abs(u.x) * hy;
                float ny = System.Math.Abs(r.y) * hx + System.Math.Abs(u.y) * hy;
                hx = nx; hy = ny;
            }
            half = new Vector2(hx, hy);
            radius = 0f;
            circle = false;
        }
    }
}
