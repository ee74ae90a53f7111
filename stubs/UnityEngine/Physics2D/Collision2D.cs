// Stand-in for the Unity engine API: Collision2D (what OnCollisionEnter2D/Stay2D/Exit2D receive). Plain .NET code, not Unity.
namespace UnityEngine
{
    public class Collision2D
    {
        internal Collider2D m_Collider;
        internal Collider2D m_OtherCollider;
        internal Rigidbody2D m_Rigidbody;
        internal Rigidbody2D m_OtherRigidbody;
        internal Vector2 m_RelativeVelocity;
        internal bool m_Enabled = true;

        // The incoming collider (the other side of the contact) and its body.
        public Collider2D collider { get { return m_Collider; } }
        public Collider2D otherCollider { get { return m_OtherCollider; } }
        public Rigidbody2D rigidbody { get { return m_Rigidbody; } }
        public Rigidbody2D otherRigidbody { get { return m_OtherRigidbody; } }
        public Vector2 relativeVelocity { get { return m_RelativeVelocity; } }
        public bool enabled { get { return m_Enabled; } }

        public GameObject gameObject
        {
            get
            {
                if (m_Rigidbody != null) return m_Rigidbody.gameObject;
                return m_Collider != null ? m_Collider.gameObject : null;
            }
        }

        public Transform transform
        {
            get
            {
                if (m_Rigidbody != null) return m_Rigidbody.transform;
                return m_Collider != null ? m_Collider.transform : null;
            }
        }
    }
}
