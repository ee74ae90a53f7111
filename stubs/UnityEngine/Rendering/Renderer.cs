// Stand-in for the Unity engine API: Renderer (the common base of the drawing components). Plain .NET code, not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool isEnabled = true;
        Material sharedMat;
        // True once .material has made this renderer its own copy (not copied by Instantiate, as in Unity:
        // the copy makes its own instance on first .material access).
        [System.NonSerialized] bool ownsMaterial;

        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public int sortingOrder;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        internal virtual string DefaultMaterialName { get { return "Default-Material"; } }

        static readonly Dictionary<string, Material> defaults = new Dictionary<string, Material>();

        internal Material DefaultMaterial()
        {
            Material m;
            if (!defaults.TryGetValue(DefaultMaterialName, out m) || m == null)
            {
                m = new Material(Shader.Find(DefaultMaterialName == "Sprites-Default" ? "Sprites/Default" : "Standard"));
                m.name = DefaultMaterialName;
                defaults[DefaultMaterialName] = m;
            }
            return m;
        }

        public Material sharedMaterial
        {
            get
            {
                if (!(sharedMat is null) && sharedMat == null) return null; // destroyed
                return sharedMat ?? DefaultMaterial();
            }
            set { sharedMat = value; ownsMaterial = false; }
        }

        // Unity gives each renderer its own copy of the shared material the first time .material is read.
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    Material src = sharedMaterial;
                    if (src == null) return null;
                    Material copy = new Material(src);
                    copy.name = src.name + " (Instance)";
                    sharedMat = copy;
                    ownsMaterial = true;
                }
                return sharedMat;
            }
            set { sharedMat = value; ownsMaterial = true; }
        }

        // World-space axis-aligned bounds of what is drawn; a renderer with nothing to draw sits at the transform.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        // True when the bounds overlap the view of any enabled camera (checked on each read).
        public bool isVisible
        {
            get
            {
                if (!isEnabled || !gameObject.activeInHierarchy) return false;
                Bounds b = bounds;
                foreach (Camera cam in Camera.LiveCameras())
                {
                    if (cam.enabled && cam.gameObject.activeInHierarchy && cam.SeesBounds(b, gameObject.layer)) return true;
                }
                return false;
            }
        }

        // Axis-aligned world box around a local rectangle (centre, size) carried through the transform.
        internal Bounds LocalRectToWorld(Vector2 center, Vector2 size)
        {
            Transform t = transform;
            Vector3 h = new Vector3(size.x * 0.5f, size.y * 0.5f, 0f);
            Vector3 c = new Vector3(center.x, center.y, 0f);
            Vector3 p0 = t.TransformPoint(c + new Vector3(-h.x, -h.y, 0f));
            Vector3 min = p0, max = p0;
            Vector3[] others =
            {
                t.TransformPoint(c + new Vector3(h.x, -h.y, 0f)),
                t.TransformPoint(c + new Vector3(-h.x, h.y, 0f)),
                t.TransformPoint(c + new Vector3(h.x, h.y, 0f)),
            };
            foreach (Vector3 p in others)
            {
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }
}
