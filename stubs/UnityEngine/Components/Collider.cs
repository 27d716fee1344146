// Stand-in for Unity's Collider, BoxCollider and MeshCollider: shapes in the local space of their
// transform; world bounds and the shapes Physics casts against.
using System;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;

        /// <summary>World-space axis-aligned box around the collider.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 min, max;
                WorldBox(out min, out max);
                Bounds b = new Bounds(min, Vector3.zero);
                b.Encapsulate(max);
                return b;
            }
        }

        internal virtual void WorldBox(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        /// <summary>
        /// Casts a sphere of the given radius (0: a ray) from origin along the unit direction dir.
        /// False when it misses or starts overlapping the shape. The distance is how far the
        /// sphere's centre travels; point is the contact on the shape's surface.
        /// </summary>
        internal virtual bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0f;
            point = normal = Vector3.zero;
            return false;
        }

        /// <summary>Box given in local space (centre, size) cast in world space as an oriented box.</summary>
        internal bool CastLocalBox(Vector3 localCenter, Vector3 localSize, Vector3 origin, Vector3 dir, float radius,
            out float distance, out Vector3 point, out Vector3 normal)
        {
            Matrix4x4 m = transform.localToWorldMatrix;
            Vector3 c = m.MultiplyPoint3x4(localCenter);
            Vector3[] axes = new Vector3[3];
            float[] half = new float[3];
            for (int i = 0; i < 3; i++)
            {
                Vector3 col = m.MultiplyVector(i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward);
                float len = col.magnitude;
                axes[i] = len > 0f ? col / len : Vector3.zero;
                half[i] = Math.Abs((i == 0 ? localSize.x : i == 1 ? localSize.y : localSize.z) * 0.5f * len);
            }
            return CastGeometry.SweptBox(c, axes, half, origin, dir, radius, out distance, out point, out normal);
        }

        internal static void LocalBoxWorldBounds(Transform t, Vector3 localCenter, Vector3 localSize, out Vector3 min, out Vector3 max)
        {
            Matrix4x4 m = t.localToWorldMatrix;
            Vector3 e = localSize * 0.5f;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = localCenter + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                Vector3 p = m.MultiplyPoint3x4(corner);
                min = CastGeometry.Min(min, p);
                max = CastGeometry.Max(max, p);
            }
        }

        internal static float MaxAbs(float a, float b)
        {
            return Math.Max(Math.Abs(a), Math.Abs(b));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            LocalBoxWorldBounds(transform, center, size, out min, out max);
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 point, out Vector3 normal)
        {
            return CastLocalBox(center, size, origin, dir, radius, out distance, out point, out normal);
        }
    }

    /// <summary>Cast through the bounds of its mesh (a box in local space).</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        private Bounds LocalBounds
        {
            get { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero); }
        }

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            Bounds b = LocalBounds;
            LocalBoxWorldBounds(transform, b.center, b.size, out min, out max);
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 point, out Vector3 normal)
        {
            Bounds b = LocalBounds;
            return CastLocalBox(b.center, b.size, origin, dir, radius, out distance, out point, out normal);
        }
    }
}
