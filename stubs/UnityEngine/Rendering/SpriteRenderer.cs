// Stand-in for the Unity engine API: SpriteRenderer. Plain .NET code, not Unity.

namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        Sprite currentSprite;
        Vector2 drawSize = new Vector2(0, 0);
        SpriteDrawMode mode = SpriteDrawMode.Simple;

        public Color color = new Color(1f, 1f, 1f, 1f);
        public bool flipX;
        public bool flipY;

        internal override string DefaultMaterialName { get { return "Sprites-Default"; } }

        public Sprite sprite
        {
            get { return currentSprite; }
            set
            {
                currentSprite = value;
                // In Simple mode the draw size follows the sprite (the value Sliced/Tiled start from).
                if (mode == SpriteDrawMode.Simple && value != null) drawSize = value.WorldSize;
            }
        }

        public SpriteDrawMode drawMode
        {
            get { return mode; }
            set
            {
                if (mode == SpriteDrawMode.Simple && value != SpriteDrawMode.Simple && currentSprite != null
                    && drawSize.x == 0 && drawSize.y == 0)
                    drawSize = currentSprite.WorldSize;
                mode = value;
            }
        }

        // Draw size in local units, used by the Sliced and Tiled modes.
        public Vector2 size
        {
            get { return drawSize; }
            set { drawSize = value; }
        }

        // The sprite's rectangle (or the draw size when Sliced/Tiled) around its pivot, through the transform.
        public override Bounds bounds
        {
            get
            {
                Sprite s = currentSprite;
                if (s == null) return new Bounds(transform.position, Vector3.zero);
                Vector2 sz = mode == SpriteDrawMode.Simple ? s.WorldSize : drawSize;
                Vector2 np = s.NormalizedPivot;
                Vector2 center = new Vector2((0.5f - np.x) * sz.x, (0.5f - np.y) * sz.y);
                if (flipX) center.x = -center.x;
                if (flipY) center.y = -center.y;
                return LocalRectToWorld(center, sz);
            }
        }
    }
}
