// Stand-in for the Unity engine API: LineRenderer (a list of points with widths and colours). Plain .NET code, not Unity.

namespace UnityEngine
{
    /// <summary>
    /// Unity draws this line as a mesh it builds from the points, but this stub draws nothing. It
    /// only keeps the points, widths and colours, and its bounds box the points and pad every axis
    /// by half the larger width.
    /// </summary>
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2] { new Vector3(0, 0, 0), new Vector3(0, 0, 1) };

        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = new Color(1f, 1f, 1f, 1f);
        public Color endColor = new Color(1f, 1f, 1f, 1f);
        public bool useWorldSpace = true;

        public int positionCount
        {
            get { return points.Length; }
            set
            {
                if (value < 0) value = 0;
                System.Array.Resize(ref points, value);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            points[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= points.Length)
            {
                Debug.LogError("LineRenderer.GetPosition index out of bounds!");
                return Vector3.zero;
            }
            return points[index];
        }

        // Sets as many points as the array holds, up to positionCount (as Unity does).
        public void SetPositions(Vector3[] positions)
        {
            if (positions == null) return;
            int n = System.Math.Min(positions.Length, points.Length);
            for (int i = 0; i < n; i++) points[i] = positions[i];
        }

        public override Bounds bounds
        {
            get
            {
                if (points.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Vector3 first = useWorldSpace ? points[0] : transform.TransformPoint(points[0]);
                Vector3 min = first, max = first;
                foreach (Vector3 local in points)
                {
                    Vector3 p = useWorldSpace ? local : transform.TransformPoint(local);
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
                float pad = Mathf.Max(startWidth, endWidth) * 0.5f;
                Vector3 padding = new Vector3(pad, pad, pad);
                min = min - padding;
                max = max + padding;
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }
}
