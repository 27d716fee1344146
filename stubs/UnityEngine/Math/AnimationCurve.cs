// Stand-in for Unity's AnimationCurve: keys in time order joined by straight lines, which is what a
// curve of two keys is with the tangents AddKey gives them (each the slope to the other key).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        private readonly List<Vector2> m_Keys = new List<Vector2>();

        // Adds the key in time order; -1 when a key already sits at that time.
        public int AddKey(float time, float value)
        {
            int index = 0;
            while (index < m_Keys.Count && m_Keys[index].x < time)
            {
                index++;
            }
            if (index < m_Keys.Count && m_Keys[index].x == time)
            {
                return -1;
            }
            m_Keys.Insert(index, new Vector2(time, value));
            return index;
        }

        // Smoothing keeps the line between two keys as it is.
        public void SmoothTangents(int index, float weight)
        {
        }

        // Before the first key and after the last the curve holds the end values.
        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0)
            {
                return 0f;
            }
            if (time <= m_Keys[0].x)
            {
                return m_Keys[0].y;
            }
            if (time >= m_Keys[count - 1].x)
            {
                return m_Keys[count - 1].y;
            }
            int i = 1;
            while (m_Keys[i].x < time)
            {
                i++;
            }
            Vector2 k0 = m_Keys[i - 1];
            Vector2 k1 = m_Keys[i];
            return k0.y + (k1.y - k0.y) * (time - k0.x) / (k1.x - k0.x);
        }
    }
}
