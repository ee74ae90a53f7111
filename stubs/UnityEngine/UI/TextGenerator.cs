// Stand-in for the Unity engine API: TextGenerator, TextGenerationSettings, UICharInfo, UILineInfo, TextAnchor.
// Plain .NET code, not Unity: a fixed-pitch layout (every character advances fontSize/2, a line is
// fontSize*lineSpacing high, a new line only at '\n'), scaled by scaleFactor like Unity's generator output.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8,
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public TextAnchor textAnchor;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
        public float topY;
        public float leading;
    }

    public sealed class TextGenerator
    {
        private readonly List<UICharInfo> m_Characters;
        private readonly List<UILineInfo> m_Lines = new List<UILineInfo>();
        private Rect m_Extents;
        private int m_FontSizeUsed;

        public TextGenerator() : this(50) { }

        public TextGenerator(int initialCapacity)
        {
            m_Characters = new List<UICharInfo>(initialCapacity > 0 ? initialCapacity + 1 : 1);
        }

        public int characterCount { get { return m_Characters.Count; } }
        public int lineCount { get { return m_Lines.Count; } }
        public IList<UICharInfo> characters { get { return m_Characters; } }
        public IList<UILineInfo> lines { get { return m_Lines; } }
        public Rect rectExtents { get { return m_Extents; } }
        public int fontSizeUsedForBestFit { get { return m_FontSizeUsed; } }

        public UICharInfo[] GetCharactersArray() { return m_Characters.ToArray(); }
        public UILineInfo[] GetLinesArray() { return m_Lines.ToArray(); }

        public void Invalidate()
        {
            m_Characters.Clear();
            m_Lines.Clear();
            m_Extents = new Rect(0, 0, 0, 0);
        }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            // Lays out again on every call; Unity's Populate returns the previous result without
            // regenerating when the string and settings equal those of the last call.
            Invalidate();
            if (str == null) str = "";
            string[] lineTexts = str.Split('\n');
            float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
            float spacing = settings.lineSpacing != 0f ? settings.lineSpacing : 1f;

            int size = settings.fontSize;
            if (settings.resizeTextForBestFit)
                size = BestFitSize(lineTexts, settings, spacing);
            m_FontSizeUsed = size;

            float advance = size / 2f * scale;
            float lineHeight = size * spacing * scale;
            Vector2 extents = settings.generationExtents * scale;
            int anchor = (int)settings.textAnchor;
            float alignX = (anchor % 3) * 0.5f;
            float alignY = (anchor / 3) * 0.5f;

            float left = -extents.x * settings.pivot.x;
            float top = extents.y * (1f - settings.pivot.y);
            float totalHeight = lineTexts.Length * lineHeight;
            float firstTop = top - (extents.y - totalHeight) * alignY;
            float widest = 0f;
            float minX = float.MaxValue;

            int index = 0;
            for (int l = 0; l < lineTexts.Length; l++)
            {
                string line = lineTexts[l];
                // Every character, rich-text tags included, gets the same advance, since
                // settings.richText is never read; Unity hides tags when rich text is on.
                float width = line.Length * advance;
                float lineLeft = left + (extents.x - width) * alignX;
                float lineTop = firstTop - l * lineHeight;
                widest = Mathf.Max(widest, width);
                minX = Mathf.Min(minX, lineLeft);

                UILineInfo info = new UILineInfo();
                info.startCharIdx = index;
                info.height = Mathf.RoundToInt(lineHeight);
                info.topY = lineTop;
                m_Lines.Add(info);

                for (int c = 0; c < line.Length; c++)
                {
                    UICharInfo ch = new UICharInfo();
                    ch.cursorPos = new Vector2(lineLeft + c * advance, lineTop);
                    ch.charWidth = advance;
                    m_Characters.Add(ch);
                }
                index += line.Length;
                if (l < lineTexts.Length - 1)
                {
                    // The '\n' itself: no width, at the end of its line.
                    UICharInfo nl = new UICharInfo();
                    nl.cursorPos = new Vector2(lineLeft + width, lineTop);
                    m_Characters.Add(nl);
                    index++;
                }
            }
            // As Unity's generator: one more entry, the cursor after the last character (so an empty text has one).
            UILineInfo last = m_Lines[m_Lines.Count - 1];
            UICharInfo end = new UICharInfo();
            end.cursorPos = new Vector2(left + (extents.x - lineTexts[lineTexts.Length - 1].Length * advance) * alignX + lineTexts[lineTexts.Length - 1].Length * advance, last.topY);
            m_Characters.Add(end);
            m_Extents = new Rect(minX, firstTop - totalHeight, widest, totalHeight);
            return true;
        }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            settings.resizeTextForBestFit = false;
            Populate(str, settings);
            return m_Extents.width;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            settings.resizeTextForBestFit = false;
            Populate(str, settings);
            return m_Extents.height;
        }

        // The largest size between the min and max sizes at which every line fits the extents (the min size if none does).
        private static int BestFitSize(string[] lineTexts, TextGenerationSettings settings, float spacing)
        {
            int longest = 0;
            foreach (string line in lineTexts)
                longest = Mathf.Max(longest, line.Length);
            for (int size = settings.resizeTextMaxSize; size > settings.resizeTextMinSize; size--)
            {
                bool fitsWidth = longest * size / 2f <= settings.generationExtents.x;
                bool fitsHeight = lineTexts.Length * size * spacing <= settings.generationExtents.y;
                if (fitsWidth && fitsHeight)
                    return size;
            }
            return settings.resizeTextMinSize;
        }
    }
}
