// Stand-in for Unity's Physics and RaycastHit: ray, line and sphere casts against the active, enabled
// box and mesh (by bounds) colliders of the scene, filtered by layer mask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Vector3 hitPoint;
        internal float hitDistance;
        internal Collider hitCollider;

        public Vector3 point { get { return hitPoint; } set { hitPoint = value; } }
        /// <summary>
        /// Read-only in this stub; in Unity, RaycastHit.distance can also be set.
        /// </summary>
        public float distance { get { return hitDistance; } }
        public Collider collider { get { return hitCollider; } }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Nearest(Cast(origin, direction, 0f, distance, layerMask), out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            return Cast(origin, direction, 0f, distance, layerMask).ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            Vector3 d = end - start;
            return Cast(start, d, 0f, d.magnitude, layerMask).Count > 0;
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Nearest(Cast(ray.origin, ray.direction, Math.Max(radius, 0f), distance, layerMask), out hitInfo);
        }

        private static bool Nearest(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            if (hits.Count == 0)
            {
                return false;
            }
            hitInfo = hits[0];
            foreach (RaycastHit h in hits)
            {
                if (h.hitDistance < hitInfo.hitDistance)
                {
                    hitInfo = h;
                }
            }
            return true;
        }

        /// <summary>One hit per collider met within maxDistance, in scene order.</summary>
        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            float len = direction.magnitude;
            if (len < 1e-12f || maxDistance < 0f)
            {
                return hits;
            }
            Vector3 dir = direction / len;
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (!c.enabled || !c.gameObject.activeInHierarchy || ((1 << c.gameObject.layer) & layerMask) == 0)
                {
                    continue;
                }
                float d;
                Vector3 p, n;
                if (c.Cast(origin, dir, radius, out d, out p, out n) && d <= maxDistance)
                {
                    // The normal n is not stored. This stub's RaycastHit carries only the point,
                    // distance and collider, while Unity's also gives the surface normal at the
                    // hit.
                    RaycastHit h = new RaycastHit();
                    h.hitPoint = p;
                    h.hitDistance = d;
                    h.hitCollider = c;
                    hits.Add(h);
                }
            }
            return hits;
        }
    }

    /// <summary>
    /// Ray and swept-sphere tests. A sphere swept against a shape is a ray against the shape grown by
    /// the radius; a start inside (overlapping) counts as no hit, as Unity's casts do.
    /// </summary>
    internal static class CastGeometry
    {
        internal static Vector3 Min(Vector3 a, Vector3 b)
        {
            return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
        }

        internal static Vector3 Max(Vector3 a, Vector3 b)
        {
            return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
        }

        internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len2 = Vector3.Dot(ab, ab);
            if (len2 < 1e-12f)
            {
                return a;
            }
            float s = Math.Max(0f, Math.Min(1f, Vector3.Dot(p - a, ab) / len2));
            return a + ab * s;
        }

        internal static bool Sphere(Vector3 c, float r, Vector3 o, Vector3 d, out float t)
        {
            t = 0f;
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d);
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0f)
            {
                return false;
            }
            float disc = b * b - cc;
            if (disc < 0f)
            {
                return false;
            }
            t = -b - (float)Math.Sqrt(disc);
            return t >= 0f;
        }

        internal static bool Capsule(Vector3 a, Vector3 b, float r, Vector3 o, Vector3 d, out float t)
        {
            t = float.MaxValue;
            if ((o - ClosestOnSegment(a, b, o)).sqrMagnitude <= r * r)
            {
                return false;
            }
            bool found = false;
            Vector3 ab = b - a;
            float len = ab.magnitude;
            if (len > 1e-6f)
            {
                Vector3 w = ab / len;
                Vector3 oa = o - a;
                Vector3 dp = d - w * Vector3.Dot(d, w);
                Vector3 op = oa - w * Vector3.Dot(oa, w);
                float qa = Vector3.Dot(dp, dp);
                float qb = 2f * Vector3.Dot(op, dp);
                float qc = Vector3.Dot(op, op) - r * r;
                float disc = qb * qb - 4f * qa * qc;
                if (qa > 1e-12f && disc >= 0f)
                {
                    float tc = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
                    float s = Vector3.Dot(oa + d * tc, w);
                    if (tc >= 0f && s >= 0f && s <= len)
                    {
                        t = tc;
                        found = true;
                    }
                }
            }
            float ts;
            if (Sphere(a, r, o, d, out ts) && ts < t)
            {
                t = ts;
                found = true;
            }
            if (Sphere(b, r, o, d, out ts) && ts < t)
            {
                t = ts;
                found = true;
            }
            return found;
        }

        /// <summary>Slab test against an oriented box; false when missed or when o is inside.</summary>
        private static bool Box(Vector3 c, Vector3[] u, float[] e, Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            float tmin = float.MinValue, tmax = float.MaxValue;
            int axis = -1;
            float axisSign = 0f;
            Vector3 rel = o - c;
            for (int i = 0; i < 3; i++)
            {
                float ol = Vector3.Dot(rel, u[i]);
                float dl = Vector3.Dot(d, u[i]);
                if (Math.Abs(dl) < 1e-9f)
                {
                    if (Math.Abs(ol) > e[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-e[i] - ol) / dl;
                float t2 = (e[i] - ol) / dl;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                if (t1 > tmin)
                {
                    tmin = t1;
                    axis = i;
                    axisSign = dl > 0f ? -1f : 1f;
                }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax)
                {
                    return false;
                }
            }
            if (axis < 0 || tmin < 0f)
            {
                return false;
            }
            t = tmin;
            normal = u[axis] * axisSign;
            return true;
        }

        internal static bool SweptBox(Vector3 c, Vector3[] u, float[] e, Vector3 o, Vector3 d, float r,
            out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = float.MaxValue;
            point = normal = Vector3.zero;
            // Start overlapping: the point of the box nearest the origin lies within r.
            Vector3 rel = o - c;
            Vector3 nearest = c;
            for (int i = 0; i < 3; i++)
            {
                float ol = Vector3.Dot(rel, u[i]);
                nearest += u[i] * Math.Max(-e[i], Math.Min(e[i], ol));
            }
            if ((o - nearest).sqrMagnitude <= r * r)
            {
                return false;
            }
            bool found = false;
            float t;
            Vector3 n;
            for (int i = 0; i < 3; i++)
            {
                float[] grown = (float[])e.Clone();
                grown[i] += r;
                if (Box(c, u, grown, o, d, out t, out n) && t < distance)
                {
                    distance = t;
                    normal = n;
                    point = o + d * t - n * r;
                    found = true;
                }
            }
            if (r <= 0f)
            {
                return found;
            }
            for (int i = 0; i < 3; i++)
            {
                int j = (i + 1) % 3, k = (i + 2) % 3;
                for (int s = 0; s < 4; s++)
                {
                    Vector3 side = c + u[j] * ((s & 1) == 0 ? -e[j] : e[j]) + u[k] * ((s & 2) == 0 ? -e[k] : e[k]);
                    Vector3 a = side - u[i] * e[i];
                    Vector3 b = side + u[i] * e[i];
                    if (Capsule(a, b, r, o, d, out t) && t < distance)
                    {
                        Vector3 centre = o + d * t;
                        Vector3 onEdge = ClosestOnSegment(a, b, centre);
                        distance = t;
                        normal = (centre - onEdge).normalized;
                        point = onEdge;
                        found = true;
                    }
                }
            }
            return found;
        }
    }
}
