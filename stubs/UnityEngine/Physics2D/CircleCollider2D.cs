// Stand-in for the Unity engine API: CircleCollider2D. Plain .NET code, not Unity.
namespace UnityEngine
{
    public sealed class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override void GetWorldShape(out Vector2 center, out Vector2 half, out float radius, out bool circle)
        {
            center = WorldCenter();
            Vector3 scale = transform.lossyScale;
            radius = m_Radius * System.Math.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.y));
            half = new Vector2(radius, radius);
            circle = true;
        }
    }
}
