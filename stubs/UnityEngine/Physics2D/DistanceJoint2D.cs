// Stand-in for the Unity engine API: DistanceJoint2D (keeps its body within a distance of another body or a world point). Plain .NET code, not Unity.
namespace UnityEngine
{
    public class DistanceJoint2D : Behaviour
    {
        [SerializeField] private Rigidbody2D m_ConnectedRigidBody;
        [SerializeField] private Vector2 m_ConnectedAnchor;
        [SerializeField] private float m_Distance = 1f;
        [SerializeField] private bool m_AutoConfigureDistance = true;
        [SerializeField] private bool m_MaxDistanceOnly;

        [System.NonSerialized] internal bool m_Configured;

        public Rigidbody2D connectedBody { get { return m_ConnectedRigidBody; } set { m_ConnectedRigidBody = value; } }
        public Vector2 connectedAnchor { get { return m_ConnectedAnchor; } set { m_ConnectedAnchor = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; m_AutoConfigureDistance = false; m_Configured = true; } }
        public bool autoConfigureDistance { get { return m_AutoConfigureDistance; } set { m_AutoConfigureDistance = value; } }
        public bool maxDistanceOnly { get { return m_MaxDistanceOnly; } set { m_MaxDistanceOnly = value; } }

        // World point the joint holds its body to.
        internal Vector2 ConnectedPoint()
        {
            if (m_ConnectedRigidBody != null) return m_ConnectedRigidBody.position + m_ConnectedAnchor;
            return m_ConnectedAnchor;
        }

        internal void AutoConfigure(Vector2 bodyPoint)
        {
            if (m_Configured) return;
            m_Configured = true;
            if (m_AutoConfigureDistance) m_Distance = (bodyPoint - ConnectedPoint()).magnitude;
        }
    }
}
