// Stand-in for the Unity engine API: CanvasScaler (sets its root Canvas's scaleFactor each frame from the
// screen size) and GraphicRaycaster. Plain .NET code, not Unity.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// CanvasScaler writes its root Canvas's scaleFactor and referencePixelsPerUnit through Handle,
    /// on enable and in every Update, and resets them to 1 and 100 on disable. For example, a
    /// 1600x900 screen against the 800x600 reference with match 0.5 gives 2^lerp(1, 0.585, 0.5),
    /// about 1.73.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    [DisallowMultipleComponent]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1,
            ConstantPhysicalSize = 2,
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2,
        }

        // Physical sizes are in points (72 per inch).
        private const float PointsPerInch = 72f;

        [SerializeField] private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] protected float m_ReferencePixelsPerUnit = 100f;
        [SerializeField] protected float m_ScaleFactor = 1f;
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] protected ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [SerializeField] protected float m_MatchWidthOrHeight = 0f;
        [SerializeField] protected float m_FallbackScreenDPI = 96f;
        [SerializeField] protected float m_DefaultSpriteDPI = 96f;

        [System.NonSerialized] private Canvas m_Canvas;

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
        public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }
        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = Mathf.Max(0.01f, value); } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        public ScreenMatchMode screenMatchMode { get { return m_ScreenMatchMode; } set { m_ScreenMatchMode = value; } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
        public float fallbackScreenDPI { get { return m_FallbackScreenDPI; } set { m_FallbackScreenDPI = value; } }
        public float defaultSpriteDPI { get { return m_DefaultSpriteDPI; } set { m_DefaultSpriteDPI = Mathf.Max(1f, value); } }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_Canvas = GetComponent<Canvas>();
            Handle();
        }

        protected override void OnDisable()
        {
            if (m_Canvas != null)
            {
                m_Canvas.scaleFactor = 1f;
                m_Canvas.referencePixelsPerUnit = 100f;
            }
            base.OnDisable();
        }

        protected virtual void Update()
        {
            Handle();
        }

        protected virtual void Handle()
        {
            if (m_Canvas == null)
                m_Canvas = GetComponent<Canvas>();
            if (m_Canvas == null || !m_Canvas.isRootCanvas)
                return;
            // A world-space canvas gets a fixed scaleFactor of 1 here; Unity's scaler sets it from
            // a dynamicPixelsPerUnit setting that this stub lacks.
            if (m_Canvas.renderMode == RenderMode.WorldSpace)
            {
                m_Canvas.scaleFactor = 1f;
                m_Canvas.referencePixelsPerUnit = m_ReferencePixelsPerUnit;
                return;
            }
            switch (m_UiScaleMode)
            {
                case ScaleMode.ConstantPixelSize:
                    m_Canvas.scaleFactor = m_ScaleFactor;
                    m_Canvas.referencePixelsPerUnit = m_ReferencePixelsPerUnit;
                    break;
                case ScaleMode.ScaleWithScreenSize:
                    m_Canvas.scaleFactor = ScreenSizeScale();
                    m_Canvas.referencePixelsPerUnit = m_ReferencePixelsPerUnit;
                    break;
                case ScaleMode.ConstantPhysicalSize:
                    float dpi = Screen.dpi == 0f ? m_FallbackScreenDPI : Screen.dpi;
                    m_Canvas.scaleFactor = dpi / PointsPerInch;
                    m_Canvas.referencePixelsPerUnit = m_ReferencePixelsPerUnit * PointsPerInch / m_DefaultSpriteDPI;
                    break;
            }
        }

        private float ScreenSizeScale()
        {
            float w = Screen.width, h = Screen.height;
            float rx = w / m_ReferenceResolution.x;
            float ry = h / m_ReferenceResolution.y;
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.Expand:
                    return Mathf.Min(rx, ry);
                case ScreenMatchMode.Shrink:
                    return Mathf.Max(rx, ry);
                default:
                    // Blends width and height matching in log space, so halfway between 2x and 0.5x is 1x.
                    float logWidth = Mathf.Log(rx, 2f);
                    float logHeight = Mathf.Log(ry, 2f);
                    return Mathf.Pow(2f, Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight));
            }
        }
    }

    /// <summary>
    /// GraphicRaycaster only stores its two settings in this stub and, unlike Unity's, performs no
    /// raycasts against graphics.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
        public enum BlockingObjects
        {
            None = 0,
            TwoD = 1,
            ThreeD = 2,
            All = 3,
        }

        [SerializeField] private bool m_IgnoreReversedGraphics = true;
        [SerializeField] protected BlockingObjects m_BlockingObjects = BlockingObjects.None;

        public bool ignoreReversedGraphics { get { return m_IgnoreReversedGraphics; } set { m_IgnoreReversedGraphics = value; } }
        public BlockingObjects blockingObjects { get { return m_BlockingObjects; } set { m_BlockingObjects = value; } }
    }
}
