// Stand-in for the Unity engine API: the 2D physics step (integration, push-out of overlapping colliders, joints,
// trigger/collision messages) and the OnMouse messages. Internal part of the stand-in. Plain .NET code, not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Physics2DWorld
    {
        const float ContactTolerance = 0.01f;   // solid colliders this close count as touching
        const int Iterations = 4;

        sealed class BodyState
        {
            public Rigidbody2D body;
            public Vector2 delta;                 // push-out accumulated this step
            public Vector2 velocityBefore;        // velocity before contacts were resolved
            public List<int> shapes = new List<int>();
            public bool dynamic;
            public bool kinematic;
        }

        sealed class Contact
        {
            public Collider2D a, b;
            public GameObject goA, goB, rbGoA, rbGoB;
            public Rigidbody2D rbA, rbB;
            public bool trigger;
            public bool seen;
        }

        static readonly Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();
        static GameObject s_MouseDownObject;
        static Collider2D s_MouseDownCollider;

        internal static void Reset()
        {
            s_Contacts.Clear();
            s_MouseDownObject = null;
            s_MouseDownCollider = null;
            Physics2D.ResetSettings();
        }

        // ---------------- step ----------------

        internal static void Step(float dt)
        {
            if (dt <= 0f) return;
            SolveJoints(true);
            Integrate(dt);
            SolveJoints(false);

            List<Shape2D> shapes = Physics2D.ActiveShapes();
            Dictionary<Rigidbody2D, BodyState> bodies = new Dictionary<Rigidbody2D, BodyState>();
            BodyState[] owner = new BodyState[shapes.Count];
            for (int i = 0; i < shapes.Count; i++)
            {
                Rigidbody2D rb = shapes[i].body;
                if (rb == null) continue;
                BodyState st;
                if (!bodies.TryGetValue(rb, out st))
                {
                    st = new BodyState();
                    st.body = rb;
                    st.dynamic = rb.bodyType == RigidbodyType2D.Dynamic;
                    st.kinematic = rb.bodyType == RigidbodyType2D.Kinematic;
                    st.velocityBefore = rb.m_Velocity;
                    bodies.Add(rb, st);
                }
                st.shapes.Add(i);
                owner[i] = st;
            }

            Shape2D[] arr = shapes.ToArray();
            List<int[]> pairs = CandidatePairs(arr, ContactTolerance);

            // Push dynamic bodies out of the solid colliders they overlap.
            for (int it = 0; it < Iterations; it++)
            {
                bool any = false;
                foreach (int[] p in pairs)
                {
                    int i = p[0], j = p[1];
                    if (!SolidPair(arr, owner, i, j)) continue;
                    if (Resolve(arr, owner, i, j)) any = true;
                }
                if (!any) break;
            }

            foreach (BodyState st in bodies.Values)
            {
                if (st.delta.x == 0f && st.delta.y == 0f) continue;
                Transform t = st.body.transform;
                Vector3 p = t.position;
                t.position = new Vector3(p.x + st.delta.x, p.y + st.delta.y, p.z);
            }

            Messages(arr, owner, CandidatePairs(arr, ContactTolerance));
        }

        static void Integrate(float dt)
        {
            Rigidbody2D[] all = Object.FindObjectsOfType<Rigidbody2D>();
            Vector2 gravity = Physics2D.gravity;
            for (int i = 0; i < all.Length; i++)
            {
                Rigidbody2D rb = all[i];
                if (rb == null || !rb.simulated || !rb.gameObject.activeInHierarchy) continue;
                RigidbodyType2D type = rb.bodyType;
                if (type == RigidbodyType2D.Static)
                {
                    ApplyMoves(rb);
                    continue;
                }
                if (rb.m_Sleeping && !rb.m_HasMovePosition && !rb.m_HasMoveRotation) continue;
                RigidbodyConstraints2D cons = rb.constraints;
                if (type == RigidbodyType2D.Dynamic)
                {
                    Vector2 v = rb.m_Velocity;
                    v += (gravity * rb.gravityScale + rb.m_Force / rb.mass) * dt;
                    v *= 1f / (1f + dt * rb.drag);
                    float w = rb.m_AngularVelocity + rb.m_Torque / rb.Inertia * dt * (180f / Mathf.PI);
                    w *= 1f / (1f + dt * rb.angularDrag);
                    if ((cons & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
                    if ((cons & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
                    if ((cons & RigidbodyConstraints2D.FreezeRotation) != 0) w = 0f;
                    rb.m_Velocity = v;
                    rb.m_AngularVelocity = w;
                }
                rb.m_Force = Vector2.zero;
                rb.m_Torque = 0f;

                Transform t = rb.transform;
                Vector3 pos = t.position;
                if (rb.m_HasMovePosition)
                {
                    pos.x = rb.m_MovePosition.x;
                    pos.y = rb.m_MovePosition.y;
                    rb.m_HasMovePosition = false;
                }
                else
                {
                    pos.x += rb.m_Velocity.x * dt;
                    pos.y += rb.m_Velocity.y * dt;
                }
                if (rb.m_Velocity.x != 0f || rb.m_Velocity.y != 0f || pos != t.position) t.position = pos;

                if (rb.m_HasMoveRotation)
                {
                    rb.SetRotationZ(rb.m_MoveRotation);
                    rb.m_HasMoveRotation = false;
                }
                else if (rb.m_AngularVelocity != 0f)
                {
                    rb.SetRotationZ(t.eulerAngles.z + rb.m_AngularVelocity * dt);
                }
            }
        }

        static void ApplyMoves(Rigidbody2D rb)
        {
            if (rb.m_HasMovePosition) { rb.position = rb.m_MovePosition; rb.m_HasMovePosition = false; }
            if (rb.m_HasMoveRotation) { rb.SetRotationZ(rb.m_MoveRotation); rb.m_HasMoveRotation = false; }
        }

        static void SolveJoints(bool configureOnly)
        {
            DistanceJoint2D[] joints = Object.FindObjectsOfType<DistanceJoint2D>();
            for (int i = 0; i < joints.Length; i++)
            {
                DistanceJoint2D j = joints[i];
                if (j == null || !j.enabled || !j.gameObject.activeInHierarchy) continue;
                Rigidbody2D rb = j.GetComponent<Rigidbody2D>();
                if (rb == null || !rb.simulated) continue;
                Rigidbody2D other = j.connectedBody;
                Vector2 p = rb.position;
                j.AutoConfigure(p);
                if (configureOnly) continue;
                Vector2 target = j.ConnectedPoint();
                Vector2 d = p - target;
                float len = d.magnitude;
                if (len < 1e-6f) continue;
                float error = len - j.distance;
                if (error <= 0f && (j.maxDistanceOnly || error > -1e-5f)) continue;
                Vector2 n = d / len;
                float invA = rb.bodyType == RigidbodyType2D.Dynamic ? 1f / rb.mass : 0f;
                float invB = other != null && other.simulated && other.bodyType == RigidbodyType2D.Dynamic ? 1f / other.mass : 0f;
                if (invA + invB <= 0f) continue;
                rb.position = p - n * (error * invA / (invA + invB));
                if (invB > 0f) other.position = other.position + n * (error * invB / (invA + invB));
                // Remove the relative velocity along the rope that would stretch (or squash) it further.
                Vector2 vb = other != null ? other.m_Velocity : Vector2.zero;
                float vn = Vector2.Dot(rb.m_Velocity - vb, n);
                if ((error > 0f && vn > 0f) || (error < 0f && vn < 0f))
                {
                    rb.m_Velocity -= n * (vn * invA / (invA + invB));
                    if (invB > 0f) other.m_Velocity += n * (vn * invB / (invA + invB));
                }
            }
        }

        // Pairs of shapes whose bounds (grown by margin) overlap: sort and sweep along x.
        static List<int[]> CandidatePairs(Shape2D[] arr, float margin)
        {
            int n = arr.Length;
            int[] order = new int[n];
            float[] keys = new float[n];
            for (int i = 0; i < n; i++) { order[i] = i; keys[i] = arr[i].MinX; }
            System.Array.Sort(keys, order);
            List<int[]> pairs = new List<int[]>();
            for (int a = 0; a < n; a++)
            {
                int i = order[a];
                float maxX = arr[i].MaxX + margin;
                for (int b = a + 1; b < n; b++)
                {
                    int j = order[b];
                    if (arr[j].MinX > maxX) break;
                    if (System.Math.Abs(arr[i].center.y - arr[j].center.y) > arr[i].half.y + arr[j].half.y + margin) continue;
                    if (arr[i].body == null && arr[j].body == null) continue;   // two static colliders never meet
                    if (arr[i].body != null && arr[i].body == arr[j].body) continue;
                    pairs.Add(i < j ? new int[] { i, j } : new int[] { j, i });
                }
            }
            return pairs;
        }

        static bool SolidPair(Shape2D[] arr, BodyState[] owner, int i, int j)
        {
            if (arr[i].trigger || arr[j].trigger) return false;
            BodyState a = owner[i], b = owner[j];
            if ((a == null || !a.dynamic) && (b == null || !b.dynamic)) return false;
            if (!Physics2D.LayersCollide(arr[i].layer, arr[j].layer)) return false;
            return !Physics2D.PairIgnored(arr[i].collider, arr[j].collider);
        }

        static float InverseMass(BodyState st, Vector2 n)
        {
            if (st == null || !st.dynamic) return 0f;
            RigidbodyConstraints2D c = st.body.constraints;
            if ((c & RigidbodyConstraints2D.FreezePositionX) != 0 && System.Math.Abs(n.x) > 0.5f) return 0f;
            if ((c & RigidbodyConstraints2D.FreezePositionY) != 0 && System.Math.Abs(n.y) > 0.5f) return 0f;
            return 1f / st.body.mass;
        }

        /// <summary>
        /// In Unity, contacts also turn bodies and change their angular velocity. Here a contact
        /// changes only position and linear velocity, so a box landing on its corner does not tip
        /// or start to spin.
        /// </summary>
        static bool Resolve(Shape2D[] arr, BodyState[] owner, int i, int j)
        {
            Vector2 n;
            float sep;
            Shape2D.Separation(ref arr[i], ref arr[j], out n, out sep);
            if (sep >= 0f) return false;
            BodyState a = owner[i], b = owner[j];
            float invA = InverseMass(a, n), invB = InverseMass(b, n);
            float sum = invA + invB;
            if (sum <= 0f) return false;
            float depth = -sep;
            if (invA > 0f) Move(arr, a, n * (depth * invA / sum));
            if (invB > 0f) Move(arr, b, -n * (depth * invB / sum));

            // Velocity: stop the approach along the normal (with bounciness), and apply friction along the surface.
            Vector2 va = a != null ? a.body.m_Velocity : Vector2.zero;
            Vector2 vb = b != null ? b.body.m_Velocity : Vector2.zero;
            Vector2 rel = va - vb;
            float vn = Vector2.Dot(rel, n);
            if (vn < 0f)
            {
                float e = System.Math.Max(Bounciness(arr[i]), Bounciness(arr[j]));
                float mu = (float)System.Math.Sqrt(Friction(arr[i]) * Friction(arr[j]));
                float dvn = -(1f + e) * vn;
                Vector2 tangent = rel - n * vn;
                float vt = tangent.magnitude;
                Vector2 dv = n * dvn;
                if (vt > 1e-6f) dv -= tangent / vt * System.Math.Min(vt, mu * dvn);
                if (invA > 0f) { a.body.m_Velocity = va + dv * (invA / sum); a.body.m_Sleeping = false; }
                if (invB > 0f) { b.body.m_Velocity = vb - dv * (invB / sum); b.body.m_Sleeping = false; }
            }
            return true;
        }

        static void Move(Shape2D[] arr, BodyState st, Vector2 d)
        {
            st.delta += d;
            foreach (int k in st.shapes) arr[k].center += d;
        }

        static float Friction(Shape2D s)
        {
            PhysicsMaterial2D m = s.collider.sharedMaterial;
            if (m == null && s.body != null) m = s.body.sharedMaterial;
            return m != null ? m.friction : 0.4f;
        }

        static float Bounciness(Shape2D s)
        {
            PhysicsMaterial2D m = s.collider.sharedMaterial;
            if (m == null && s.body != null) m = s.body.sharedMaterial;
            return m != null ? m.bounciness : 0f;
        }

        // ---------------- messages ----------------

        static void Messages(Shape2D[] arr, BodyState[] owner, List<int[]> pairs)
        {
            foreach (Contact c in s_Contacts.Values) c.seen = false;
            List<Contact> enter = new List<Contact>();
            List<Contact> stay = new List<Contact>();

            foreach (int[] p in pairs)
            {
                int i = p[0], j = p[1];
                bool trigger = arr[i].trigger || arr[j].trigger;
                if (trigger)
                {
                    bool movingA = owner[i] != null && owner[i].body.bodyType != RigidbodyType2D.Static;
                    bool movingB = owner[j] != null && owner[j].body.bodyType != RigidbodyType2D.Static;
                    if (!movingA && !movingB) continue;
                    if (!Physics2D.LayersCollide(arr[i].layer, arr[j].layer)) continue;
                    if (Physics2D.PairIgnored(arr[i].collider, arr[j].collider)) continue;
                }
                else if (!SolidPair(arr, owner, i, j)) continue;

                Vector2 n;
                float sep;
                Shape2D.Separation(ref arr[i], ref arr[j], out n, out sep);
                if (sep > (trigger ? 0f : ContactTolerance)) continue;

                long key = Physics2D.PairKey(arr[i].collider, arr[j].collider);
                Contact c;
                if (s_Contacts.TryGetValue(key, out c) && c.trigger == trigger)
                {
                    c.seen = true;
                    stay.Add(c);
                    continue;
                }
                if (c != null) Exit(c);
                c = new Contact();
                c.a = arr[i].collider; c.b = arr[j].collider;
                c.goA = c.a.gameObject; c.goB = c.b.gameObject;
                c.rbA = arr[i].body; c.rbB = arr[j].body;
                c.rbGoA = c.rbA != null ? c.rbA.gameObject : null;
                c.rbGoB = c.rbB != null ? c.rbB.gameObject : null;
                c.trigger = trigger;
                c.seen = true;
                s_Contacts[key] = c;
                enter.Add(c);
            }

            List<long> gone = new List<long>();
            foreach (KeyValuePair<long, Contact> kv in s_Contacts) if (!kv.Value.seen) gone.Add(kv.Key);
            foreach (long key in gone)
            {
                Contact c = s_Contacts[key];
                s_Contacts.Remove(key);
                Exit(c);
            }
            foreach (Contact c in enter) Send(c, c.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
            foreach (Contact c in stay) Send(c, c.trigger ? "OnTriggerStay2D" : "OnCollisionStay2D");
        }

        static void Exit(Contact c)
        {
            Send(c, c.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
        }

        static void Send(Contact c, string message)
        {
            if (c.trigger)
            {
                SendTo(c.goA, c.rbGoA, message, c.b);
                SendTo(c.goB, c.rbGoB, message, c.a);
            }
            else
            {
                SendTo(c.goA, c.rbGoA, message, MakeCollision(c.b, c.rbB, c.a, c.rbA));
                SendTo(c.goB, c.rbGoB, message, MakeCollision(c.a, c.rbA, c.b, c.rbB));
            }
        }

        static Collision2D MakeCollision(Collider2D other, Rigidbody2D otherBody, Collider2D self, Rigidbody2D selfBody)
        {
            Collision2D col = new Collision2D();
            col.m_Collider = other;
            col.m_Rigidbody = otherBody != null ? otherBody : null;
            col.m_OtherCollider = self;
            col.m_OtherRigidbody = selfBody != null ? selfBody : null;
            Vector2 vo = otherBody != null ? otherBody.m_Velocity : Vector2.zero;
            Vector2 vs = selfBody != null ? selfBody.m_Velocity : Vector2.zero;
            col.m_RelativeVelocity = vo - vs;
            return col;
        }

        static void SendTo(GameObject go, GameObject rbGo, string message, object arg)
        {
            SendOne(go, message, arg);
            if (rbGo != null && !ReferenceEquals(rbGo, go)) SendOne(rbGo, message, arg);
        }

        static void SendOne(GameObject go, string message, object arg)
        {
            if (go == null) return;
            try
            {
                go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---------------- mouse ----------------

        internal static void MouseMessages()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Collider2D hit = ColliderUnderMouse();
                s_MouseDownCollider = hit;
                s_MouseDownObject = hit != null ? hit.gameObject : null;
                if (s_MouseDownObject != null) SendOne(s_MouseDownObject, "OnMouseDown", null);
            }
            else if (s_MouseDownObject != null && Input.GetMouseButton(0))
            {
                SendOne(s_MouseDownObject, "OnMouseDrag", null);
            }

            if (Input.GetMouseButtonUp(0) && !ReferenceEquals(s_MouseDownObject, null))
            {
                GameObject down = s_MouseDownObject;
                Collider2D downCollider = s_MouseDownCollider;
                s_MouseDownObject = null;
                s_MouseDownCollider = null;
                if (down == null) return;
                SendOne(down, "OnMouseUp", null);
                Collider2D now = ColliderUnderMouse();
                if (now != null && downCollider != null && now == downCollider) SendOne(down, "OnMouseUpAsButton", null);
            }
        }

        // Nearest-to-camera (lowest z) collider under the mouse; triggers count, "Ignore Raycast" does not.
        static Collider2D ColliderUnderMouse()
        {
            Camera cam = Camera.main;
            if (cam == null) return null;
            Vector3 world = cam.ScreenToWorldPoint(Input.mousePosition);
            Vector2 p = new Vector2(world.x, world.y);
            List<Shape2D> shapes = Physics2D.ActiveShapes();
            Collider2D best = null;
            float bestZ = float.PositiveInfinity;
            foreach (Shape2D s in shapes)
            {
                if (s.layer == 2) continue;
                if (!s.Contains(p)) continue;
                if (best == null || s.z < bestZ) { best = s.collider; bestZ = s.z; }
            }
            return best;
        }
    }
}
