// Stand-in for Unity's AnimationCurve and Keyframe: keys with tangents, evaluated by cubic Hermite interpolation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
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

        public float time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public float inTangent
        {
            get { return m_InTangent; }
            set { m_InTangent = value; }
        }

        public float outTangent
        {
            get { return m_OutTangent; }
            set { m_OutTangent = value; }
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                AddKey(keys[i]);
            }
        }

        public AnimationCurve()
        {
        }

        public int length
        {
            get { return m_Keys.Count; }
        }

        // Adds the key in time order; -1 when a key already sits at that time.
        public int AddKey(Keyframe key)
        {
            int index = 0;
            while (index < m_Keys.Count && m_Keys[index].time < key.time)
            {
                index++;
            }
            if (index < m_Keys.Count && m_Keys[index].time == key.time)
            {
                return -1;
            }
            m_Keys.Insert(index, key);
            return index;
        }

        // Adds a key whose tangents are smoothed against its neighbours.
        public int AddKey(float time, float value)
        {
            int index = AddKey(new Keyframe(time, value));
            if (index >= 0)
            {
                SmoothTangents(index, 0f);
            }
            return index;
        }

        // Sets both tangents of the key to one slope made from the slopes to its neighbours:
        // weight 0 averages them, weight 1 takes the slope from the previous key, -1 the slope
        // to the next. An end key takes the slope to its only neighbour.
        public void SmoothTangents(int index, float weight)
        {
            if (index < 0 || index >= m_Keys.Count)
            {
                return;
            }
            Keyframe key = m_Keys[index];
            float slope = 0f;
            bool hasPrev = index > 0;
            bool hasNext = index < m_Keys.Count - 1;
            float prevSlope = hasPrev ? Slope(m_Keys[index - 1], key) : 0f;
            float nextSlope = hasNext ? Slope(key, m_Keys[index + 1]) : 0f;
            if (hasPrev && hasNext)
            {
                slope = (1f + weight) * 0.5f * prevSlope + (1f - weight) * 0.5f * nextSlope;
            }
            else if (hasPrev)
            {
                slope = prevSlope;
            }
            else if (hasNext)
            {
                slope = nextSlope;
            }
            key.inTangent = slope;
            key.outTangent = slope;
            m_Keys[index] = key;
        }

        private static float Slope(Keyframe a, Keyframe b)
        {
            float dt = b.time - a.time;
            return dt == 0f ? 0f : (b.value - a.value) / dt;
        }

        // Before the first key and after the last the curve holds the end values.
        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0)
            {
                return 0f;
            }
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            if (time >= m_Keys[count - 1].time)
            {
                return m_Keys[count - 1].value;
            }
            int i = 1;
            while (m_Keys[i].time < time)
            {
                i++;
            }
            Keyframe k0 = m_Keys[i - 1];
            Keyframe k1 = m_Keys[i];
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float dt = k1.time - k0.time;
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }
    }
}
