// Stand-in for the Unity engine API: Random (xorshift128 generator, seedable, state get/set). Plain .NET code, not Unity.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            [SerializeField] private int s0;
            [SerializeField] private int s1;
            [SerializeField] private int s2;
            [SerializeField] private int s3;

            internal State(uint a, uint b, uint c, uint d) { s0 = (int)a; s1 = (int)b; s2 = (int)c; s3 = (int)d; }
            internal uint S0 { get { return (uint)s0; } }
            internal uint S1 { get { return (uint)s1; } }
            internal uint S2 { get { return (uint)s2; } }
            internal uint S3 { get { return (uint)s3; } }
        }

        private static uint x, y, z, w;

        static Random()
        {
            // like the engine: a different sequence each run until InitState is called
            InitState(Environment.TickCount ^ (int)DateTime.Now.Ticks);
        }

        public static void InitState(int seed)
        {
            uint s = (uint)seed;
            // Each seed is spread by this hash-based mixing, which is not how Unity seeds its
            // xorshift128 state, so a given seed yields a different sequence in this stub than in
            // Unity.
            x = Mix(ref s); y = Mix(ref s); z = Mix(ref s); w = Mix(ref s);
            if ((x | y | z | w) == 0) w = 1u;
        }

        // spreads the seed's bits over the four state words
        private static uint Mix(ref uint s)
        {
            s += 0x9E3779B9u;
            uint h = s;
            h ^= h >> 16; h *= 0x85EBCA6Bu;
            h ^= h >> 13; h *= 0xC2B2AE35u;
            h ^= h >> 16;
            return h;
        }

        public static State state
        {
            get { return new State(x, y, z, w); }
            set
            {
                x = value.S0; y = value.S1; z = value.S2; w = value.S3;
                if ((x | y | z | w) == 0) w = 1u;
            }
        }

        private static uint NextUInt()
        {
            uint t = x ^ (x << 11);
            x = y; y = z; z = w;
            w = w ^ (w >> 19) ^ t ^ (t >> 8);
            return w;
        }

        /// <summary>Uniform in [0, 1], both ends included.</summary>
        public static float value { get { return (NextUInt() & 0x7FFFFFu) / 8388607f; } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>min included, max excluded (if max &lt; min: max excluded, min included, counting down).</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return (int)(min + (long)(NextUInt() % (uint)((long)max - min)));
            return (int)(min - (long)(NextUInt() % (uint)((long)min - max)));
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2f * Mathf.PI;
                float r = (float)Math.Sqrt(value);
                return new Vector2((float)Math.Cos(angle) * r, (float)Math.Sin(angle) * r);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float zc = Range(-1f, 1f);
                float angle = value * 2f * Mathf.PI;
                float r = (float)Math.Sqrt(Math.Max(0f, 1f - zc * zc));
                return new Vector3((float)Math.Cos(angle) * r, (float)Math.Sin(angle) * r, zc);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); }
        }

        public static Quaternion rotation
        {
            get
            {
                // uniformly distributed unit quaternion
                float u1 = value, u2 = value * 2f * Mathf.PI, u3 = value * 2f * Mathf.PI;
                float a = (float)Math.Sqrt(1f - u1), b = (float)Math.Sqrt(u1);
                return new Quaternion(a * (float)Math.Sin(u2), a * (float)Math.Cos(u2), b * (float)Math.Sin(u3), b * (float)Math.Cos(u3));
            }
        }

        /// <summary>
        /// In this stub this returns exactly what rotation returns, one uniform draw. In Unity,
        /// rotation and rotationUniform are separate properties with their own generation, and only
        /// rotationUniform is documented as uniform.
        /// </summary>
        public static Quaternion rotationUniform { get { return rotation; } }

        public static Color ColorHSV() { return ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f); }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            Color c = Color.HSVToRGB(Mathf.Lerp(hueMin, hueMax, value), Mathf.Lerp(saturationMin, saturationMax, value), Mathf.Lerp(valueMin, valueMax, value));
            c.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return c;
        }
    }
}
