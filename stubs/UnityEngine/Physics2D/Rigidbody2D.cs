// Stand-in for the Unity engine API: Rigidbody2D (a body moved by the stand-in's 2D physics step). Plain .NET code, not Unity.
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        [SerializeField] private RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [SerializeField] private bool m_Simulated = true;
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_LinearDrag = 0f;
        [SerializeField] private float m_AngularDrag = 0.05f;
        [SerializeField] private float m_GravityScale = 1f;
        [SerializeField] private RigidbodyConstraints2D m_Constraints = RigidbodyConstraints2D.None;
        [SerializeField] private CollisionDetectionMode2D m_CollisionDetection = CollisionDetectionMode2D.Discrete;
        [SerializeField] private PhysicsMaterial2D m_Material;
        [SerializeField] private Vector2 m_CenterOfMass;

        // Runtime state (not copied by Instantiate, as in Unity).
        [System.NonSerialized] internal Vector2 m_Velocity;
        [System.NonSerialized] internal float m_AngularVelocity;
        [System.NonSerialized] internal Vector2 m_Force;
        [System.NonSerialized] internal float m_Torque;
        [System.NonSerialized] internal bool m_HasMovePosition;
        [System.NonSerialized] internal Vector2 m_MovePosition;
        [System.NonSerialized] internal bool m_HasMoveRotation;
        [System.NonSerialized] internal float m_MoveRotation;
        [System.NonSerialized] internal bool m_Sleeping;

        public RigidbodyType2D bodyType
        {
            get { return m_BodyType; }
            set
            {
                m_BodyType = value;
                if (value == RigidbodyType2D.Static) { m_Velocity = Vector2.zero; m_AngularVelocity = 0f; }
                m_Sleeping = false;
            }
        }

        public bool isKinematic
        {
            get { return m_BodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public bool simulated { get { return m_Simulated; } set { m_Simulated = value; } }

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { if (m_BodyType == RigidbodyType2D.Static) return; m_Velocity = value; m_Sleeping = false; }
        }

        public float angularVelocity
        {
            get { return m_AngularVelocity; }
            set { if (m_BodyType == RigidbodyType2D.Static) return; m_AngularVelocity = value; m_Sleeping = false; }
        }

        public float mass { get { return m_Mass; } set { m_Mass = value > 0.0001f ? value : 0.0001f; } }
        public float drag { get { return m_LinearDrag; } set { m_LinearDrag = value < 0f ? 0f : value; } }
        public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value < 0f ? 0f : value; } }
        public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
        public RigidbodyConstraints2D constraints { get { return m_Constraints; } set { m_Constraints = value; } }
        public bool freezeRotation
        {
            get { return (m_Constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { m_Constraints = value ? m_Constraints | RigidbodyConstraints2D.FreezeRotation : m_Constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }
        public CollisionDetectionMode2D collisionDetectionMode { get { return m_CollisionDetection; } set { m_CollisionDetection = value; } }
        public PhysicsMaterial2D sharedMaterial { get { return m_Material; } set { m_Material = value; } }
        public Vector2 centerOfMass { get { return m_CenterOfMass; } set { m_CenterOfMass = value; } }
        public Vector2 worldCenterOfMass { get { return (Vector2)transform.TransformPoint(new Vector3(m_CenterOfMass.x, m_CenterOfMass.y, 0f)); } }

        // The body's position is its transform's position (x, y); setting it moves the transform at once.
        public Vector2 position
        {
            get { return (Vector2)transform.position; }
            // Unity's Rigidbody2D.position setter leaves the Transform to catch up after the next
            // physics step, while this stub writes the transform at once.
            set
            {
                Transform t = transform;
                t.position = new Vector3(value.x, value.y, t.position.z);
            }
        }

        // Rotation about z in degrees.
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { SetRotationZ(value); }
        }

        internal void SetRotationZ(float degrees)
        {
            Transform t = transform;
            Vector3 e = t.eulerAngles;
            e.z = degrees;
            t.eulerAngles = e;
        }

        internal bool IsDynamic { get { return m_BodyType == RigidbodyType2D.Dynamic; } }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) m_Velocity += force / m_Mass;
            else m_Force += force;
            m_Sleeping = false;
        }

        public void AddTorque(float torque)
        {
            AddTorque(torque, ForceMode2D.Force);
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) m_AngularVelocity += torque / Inertia * (180f / Mathf.PI);
            else m_Torque += torque;
            m_Sleeping = false;
        }

        // Rotational inertia of the body, taken as that of a unit disc of its mass.
        internal float Inertia { get { return m_Mass * 0.5f * 0.25f; } }

        // Moves the body there during the next physics step.
        public void MovePosition(Vector2 position)
        {
            m_MovePosition = position;
            m_HasMovePosition = true;
            m_Sleeping = false;
        }

        public void MoveRotation(float angle)
        {
            m_MoveRotation = angle;
            m_HasMoveRotation = true;
            m_Sleeping = false;
        }

        public void Sleep()
        {
            m_Sleeping = true;
            m_Velocity = Vector2.zero;
            m_AngularVelocity = 0f;
        }

        public void WakeUp()
        {
            m_Sleeping = false;
        }

        public bool IsAwake()
        {
            return !m_Sleeping;
        }

        public bool IsSleeping()
        {
            return m_Sleeping;
        }
    }
}
