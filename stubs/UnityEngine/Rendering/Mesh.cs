// Stand-in for the Unity engine API: Mesh, MeshFilter, MeshRenderer (plain vertex arrays). Plain .NET code, not Unity.

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector3[] norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        Color[] cols = new Color[0];
        int[] tris = new int[0];
        Bounds meshBounds;

        public Mesh() { }

        public Vector3[] vertices
        {
            get { return (Vector3[])verts.Clone(); }
            set
            {
                verts = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])uvs.Clone(); }
            // Unity logs an error and rejects a uv array whose length differs from the vertex
            // count. This stub stores any length, and so do the colors and normals setters.
            set { uvs = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])cols.Clone(); }
            set { cols = value == null ? new Color[0] : (Color[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])norms.Clone(); }
            set { norms = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])tris.Clone(); }
            set
            {
                int[] t = value == null ? new int[0] : value;
                if (t.Length % 3 != 0)
                {
                    Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
                    return;
                }
                foreach (int i in t)
                {
                    if (i < 0 || i >= verts.Length)
                    {
                        Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                        return;
                    }
                }
                // Unity recalculates the bounds when triangles are assigned. This stub does it
                // only when vertices are set, so meshBounds stays as it was here.
                tris = (int[])t.Clone();
            }
        }

        public Bounds bounds
        {
            get { return meshBounds; }
            set { meshBounds = value; }
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { meshBounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Vector3 min = verts[0], max = verts[0];
            foreach (Vector3 v in verts)
            {
                min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
            }
            meshBounds = new Bounds((min + max) * 0.5f, max - min);
        }

        // Each vertex gets the normalised sum of the face normals of its triangles.
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = verts[tris[i]], b = verts[tris[i + 1]], c = verts[tris[i + 2]];
                Vector3 face = Vector3.Cross(b - a, c - a);
                n[tris[i]] += face; n[tris[i + 1]] += face; n[tris[i + 2]] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            norms = n;
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh shared;
        [System.NonSerialized] bool owned;

        public Mesh sharedMesh
        {
            get { return shared; }
            set { shared = value; owned = false; }
        }

        // As in Unity, reading .mesh gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (shared == null) { shared = new Mesh(); owned = true; }
                else if (!owned)
                {
                    Mesh copy = new Mesh();
                    copy.vertices = shared.vertices;
                    copy.uv = shared.uv;
                    copy.colors = shared.colors;
                    copy.normals = shared.normals;
                    copy.triangles = shared.triangles;
                    copy.bounds = shared.bounds;
                    copy.name = shared.name + " Instance";
                    shared = copy;
                    owned = true;
                }
                return shared;
            }
            set { shared = value; owned = true; }
        }
    }

    public class MeshRenderer : Renderer
    {
        // The filter's mesh bounds carried through the transform.
        public override Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                if (f == null || f.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
                Bounds b = f.sharedMesh.bounds;
                // Only the x and y of the mesh bounds are passed on, so the bounds' z extent is
                // dropped. Unity's Renderer.bounds encloses the mesh's full 3D box in world space.
                return LocalRectToWorld(new Vector2(b.center.x, b.center.y), new Vector2(b.size.x, b.size.y));
            }
        }
    }
}
