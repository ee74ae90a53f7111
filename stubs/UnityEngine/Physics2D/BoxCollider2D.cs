// Stand-in for the Unity engine API: BoxCollider2D (axis-aligned box; rotation only widens it to its bounding box). Plain .NET code, not Unity.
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
            float angle = t.eulerAngles.z;
            if (angle != 0f)
            {
                double rad = angle * System.Math.PI / 180.0;
                float c = (float)System.Math.Abs(System.Math.Cos(rad));
                float s = (float)System.Math.Abs(System.Math.Sin(rad));
                if (c < 1e-5f) c = 0f;
                if (s < 1e-5f) s = 0f;
                float nx = c * hx + s * hy;
                float ny = s * hx + c * hy;
                hx = nx; hy = ny;
            }
            half = new Vector2(hx, hy);
            radius = 0f;
            circle = false;
        }
    }
}
