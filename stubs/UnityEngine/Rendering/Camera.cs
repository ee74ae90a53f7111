// Stand-in for the Unity engine API: Camera and CameraClearFlags (view maths for orthographic and perspective cameras). Plain .NET code, not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    public class Camera : Behaviour
    {
        // Every camera made or woken so far; destroyed ones are dropped as they are met.
        static readonly List<Camera> made = new List<Camera>();
        [System.NonSerialized] bool listed;

        // Scenes here are built in code for a 2D game, so a new camera starts orthographic.
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        Rect viewRect = new Rect(0, 0, 1, 1);
        float fixedAspect;
        bool aspectFixed;

        public Camera()
        {
            List();
        }

        void List()
        {
            if (listed) return;
            listed = true;
            lock (made) made.Add(this);
        }

        internal override void Internal_Awake()
        {
            List();
        }

        // Live scene cameras (prefab assets excluded).
        internal static List<Camera> LiveCameras()
        {
            lock (made)
            {
                made.RemoveAll(c => c == null);
                return made.FindAll(c => !c.m_IsAsset && !c.gameObject.m_IsAsset);
            }
        }

        // The first enabled camera tagged "MainCamera" on an active object, looked up on each call.
        public static Camera main
        {
            get
            {
                foreach (Camera c in LiveCameras())
                {
                    if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        internal static void ResetAll()
        {
            lock (made) made.RemoveAll(c => c == null);
        }

        public Rect rect
        {
            get { return viewRect; }
            set
            {
                float x0 = Mathf.Clamp01(value.x), y0 = Mathf.Clamp01(value.y);
                float x1 = Mathf.Clamp01(value.x + value.width), y1 = Mathf.Clamp01(value.y + value.height);
                viewRect = new Rect(x0, y0, Mathf.Max(0f, x1 - x0), Mathf.Max(0f, y1 - y0));
            }
        }

        // Size of what the camera draws into: its target texture, else the screen.
        int TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        int TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public Rect pixelRect
        {
            get
            {
                return new Rect(viewRect.x * TargetWidth, viewRect.y * TargetHeight, viewRect.width * TargetWidth, viewRect.height * TargetHeight);
            }
            set
            {
                float w = TargetWidth, h = TargetHeight;
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        public float aspect
        {
            get
            {
                if (aspectFixed) return fixedAspect;
                Rect p = pixelRect;
                return p.height > 0 ? p.width / p.height : 1f;
            }
            set { fixedAspect = value; aspectFixed = true; }
        }

        public void ResetAspect() { aspectFixed = false; }

        // Nothing is drawn here; rendering into a target texture clears it as the clear flags say.
        public void Render()
        {
            if (targetTexture == null) return;
            if (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox)
                targetTexture.Fill(backgroundColor);
        }

        Quaternion Rotation { get { return transform.rotation; } }

        // Half height of the view at a distance along the camera's forward axis.
        float HalfHeightAt(float distance)
        {
            if (orthographic) return orthographicSize;
            return distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = HalfHeightAt(position.z);
            float halfW = halfH * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z);
            return transform.position + Rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(Rotation) * (position - transform.position);
            float halfH = HalfHeightAt(local.z);
            float halfW = halfH * aspect;
            float vx = halfW != 0 ? local.x / (2f * halfW) + 0.5f : 0.5f;
            float vy = halfH != 0 ? local.y / (2f * halfH) + 0.5f : 0.5f;
            return new Vector3(vx, vy, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.width != 0 ? (position.x - p.x) / p.width : 0f, p.height != 0 ? (position.y - p.y) / p.height : 0f, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        // Whether world bounds overlap this camera's view (orthographic box, or the frustum's box at the bounds' depth).
        internal bool SeesBounds(Bounds b, int layer)
        {
            if ((cullingMask & (1 << layer)) == 0) return false;
            Vector3 local = Quaternion.Inverse(Rotation) * (b.center - transform.position);
            Vector3 e = b.extents;
            float reach = Mathf.Max(Mathf.Abs(e.x), Mathf.Max(Mathf.Abs(e.y), Mathf.Abs(e.z)));
            if (local.z + reach < nearClipPlane || local.z - reach > farClipPlane) return false;
            float halfH = HalfHeightAt(Mathf.Max(local.z, nearClipPlane));
            float halfW = halfH * aspect;
            return Mathf.Abs(local.x) <= halfW + reach && Mathf.Abs(local.y) <= halfH + reach;
        }
    }
}
