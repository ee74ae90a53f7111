// Stand-in for the Unity engine API: AnimationCurve and Keyframe (cubic Hermite between keys; outside them clamped,
// looped or ping-ponged by the curve's wrap modes), WrapMode. Plain .NET code, not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        private float m_Time;
        private float m_Value;
        private float m_InTangent;
        private float m_OutTangent;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    [Serializable]
    public class AnimationCurve : IEquatable<AnimationCurve>
    {
        private Keyframe[] m_Keys;
        private WrapMode m_PreInfinity = WrapMode.ClampForever;
        private WrapMode m_PostInfinity = WrapMode.ClampForever;

        // How the curve goes on before its first key and after its last: held (the default), looped or ping-ponged.
        public WrapMode preWrapMode { get { return m_PreInfinity; } set { m_PreInfinity = value; } }
        public WrapMode postWrapMode { get { return m_PostInfinity; } set { m_PostInfinity = value; } }

        public AnimationCurve(params Keyframe[] keys) { SetKeys(keys); }

        public AnimationCurve() { m_Keys = new Keyframe[0]; }

        private void SetKeys(Keyframe[] keys)
        {
            if (keys == null) { m_Keys = new Keyframe[0]; return; }
            List<Keyframe> list = new List<Keyframe>(keys);
            // stable sort by time
            for (int i = 1; i < list.Count; i++)
            {
                Keyframe k = list[i];
                int j = i - 1;
                while (j >= 0 && list[j].time > k.time) { list[j + 1] = list[j]; j--; }
                list[j + 1] = k;
            }
            m_Keys = list.ToArray();
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set { SetKeys(value); }
        }

        public Keyframe this[int index] { get { return m_Keys[index]; } }

        public int length { get { return m_Keys.Length; } }

        public float Evaluate(float time)
        {
            Keyframe[] k = m_Keys;
            if (k.Length == 0) return 0f;
            float span = k[k.Length - 1].time - k[0].time;
            WrapMode wrap = time < k[0].time ? m_PreInfinity : time > k[k.Length - 1].time ? m_PostInfinity : WrapMode.ClampForever;
            if (span > 0f && wrap == WrapMode.Loop)
                time = k[0].time + Mathf.Repeat(time - k[0].time, span);
            else if (span > 0f && wrap == WrapMode.PingPong)
                time = k[0].time + Mathf.PingPong(time - k[0].time, span);
            if (k.Length == 1 || time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 0;
            while (i < k.Length - 2 && time >= k[i + 1].time) i++;
            Keyframe a = k[i], b = k[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float s = (time - a.time) / dt;
            float s2 = s * s, s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
        }

        public int AddKey(float time, float value)
        {
            int index = AddKey(new Keyframe(time, value));
            if (index >= 0) SmoothTangents(index, 0f);
            return index;
        }

        public int AddKey(Keyframe key)
        {
            for (int i = 0; i < m_Keys.Length; i++)
                if (m_Keys[i].time == key.time) return -1;
            List<Keyframe> list = new List<Keyframe>(m_Keys);
            int at = 0;
            while (at < list.Count && list[at].time < key.time) at++;
            list.Insert(at, key);
            m_Keys = list.ToArray();
            return at;
        }

        public int MoveKey(int index, Keyframe key)
        {
            // If another key already sits at key.time, this stub has already removed the key at
            // index, so AddKey returns -1 and that key is lost; Unity instead keeps the moved key
            // at the old key's time.
            RemoveKey(index);
            int at = AddKey(key);
            return at;
        }

        public void RemoveKey(int index)
        {
            List<Keyframe> list = new List<Keyframe>(m_Keys);
            list.RemoveAt(index);
            m_Keys = list.ToArray();
        }

        /// <summary>
        /// The weight argument is ignored in this stub, and the tangent is always the slope from
        /// the previous key to the next key; Unity applies the weight when it smooths the
        /// keyframe's tangents.
        /// </summary>
        public void SmoothTangents(int index, float weight)
        {
            if (index < 0 || index >= m_Keys.Length) return;
            float tangent = 0f;
            if (m_Keys.Length > 1)
            {
                Keyframe prev = m_Keys[Math.Max(index - 1, 0)];
                Keyframe next = m_Keys[Math.Min(index + 1, m_Keys.Length - 1)];
                float dt = next.time - prev.time;
                if (dt > 0f) tangent = (next.value - prev.value) / dt;
            }
            m_Keys[index].inTangent = tangent;
            m_Keys[index].outTangent = tangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, value));
            return new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
        }

        public bool Equals(AnimationCurve other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            if (m_Keys.Length != other.m_Keys.Length) return false;
            for (int i = 0; i < m_Keys.Length; i++)
                if (!m_Keys[i].Equals(other.m_Keys[i])) return false;
            return true;
        }

        public override bool Equals(object o) { return Equals(o as AnimationCurve); }
        public override int GetHashCode() { return m_Keys.Length; }
    }
}
