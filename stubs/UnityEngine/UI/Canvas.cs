// Stand-in for the Unity engine API: Canvas, CanvasGroup, CanvasRenderer, RenderMode (settings kept as values).
// Plain .NET code, not Unity.
namespace UnityEngine
{
    /// <summary>
    /// Canvas, CanvasGroup and CanvasRenderer only store their settings, and nothing reads them to
    /// draw. A canvas finds its parent canvas with GetComponentInParent from its transform's
    /// parent, so isRootCanvas, rootCanvas and a nested canvas's scaleFactor follow the live
    /// hierarchy.
    /// </summary>
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2,
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        private Camera m_Camera;
        private float m_PlaneDistance = 100f;
        private int m_SortingOrder;
        private bool m_OverrideSorting;
        private string m_SortingLayerName = "Default";
        private float m_ScaleFactor = 1f;
        private float m_ReferencePixelsPerUnit = 100f;
        private bool m_PixelPerfect;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
        public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
        public float planeDistance { get { return m_PlaneDistance; } set { m_PlaneDistance = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        public bool pixelPerfect { get { return m_PixelPerfect; } set { m_PixelPerfect = value; } }
        public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }

        // A nested canvas takes its scale from the root canvas, as in Unity.
        public float scaleFactor
        {
            get { return isRootCanvas ? m_ScaleFactor : rootCanvas.scaleFactor; }
            set { m_ScaleFactor = value; }
        }

        public bool isRootCanvas
        {
            get { return ParentCanvas() == null; }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas c = this;
                Canvas p;
                while ((p = c.ParentCanvas()) != null)
                    c = p;
                return c;
            }
        }

        private Canvas ParentCanvas()
        {
            Transform parent = transform.parent;
            return parent == null ? null : parent.GetComponentInParent<Canvas>();
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        private bool m_Interactable = true;
        private bool m_BlocksRaycasts = true;
        private bool m_IgnoreParentGroups;

        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
        public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }
    }

    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;
        private bool m_Cull;

        public bool cull { get { return m_Cull; } set { m_Cull = value; } }

        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }
        public void SetAlpha(float alpha) { m_Color.a = alpha; }
        public float GetAlpha() { return m_Color.a; }
    }
}
