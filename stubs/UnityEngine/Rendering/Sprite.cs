// Stand-in for the Unity engine API: Sprite (a rectangle of a texture with a pivot and pixels-per-unit). Plain .NET code, not Unity.

namespace UnityEngine
{
    public enum SpriteDrawMode
    {
        Simple = 0,
        Sliced = 1,
        Tiled = 2,
    }

    public sealed class Sprite : Object
    {
        Texture2D tex;
        Rect spriteRect;
        Vector2 pivotPixels;
        float ppu;

        // Blank placeholder (Resources): 100x100 px at 100 px per unit, i.e. one world unit square, pivot in the centre.
        internal Sprite()
        {
            spriteRect = new Rect(0, 0, 100, 100);
            pivotPixels = new Vector2(50, 50);
            ppu = 100f;
        }

        Sprite(Texture2D texture, Rect rect, Vector2 normalizedPivot, float pixelsPerUnit)
        {
            tex = texture;
            spriteRect = rect;
            pivotPixels = new Vector2(normalizedPivot.x * rect.width, normalizedPivot.y * rect.height);
            ppu = pixelsPerUnit;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null)
            {
                Debug.LogError("Sprite.Create: texture is null");
                return null;
            }
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                Debug.LogError("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height
                    + ") from a " + texture.width + "x" + texture.height + " texture.");
                return null;
            }
            if (pixelsPerUnit <= 0) pixelsPerUnit = 100f;
            Sprite s = new Sprite(texture, rect, pivot, pixelsPerUnit);
            s.name = texture.name;
            return s;
        }

        public Rect rect { get { return spriteRect; } }
        public Rect textureRect { get { return spriteRect; } }
        public Vector2 textureRectOffset { get { return new Vector2(0, 0); } }
        public float pixelsPerUnit { get { return ppu; } }
        // In pixels from the rect's bottom-left corner, as in Unity.
        public Vector2 pivot { get { return pivotPixels; } }
        public Vector4 border { get { return new Vector4(0, 0, 0, 0); } }

        // The placeholder's texture is made on first use (blank pixels, the sprite's size).
        public Texture2D texture
        {
            get
            {
                if (tex is null)
                {
                    tex = new Texture2D((int)spriteRect.width, (int)spriteRect.height);
                    tex.name = name;
                }
                return tex;
            }
        }

        // Local-space bounds relative to the pivot, in world units.
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(spriteRect.width / ppu, spriteRect.height / ppu, 0.2f);
                Vector3 center = new Vector3((spriteRect.width * 0.5f - pivotPixels.x) / ppu, (spriteRect.height * 0.5f - pivotPixels.y) / ppu, 0f);
                return new Bounds(center, size);
            }
        }

        // Size in world units and the normalized pivot, for renderers.
        internal Vector2 WorldSize { get { return new Vector2(spriteRect.width / ppu, spriteRect.height / ppu); } }
        internal Vector2 NormalizedPivot
        {
            get
            {
                return new Vector2(spriteRect.width > 0 ? pivotPixels.x / spriteRect.width : 0.5f,
                                   spriteRect.height > 0 ? pivotPixels.y / spriteRect.height : 0.5f);
            }
        }
    }
}
