// Stand-in for Unity's Bounds: an axis-aligned box from a center and extents (half the size).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Extents * 2f; }
            set { m_Extents = value * 0.5f; }
        }

        public Vector3 extents
        {
            get { return m_Extents; }
            set { m_Extents = value; }
        }

        public Vector3 min
        {
            get { return m_Center - m_Extents; }
        }

        public Vector3 max
        {
            get { return m_Center + m_Extents; }
        }

        private void SetMinMax(Vector3 lo, Vector3 hi)
        {
            m_Extents = (hi - lo) * 0.5f;
            m_Center = lo + m_Extents;
        }

        // Grows the box to hold the point.
        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            SetMinMax(new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z)),
                new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z)));
        }

        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.min);
            Encapsulate(bounds.max);
        }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        public bool Intersects(Bounds other)
        {
            Vector3 a = min, b = max, c = other.min, d = other.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }

        public bool IntersectRay(Ray ray)
        {
            float distance;
            return IntersectRay(ray, out distance);
        }

        // Slab test; distance is where the ray enters the box (0 when it starts inside).
        public bool IntersectRay(Ray ray, out float distance)
        {
            float tMin = 0f;
            float tMax = float.MaxValue;
            Vector3 lo = min;
            Vector3 hi = max;
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            float[] os = { o.x, o.y, o.z };
            float[] ds = { d.x, d.y, d.z };
            float[] los = { lo.x, lo.y, lo.z };
            float[] his = { hi.x, hi.y, hi.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1E-08f)
                {
                    if (os[i] < los[i] || os[i] > his[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (los[i] - os[i]) / ds[i];
                float t2 = (his[i] - os[i]) / ds[i];
                if (t1 > t2)
                {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    distance = 0f;
                    return false;
                }
            }
            distance = tMin;
            return true;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_Center, m_Extents);
        }
    }
}
