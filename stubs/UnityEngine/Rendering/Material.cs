// Stand-in for the Unity engine API: Material and Shader (named properties kept in dictionaries). Plain .NET code, not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();

        // Placeholder for Resources.
        internal Shader() { }

        // Every name gives a placeholder shader of that name (the same one each time).
        public static Shader Find(string name)
        {
            // Unity's Shader.Find returns null for a name that matches no shader. This stub never
            // does, except for a null name.
            if (name == null) return null;
            Shader s;
            if (!found.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                found[name] = s;
            }
            return s;
        }

        public static void SetGlobalFloat(string name, float value) { globalFloats[name] = value; }
        public static float GetGlobalFloat(string name) { float v; return globalFloats.TryGetValue(name, out v) ? v : 0f; }

        internal static void ResetGlobals()
        {
            globalFloats.Clear();
        }
    }

    public class Material : Object
    {
        Shader materialShader;
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        Dictionary<string, Vector4[]> vectorArrays = new Dictionary<string, Vector4[]>();

        // Placeholder for Resources: a white material on the default shader.
        internal Material() : this(Shader.Find("Standard")) { }

        public Material(Shader shader)
        {
            materialShader = shader;
        }

        public Material(Material source)
        {
            if (source == null) throw new System.ArgumentNullException("source");
            materialShader = source.materialShader;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
            vectorArrays = new Dictionary<string, Vector4[]>();
            foreach (var kv in source.vectorArrays) vectorArrays[kv.Key] = (Vector4[])kv.Value.Clone();
            name = source.name;
        }

        public Shader shader
        {
            get { return materialShader; }
            set { materialShader = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }

        // An unset colour reads as white (as the default _Color of Unity's shaders).
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { Color v; return colors.TryGetValue(name, out v) ? v : new Color(1f, 1f, 1f, 1f); }

        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; return vectors.TryGetValue(name, out v) ? v : new Vector4(0, 0, 0, 0); }

        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture v; return textures.TryGetValue(name, out v) ? v : null; }

        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : new Vector2(0, 0); }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public Vector2 GetTextureScale(string name) { Vector2 v; return scales.TryGetValue(name, out v) ? v : new Vector2(1, 1); }

        public void SetVectorArray(string name, Vector4[] values)
        {
            if (values == null) throw new System.ArgumentNullException("values");
            vectorArrays[name] = (Vector4[])values.Clone();
        }
        public Vector4[] GetVectorArray(string name) { Vector4[] v; return vectorArrays.TryGetValue(name, out v) ? (Vector4[])v.Clone() : null; }
    }
}
